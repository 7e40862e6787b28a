/*
 * A Button that centres its icon and text together as one group.
 * SetCompoundDrawablesWithIntrinsicBounds records which side holds the icon and how big it is.
 * OnLayout then measures the text and sets the padding plus a negative compound-drawable padding,
 * so that icon, gap and text sit in the middle of the button. The gap comes from the iconPadding
 * styled attribute or from setIconPadding.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using TalnoNo;

namespace MIRITIA.Components.UI
{
    public class IconButton : Button
    {
        Context m_context = null;
        protected int drawableWidth;
        protected int drawableHeight;
        enum DrawablePositions
        {
            NONE, LEFT, RIGHT, TOP
        }
        DrawablePositions drawablePosition = DrawablePositions.NONE;
        protected int iconPadding = 0;
        Rect bounds = null;
        public IconButton(Context context)
            : base(context)
        {
            m_context = context;
            bounds = new Rect();
        }

        /// <summary>
        /// This constructor leaves m_context null and reads no attributes, so iconPadding stays 0.
        /// </summary>
        public IconButton(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            bounds = new Rect();
        }

        public IconButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            m_context = context;
            bounds = new Rect();
            applyAttributes(attrs);
        }

        public IconButton(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            m_context = context;
            bounds = new Rect();
            applyAttributes(attrs);
        }

        protected void applyAttributes(IAttributeSet attrs)
        {
            if (bounds == null)
                bounds = new Rect();
            // The styled array is recycled once it has been read, and iconPadding defaults to 0
            // when the attribute is absent.
            TypedArray arry = m_context.ObtainStyledAttributes(attrs, Resource.Styleable.IconButton);
            int padding = arry.GetDimensionPixelSize(Resource.Styleable.IconButton_iconPadding, 0);
            setIconPadding(padding);
            arry.Recycle();
        }

        public void setIconPadding(int padding)
        {
            iconPadding = padding;
            RequestLayout();
        }

        /// <summary>
        /// This runs after the base layout, so Width, Height and Text are current. Example for a
        /// left icon: width 200, icon 24, iconPadding 8 and text 80 wide give a total of 112. xMove
        /// is 100-56 = 44, so the left padding is 44 and CompoundDrawablePadding is -44+8 = -36.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);


            Paint textPaint = Paint;
            String text = Text.ToString();
            textPaint.GetTextBounds(text, 0, text.Length, bounds);

            int textWidth = bounds.Width();
            int textHeight = bounds.Height();
            int totalWidth = drawableWidth + iconPadding + textWidth;
            int totalHeight = drawableHeight + iconPadding + textHeight;
            int xMove = (int)(Width / 2d - totalWidth / 2d);
            int yMove = (int)(Height / 2d - totalHeight / 2d);

            // A top icon centres on height (yMove); a left or right icon centres on width (xMove).
            if (drawablePosition == DrawablePositions.TOP)
                CompoundDrawablePadding = -yMove + iconPadding;
            else
                CompoundDrawablePadding = -xMove + iconPadding;
            // When the position is NONE the padding is left as it is.
            switch (drawablePosition)
            {
                case DrawablePositions.LEFT:
                    SetPadding(xMove, 0, 0, 0);
                    break;
                case DrawablePositions.RIGHT:
                    SetPadding(0, 0, xMove, 0);
                    break;
                case DrawablePositions.TOP:
                    SetPadding(0, yMove, 0, 0);
                    break;
            }

        }

        /// <summary>
        /// Only the first non-null drawable is recorded, checked in the order left, right, top. A
        /// drawable passed only as bottom leaves the position NONE, so OnLayout changes no padding.
        /// </summary>
        public override void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
        {
            base.SetCompoundDrawablesWithIntrinsicBounds(left, top, right, bottom);
            if (left != null)
            {
                drawableWidth = left.IntrinsicWidth;
                drawablePosition = DrawablePositions.LEFT;
            }
            else if (right != null)
            {
                drawableWidth = right.IntrinsicWidth;
                drawablePosition = DrawablePositions.RIGHT;
            }
            else if (top != null)
            {
                drawableHeight = top.IntrinsicHeight;
                drawablePosition = DrawablePositions.TOP;
            }
            else
                drawablePosition = DrawablePositions.NONE;
            RequestLayout();
        }
    }
}
