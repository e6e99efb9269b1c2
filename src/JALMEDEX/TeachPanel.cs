/*
 * Runs a four-step touch tutorial driven by teach. Step 0 and step 2 pause the game and show the
 * panel with a prompt and an animation. Step 1 and step 3 resume play and send the role a key-down
 * or key-up. Update drives steps 1 and 3 from the first touch's began and ended phases, while
 * steps 0 and 2 need outside calls to teach. After the last step the counter returns to 0 and the
 * tutorial count is increased.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
    public class TeachPanel : MonoBehaviour
    {
        public static TeachPanel Instance = null;

        public TeachingMask m_mask;
        public Image m_target;
        public Text m_text;
        public Animator m_anim;

        bool m_is_startup = false;

        int m_step = 0;

        public int att_step
        {
            get
            {
                return m_step;
            }
            set
            {
                m_step = value;
            }
        }

        void Awake()
        {
            // Only the first instance becomes Instance; later ones log an error and stay
            // unregistered.
            if (Instance != null)
            {
                Debug.LogError("TeachPanel Instance != null");
                return;
            }
            Instance = this;
        }


        // Use this for initialization
        void Start()
        {
            m_is_startup = false;
            m_step = 0;
            // The panel starts hidden and only appears when teach is called at step 0.
            this.gameObject.SetActive(false);

        }

        void Update()
        {
            if (Input.touchCount >= 1)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    // A touch beginning at step 1 sends the key-down. A touch ending at step 3
                    // sends the key-up.
                    if (m_step == 1)
                    {
                        teach();
                    }
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    if (m_step == 3)
                    {
                        teach();
                    }
                }
            }
        }

        public void teach()
        {
            switch (m_step)
            {
                case 0:
                    Global.PauseGame = true;
                    this.gameObject.SetActive(true);
                    m_step = 1;
                    m_text.text = "常按屏幕，开始漂移";
                    m_anim.Play("teach1");
                    break;
                case 1:
                    Global.PauseGame = false;
                    this.gameObject.SetActive(false);
                    m_step = 2;
                    LevelManager.Instance.att_role.roleKeyDown();
                    break;
                case 2:
                    Global.PauseGame = true;
                    this.gameObject.SetActive(true);
                    m_step = 3;
                    m_text.text = "松开手指，结束漂移";
                    m_anim.Play("teach2");
                    break;
                case 3:
                    Global.PauseGame = false;
                    this.gameObject.SetActive(false);
                    m_step = 4;
                    LevelManager.Instance.att_role.roleKeyUp();
                    m_step = 0;
                    PlayerDataManager.Instance.addTeachNum();
                    break;
        }

        }
    }
}
