/*
 * A MonoBehaviour with no fields and an empty constructor, so it adds nothing beyond
 * MonoBehaviour.
 */
using UnityEngine;

namespace JALMEDEX
{
    public class FyberUIManger : MonoBehaviour
    {

        public FyberUIManger()
        {

        }
    }
}
