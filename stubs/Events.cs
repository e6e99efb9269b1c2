// Stand-in for Unity's events (UnityEngine.Events): listener lists that Invoke calls in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Only adding and invoking are here; Unity's class also offers RemoveListener and
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        List<UnityAction> mCalls = new List<UnityAction>();

        public void AddListener(UnityAction call) { mCalls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in mCalls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { mCalls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in mCalls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
