/*
 * Toggles a flyover crossing between two states by choosing which of four quadrant child objects
 * are shown: the upward state shows Q1 and Q4, and the downward state shows Q2 and Q3. The
 * starting state comes from the ArticleAttribute on the child named Flyover and is swapped when
 * the segment is mirrored (negative dir), so a mirrored bridge starts in the opposite state.
 * changeState flips the state and applies the visibility again.
 */
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// Flyover
    /// </summary>
    public class Flyover
    {
        public Flyover(GameObject parent, int dir)
        {
            m_q1 = Helper.Find(parent.transform, "Q1", true).gameObject;
            m_q2 = Helper.Find(parent.transform, "Q2", true).gameObject;
            m_q3 = Helper.Find(parent.transform, "Q3", true).gameObject;
            m_q4 = Helper.Find(parent.transform, "Q4", true).gameObject;

            m_curState = Helper.Find(parent.transform, "Flyover", true).GetComponent<ArticleAttribute>().m_flyoverState;
            // Example: a bridge authored as upward, inside a segment built with dir -1, starts as
            // downward. Any state other than upward or downward is kept as is.
            if (dir < 0)
            {
                switch (m_curState)
                {
                    case EnumFlyoverState.e_Fs_Upward:
                        {
                            m_curState = EnumFlyoverState.e_Fs_Downward;
                        }
                        break;
                    case EnumFlyoverState.e_Fs_Downward:
                        {
                            m_curState = EnumFlyoverState.e_Fs_Upward;
                        }
                        break;
                }
            }

            setState();
        }

        /// <summary>
        /// For a state other than upward or downward, quadrant visibility is left unchanged.
        /// </summary>
        private void setState()
        {
            if (m_curState == EnumFlyoverState.e_Fs_Upward)
            {
                m_q1.SetActive(true);
                m_q2.SetActive(false);
                m_q3.SetActive(false);
                m_q4.SetActive(true);
            }
            else if (m_curState == EnumFlyoverState.e_Fs_Downward)
            {
                m_q1.SetActive(false);
                m_q2.SetActive(true);
                m_q3.SetActive(true);
                m_q4.SetActive(false);
            }
        }
        public void changeState()
        {
            // Only the two known states flip into each other; any other value stays the same and
            // setState then does nothing.
            switch (m_curState)
            {
                case EnumFlyoverState.e_Fs_Upward:
                    {
                        m_curState = EnumFlyoverState.e_Fs_Downward;
                    }
                    break;
                case EnumFlyoverState.e_Fs_Downward:
                    {
                        m_curState = EnumFlyoverState.e_Fs_Upward;
                    }
                    break;
            }

            setState();
        }

        //////////////////////////////////////////////////////////////////////////
        GameObject m_q1;    //第一象限
        GameObject m_q2;    //第二象限
        GameObject m_q3;    //第三象限
        GameObject m_q4;    //第四象限

        //桥初始状态
        EnumFlyoverState m_curState;
    }
}
