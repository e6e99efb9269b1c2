/*
 * Samples the frame rate at a fixed interval, keeps it as a number and a truncated string,
 * notifies registered listeners after each sample, and can draw it in the screen's top-right
 * corner.
 */
using System;
using UnityEngine;

namespace PelmeRix
{
    public class FpsDisplayer : MonoBehaviour
    {
        public float m_fUpdateTimeTextSec = 0.5f;
        private float m_fps;

        public delegate void FixedTimeProcessFucn();
        private FixedTimeProcessFucn m_fixedTimeProcessFunc;

        public void addFixedTimeProcessFunc(FixedTimeProcessFucn func) { m_fixedTimeProcessFunc += func; }
        public void removeFixedTimeProceessFunc(FixedTimeProcessFucn func) { m_fixedTimeProcessFunc -= func; }

        public string getFpsStr() { return m_fpsStr; }
        public float getFpsVal() { return m_fps; }

        public bool m_isOnGui = true;
        public int m_width = 180;
        private GUIStyle m_fGUIStyle = new GUIStyle();

        protected string m_fpsStr = string.Empty;

        protected float m_fAccumSec;

        void Awake()
        {
            m_fGUIStyle.normal.textColor = Color.green;
            m_fGUIStyle.fontSize = 24;
        }

        void Start()
        {
        }

        void Update()
        {
            // Frames with zero delta, such as when time scale is zero, are skipped, which also
            // avoids dividing by zero below.
            if (Time.deltaTime > 0.0f)
            {
                m_fAccumSec += Time.deltaTime;
                if (m_fAccumSec > m_fUpdateTimeTextSec)
                {
                    m_fAccumSec = 0;
                    // The value is the rate of the single frame that crossed the interval, not an
                    // average over it.
                    m_fps = (1.0f / Time.deltaTime);
                    m_fpsStr = m_fps.ToString();

                    // Cuts after two decimals: "59.8765" has the point at index 2, so it becomes
                    // "59.87"; a one-decimal string such as "60.5" is kept as is.
                    int iPoint = m_fpsStr.IndexOf('.');
                    if (iPoint >= 0 && m_fpsStr.Length == (iPoint + 2))
                    {
                        //限制小数点后一位
                        m_fpsStr = m_fpsStr.Substring(0, iPoint + 2);
                    }
                    else if (iPoint >= 0 && m_fpsStr.Length > (iPoint + 2))
                    {
                        m_fpsStr = m_fpsStr.Substring(0, iPoint + 3);
                    }

                    if (m_fixedTimeProcessFunc != null)
                    {
                        m_fixedTimeProcessFunc();
                    }
                }
            }
        }

        void OnGUI()
        {
            if (m_isOnGui)
            {

                // The label is m_width wide and 40 high, placed flush against the right edge at
                // the top.
                GUI.Label(new Rect(Screen.width - m_width, 0, m_width, 40), "FPS:" + m_fpsStr, m_fGUIStyle);

            }
        }
    }
}
