/*
 * Shows a positive integer as up to three digit sprites, one renderer per decimal digit from the
 * left. Each digit's sprite is taken from LevelManager's att_perfect_sprite array, using the
 * digit's value as the index.
 */
using UnityEngine;
using System;

namespace JALMEDEX
{
    public class NodeNumber : MonoBehaviour
    {

        public SpriteRenderer[] m_spRenderers = new SpriteRenderer[3];

        // Use this for initialization
        void Start()
        {
            m_spRenderers[0].gameObject.SetActive(false);
            m_spRenderers[1].gameObject.SetActive(false);
            m_spRenderers[2].gameObject.SetActive(false);
        }

        public void setNum(int num)
        {
            m_spRenderers[0].gameObject.SetActive(false);
            m_spRenderers[1].gameObject.SetActive(false);
            m_spRenderers[2].gameObject.SetActive(false);

            // Zero or negative values leave all three renderers hidden. Values above 999 are
            // clamped, so the digit count never exceeds the three renderers.
            if (num > 0)
            {
                if (num > 999)
                {

                    num = 999;
                }

                string str = num.ToString();
                char[] chs = str.ToCharArray();

                for (int i = 0; i < chs.Length; i++)
                {
                    // Each character is one decimal digit. For example, 407 gives 4, 0 and 7,
                    // which index the sprite array and fill renderers 0, 1 and 2; a two-digit
                    // number leaves renderer 2 hidden.
                    int n = Convert.ToInt32(chs[i].ToString());
                    m_spRenderers[i].gameObject.SetActive(true);
                    m_spRenderers[i].sprite = LevelManager.Instance.att_perfect_sprite[n];
                }
            }


        }
    }
}
