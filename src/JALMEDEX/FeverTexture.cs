/*
 * A component with two public texture lists, m_NoFeverTextures and m_FeverTextures, each starting
 * empty. The class has no methods that read them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALMEDEX
{
    public class FeverTexture : MonoBehaviour
    {

        public List<Texture> m_NoFeverTextures = new List<Texture>();
        public List<Texture> m_FeverTextures = new List<Texture>();

        public FeverTexture()
        {

        }
    }
}
