/*
 * Moves the diamond UI elements to a target over m_time seconds, starting from rest with constant
 * acceleration. When time is up, it snaps them onto the target and calls GetSign on WndSignIn.
 * Play computes each diamond's direction and acceleration; Update steps the motion each frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
    public class SignInZsMotion : MonoBehaviour
    {

        public List<RectTransform> m_diamonds = new List<RectTransform>();

        public GameObject m_target;

        public float m_time = 0.5f;
        private bool m_play = false;
        private float m_t = 0;

        private Vector2 tPos;

        List<Vector2> m_dirs = new List<Vector2>();
        List<float> m_acceleration = new List<float>();

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (m_play)
            {
                m_t += Time.deltaTime;

                if (m_t >= m_time)
                {
                    m_t = m_time;
                    m_play = false;

                    for (int i = 0; i < m_diamonds.Count; i++)
                    {
                        // Snapping removes the error left by per-frame stepping, so every diamond
                        // ends exactly on the target.
                        m_diamonds[i].anchoredPosition = tPos;
                    }


                    if (Window<WndSignIn>.Exist) {
                        Window<WndSignIn>.Instance.GetSign();
                    }

                }
                else
                {
                    for (int i = 0; i < m_diamonds.Count; i++)
                    {
                        // Speed is acceleration times elapsed time; multiplying by the frame time
                        // gives this frame's step.
                        Vector2 dif = m_dirs[i] * (m_acceleration[i] * m_t);

                        m_diamonds[i].anchoredPosition += dif * Time.deltaTime;
                    }

                }



            }
        }

        public void Play()
        {
            m_dirs.Clear();
            m_acceleration.Clear();




            // The target's world position is converted into this object's local space and used as
            // the common end point.
            Vector3 v = this.transform.InverseTransformPoint(m_target.transform.position);
            tPos = new Vector2(v.x, v.y);

            for (int i = 0; i < m_diamonds.Count; i++)
            {
                Vector2 v2 = tPos - m_diamonds[i].anchoredPosition;
                float m = v2.magnitude;

                // Derived from d = a·t²/2 with zero starting speed. For example, a diamond 100
                // units away with m_time 0.5 gets a = 2·100/0.25 = 800.
                float acceleration = 2 * m / (m_time * m_time);

                m_dirs.Add(v2.normalized);
                m_acceleration.Add(acceleration);
            }

            m_play = true;
            m_t = 0;
        }
    }
}
