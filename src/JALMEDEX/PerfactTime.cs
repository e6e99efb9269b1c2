/*
 * Counts down from m_time after each Play. On reaching zero, it hides the perfect indicator on
 * WndHud if that window exists.
 */
using UnityEngine;

namespace JALMEDEX
{
    public class PerfactTime : MonoBehaviour
    {

        public float m_time = 0;
        private float m_t = 0;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (m_t > 0)
            {
                // The timer ticks only while m_t is positive, so the hide call happens once per
                // Play.
                m_t -= Time.deltaTime;
                if (m_t <= 0)
                {
                    m_t = 0;

                    if (Window<WndHud>.Exist) {
                        Window<WndHud>.Instance.hidePerfact();
                    }

                }

            }
        }

        public void Play()
        {
            m_t = m_time;
        }
    }
}
