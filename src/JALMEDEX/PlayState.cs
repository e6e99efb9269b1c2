/*
 * Game state for the play screen. Enter registers four message handlers, opens the HUD and other
 * windows, and initialises the diamond pool before building the level, since the segments created
 * there spawn diamonds from that pool; it then zeroes the fever colour and starts music and a
 * banner ad. Exit unregisters the same handlers and closes the windows. OnMessage maps start,
 * retry, revive and death messages to LevelManager calls and the HUD settlement screen. Update
 * forwards each tick to the level and accumulates play time once the game has started.
 */
using UnityEngine;

namespace JALMEDEX
{
    /// <summary>
    /// PlayState
    /// </summary>
    public sealed class PlayState : GameState
    {
        /// <summary>
        /// Seconds of play since MSG_GameStart, added up only while m_openTime is true.
        /// </summary>
        float m_time = 0;
        /// <summary>
        /// Set by MSG_GameStart and cleared by MSG_GameAgain.
        /// </summary>
        bool m_openTime = false;

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_Play; }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Checks Exist for every window, whereas Exit closes several of them unconditionally.
        /// </summary>
        public void Destroy()
        {
            if (Window<WndHud>.Exist)
            {
                Window<WndHud>.Instance.Close();
            }
            if (Window<WndTask>.Exist)
            {
                Window<WndTask>.Instance.Close();
            }
            if(Window<WndShop>.Exist)
            {
                Window<WndShop>.Instance.Close();
            }
            if (Window<WndVIP>.Exist)
            {
                Window<WndVIP>.Instance.Close();
            }
            if (Window<WndSignIn>.Exist)
            {
                Window<WndSignIn>.Instance.Close();
            }
            if(Window<WndMsg>.Exist)
            {
                Window<WndMsg>.Instance.Close();
            }
            if (Window<WndTeachPanel>.Exist)
            {
                Window<WndTeachPanel>.Instance.Close();
            }
        }

        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("MSG_GameStart", OnMessage);
            Singleton<MsgManager>.Instance.Register("MSG_GameAgain", OnMessage);
            Singleton<MsgManager>.Instance.Register("MSG_GameRevive", OnMessage);
            Singleton<MsgManager>.Instance.Register("MSG_PlayerDie", OnMessage);

            //-----------Open Hud------------------
            Window<WndHud>.Instance.Open(true);
            Window<WndTask>.Instance.Open(false);
            Window<WndShop>.Instance.Open(false);
            Window<WndVIP>.Instance.Open(false);
            if(Global.OpenSignIn)
            {
                // The sign-in window is opened only when Global.OpenSignIn is set, which is why
                // Exit checks Exist before closing it.
                Window<WndSignIn>.Instance.Open(true);
            }
            Window<WndMsg>.Instance.Open(false);
            Window<WndTeachPanel>.Instance.Open(false);

            // Must run before BuildLevel, because each segment created there spawns diamonds from
            // this pool.
            Singleton<Diamonds>.Instance.init();
            //-----------创建场景-------------------
            Singleton<LevelManager>.Instance.BuildLevel();
            //-----------创建管理颜色系统-------------------
            GameColorSys.Instance.setFeverVal(0f);

            Helper.PlayBgm("BGM");

            ADSManager.Instance.openAds_Banner(null);
        }
        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("MSG_GameStart", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("MSG_GameAgain", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("MSG_GameRevive", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("MSG_PlayerDie", OnMessage);

            Window<WndHud>.Instance.Close() ;
            Window<WndTask>.Instance.Close();
            Window<WndShop>.Instance.Close();
            Window<WndVIP>.Instance.Close();
            if(Window<WndSignIn>.Exist)
            {
                Window<WndSignIn>.Instance.Close();
            }
            Window<WndMsg>.Instance.Close();
            if(Window<WndTeachPanel>.Exist)
            {
                Window<WndTeachPanel>.Instance.Close();
            }
        }
        public void Update(float fTick)
        {
            // The level is updated every tick, before and after start; only the timer depends on
            // m_openTime.
            Singleton<LevelManager>.Instance.updateLevel(fTick);
            if (m_openTime)
            {
                m_time = m_time + fTick;
            }
        }
        public void FixedUpdate(float fTick)
        {
        }

        public void LateUpdate( float fTick)
        {
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "MSG_GameStart":
                    {
                        Singleton<LevelManager>.Instance.startLevel();

                        // Timing starts from zero when the player starts, not when the state is
                        // entered.
                        m_openTime = true;
                        m_time = 0;
                    }
                    break;
                case "MSG_GameAgain":
                    {
                        // Rebuilds the segment chain and go sign but keeps the existing role;
                        // timing pauses until the next MSG_GameStart.
                        Singleton<LevelManager>.Instance.reastLevel();
                        Global.AgainNum++;
                        m_openTime = false;
                        if (Window<WndHud>.Exist)
                        {
                            // The hint image is refreshed only while it is hidden; once shown, it
                            // is not hidden again here.
                            if (!Window<WndHud>.Instance.att_image_tishi.gameObject.activeSelf)
                            {
                                int index;
                                bool _haveFinishTask = Singleton<PlayerDataManager>.Instance.haveFinishTask(out index);
                                if (_haveFinishTask)
                                {
                                    Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive(true);
                                }
                                else
                                {
                                    Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case "MSG_GameRevive":
                    {
                        Singleton<LevelManager>.Instance.reviveLevel();
                    }
                    break;
                case "MSG_PlayerDie":
                    {
                        // Death does not stop the timer; only MSG_GameAgain clears m_openTime.
                        Window<WndHud>.Instance.showSettlement();
                    }
                    break;
            }
        }
    }
}
