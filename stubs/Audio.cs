// Stand-in for Unity's audio (UnityEngine.AudioSource): plays nothing, but is playing for the clip's length.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        bool mPlaying;
        int mStartFrame;
        float mStartTime;

        public bool isPlaying
        {
            get
            {
                return mPlaying && clip != null
                    && (loop || Time.frameCount == mStartFrame || Time.time - mStartTime < clip.length);
            }
        }

        /// <summary>
        /// Play starts no sound in this stub, unlike Unity; it only records when playback began.
        /// </summary>
        public void Play()
        {
            mPlaying = true;
            mStartFrame = Time.frameCount;
            mStartTime = Time.time;
        }

        public void Stop() { mPlaying = false; }

        void OnEnable() { if (playOnAwake) Play(); }

        void OnDisable() { Stop(); }
    }
}
