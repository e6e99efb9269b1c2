/*
 * Starts resource preparation in Start. Once ResourceManager reports completion, it loads the game
 * scene either on a button click or automatically after about two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JALMEDEX {
    public class ResourceLauncher : MonoBehaviour {

        private bool m_finished;
        private float m_waitTime;

        void Start() {

            m_finished = false;
            m_waitTime = 0;

            // Launch Resources
            Singleton<ResourceManager>.Instance.PrepareSystem(OnLauncherFinished);
        }

        void Update() {

            if (m_finished) {
                if (m_waitTime > 2.0f) {
                    ButtonIconOnClick();
                } else {
                    m_waitTime += Time.deltaTime;
                }
            }

        }

        public void ButtonIconOnClick() {
            // Clearing m_finished first means the scene load starts only once, whether Update or a
            // click triggers it.
            if (m_finished) {
                m_finished = false;
                m_waitTime = 0;
                SceneManager.LoadSceneAsync("game");
            }
        }

        private void OnLauncherFinished() {
            m_finished = true;
        }

    }
}
