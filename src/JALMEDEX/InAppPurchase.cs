/*
 * An empty MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

namespace JALMEDEX
{
    public class InAppPurchase : MonoBehaviour
    {
    }
}
