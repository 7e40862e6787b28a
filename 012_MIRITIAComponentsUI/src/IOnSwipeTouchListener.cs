using System;
using Android.Views;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Touch listener of a list that tells horizontal swipes apart from scrolling: a move mostly
    /// sideways and longer than the threshold is a swipe left or right (given the point where the
    /// touch began); a move mostly up or down is a scroll and raises OnChanged. The touch is not
    /// consumed, so the list still gets its clicks.
    /// </summary>
    public class IOnSwipeTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public delegate void SwipeEventHandler(int x, int y);

        public event SwipeEventHandler OnSwipeLeft;
        public event SwipeEventHandler OnSwipeRight;
        public event Action OnChanged;

        private const float SwipeThreshold = 100;
        private float m_DownX, m_DownY;

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    m_DownX = e.GetX();
                    m_DownY = e.GetY();
                    break;
                case MotionEventActions.Up:
                    float dx = e.GetX() - m_DownX;
                    float dy = e.GetY() - m_DownY;
                    if (Math.Abs(dx) > Math.Abs(dy))
                    {
                        if (Math.Abs(dx) > SwipeThreshold)
                        {
                            if (dx < 0)
                                OnSwipeLeft?.Invoke((int)m_DownX, (int)m_DownY);
                            else
                                OnSwipeRight?.Invoke((int)m_DownX, (int)m_DownY);
                        }
                    }
                    else if (Math.Abs(dy) > SwipeThreshold)
                        OnChanged?.Invoke();
                    break;
            }
            return false;
        }
    }
}
