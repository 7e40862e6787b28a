/*
 * Steps backwards through a shared list of lineworks and wraps around. The abstract base class
 * holds the list, the current index and a pause flag. Each subclass moves the index in
 * DoMoveToNext, and Next then returns the linework at the new index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XPAD.Survey
{
    public abstract class TLineworkModeCommand
    {
        protected List<TLinework> m_lstLineworks;
        protected LineworkMode m_Mode;
        protected bool m_bPause;
        protected int m_iCurrLinework;


        protected abstract void DoMoveToNext();

        public TLineworkModeCommand(List<TLinework> lineworks)
        {
            m_lstLineworks = lineworks;
            m_Mode = LineworkMode.lmSameDirection;
            m_bPause = false;
            // The index starts at the last item. With an empty list it is -1, so Next returns
            // null.
            m_iCurrLinework = lineworks.Count - 1;
        }

        public LineworkMode Mode
        {
            get { return m_Mode; }
        }

        public int Index
        {
            get { return m_iCurrLinework; }
        }

        public bool IsPause
        {
            get { return m_bPause; }
        }

        public void Pause()
        {
            // This only flips the flag. Next does not read it, so callers must check IsPause
            // themselves.
            m_bPause = !m_bPause;
        }

        /// <summary>
        /// Moves first and then reads the item. With three items the first calls return indexes 1,
        /// 0, 2, 1. Any exception returns null.
        /// </summary>
        public TLinework Next()
        {
            try
            {
                DoMoveToNext();

                if (m_iCurrLinework >= 0 && m_iCurrLinework < m_lstLineworks.Count)
                {
                    return m_lstLineworks[m_iCurrLinework];
                }
                else
                {
                    // An index out of range, for example after the list has shrunk, is reset to
                    // the last item.
                    if (m_lstLineworks.Count > 0)
                    {
                        m_iCurrLinework = m_lstLineworks.Count - 1;
                        return m_lstLineworks[m_iCurrLinework];
                    }

                    return null;
                }
            }
            catch
            {
                return null;
            }        }
    }

    public class TLineworkMode_SameDirection : TLineworkModeCommand
    {
        public TLineworkMode_SameDirection(List<TLinework> lineworks) : base(lineworks)
        {
            m_Mode = LineworkMode.lmSameDirection;
        }

        /// <summary>
        /// Decrements the index and wraps from 0 back to the last item. On an empty list the index
        /// stays at -1.
        /// </summary>
        protected override void DoMoveToNext()
        {
            if (m_iCurrLinework > 0)
                m_iCurrLinework--;
            else
                m_iCurrLinework = m_lstLineworks.Count - 1;
        }
    }
}
