// Stand-in for Unity's Animator (UnityEngine.Animator): a played state ends on a later frame and sends the end event its view declares.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // state:function pairs from the view, e.g. Main-:OnAniCompleted;daojishi:OnAniCompleted
        string events = "";
        string mState;
        int mFrame;
        bool mPending;

        public void Play(string stateName)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            mState = stateName;
            mFrame = Time.frameCount;
            mPending = true;
        }

        void OnDisable() { mPending = false; }

        void Update()
        {
            if (!mPending || Time.frameCount <= mFrame)
            {
                return;
            }
            mPending = false;
            foreach (string pair in (events ?? "").Split(';'))
            {
                int i = pair.LastIndexOf(':');
                if (i > 0 && pair.Substring(0, i) == mState)
                {
                    gameObject.SendMessage(pair.Substring(i + 1), mState);
                }
            }
        }
    }
}
