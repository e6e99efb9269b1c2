/*
 * Drives the main screen of the game: the start menu, the in-play HUD, the settings drawer, the
 * level-up and perfect-count effects, and the end-of-round settlement with its revive offer.
 * OnOpen finds child objects by name, loads the settings icons and digit sprites, and sets what
 * starts visible; OnClose unloads those sprites. A click often only starts an animation, and
 * OnAniCompleted does the rest when it ends: after Main- it hides the menu, shows the HUD and
 * sends MSG_GameStart, going through the teaching panel first on a first play. Game code then
 * pushes values in through the hud and settlement methods, and Button_Again returns to the menu by
 * sending MSG_GameAgain.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace JALMEDEX
{
    //主界面hud
    public sealed class WndHud : Window<WndHud>
    {
        /// <summary>
        /// Menu root, the child named Main; visible on open and hidden once the Main- animation
        /// ends.
        /// </summary>
        private GameObject m_main_obj = null;
        /// <summary>
        /// Settlement root, hidden on open, shown by showSettlement and hidden again by revive or
        /// Button_Again.
        /// </summary>
        private GameObject m_settlement_obj = null;
        //结算界面金币数量
        private Text m_text_CurScore = null;
        /// <summary>
        /// Shows the stored best score from player data, not this round's score.
        /// </summary>
        private Text m_text_maxScore = null;
        /// <summary>
        /// Revive-by-ad button in settlement; shown only while ReviveAds is enabled and no revive
        /// has been used this round, and hidden when the daojishi animation ends.
        /// </summary>
        private Button m_jsAds_btn = null;
        /// <summary>
        /// Whether the settings drawer is open; picks Main_Set+ or Main_Set- on each Button_Set
        /// click and is reset when the menu closes after Main-.
        /// </summary>
        private bool m_set_opened = false;
        /// <summary>
        /// Settings button images whose overrideSprite is swapped to match the stored sound and
        /// vibration switches.
        /// </summary>
        private Image m_set_sound = null;
        private Image m_set_shock = null;
        private Image m_set_lang = null;
        /// <summary>
        /// Settings icons keyed by their names in SetIconNames; filled in OnOpen, unloaded and
        /// cleared in OnClose so the next OnOpen can Add the same keys again.
        /// </summary>
        private Dictionary<string, Sprite> m_setIcon_sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// In-play HUD root, hidden on open and shown when the Main- animation ends.
        /// </summary>
        private GameObject m_hud_obj = null;
        /// <summary>
        /// Diamond count text; hudAddDiamond parses it back into a number, so it must hold only
        /// digits.
        /// </summary>
        private Text m_text_Diamond = null;
        private Text m_text_Score = null;
        private Text m_text_Curve = null;
        private GameObject m_lv_up_obj = null;
        /// <summary>
        /// Spine effect that setLvUp restarts on each level-up.
        /// </summary>
        private SkeletonGraphic m_lvUpFront = null;
        //quickperfact
        private GameObject m_perfect_obj = null;
        /// <summary>
        /// Three digit images, so a perfect count shows at most three digits; setPerfactNum caps it
        /// at 999 for that reason.
        /// </summary>
        private Image[] m_perfect_nums = new Image[3];
        /// <summary>
        /// Digit sprites where the index equals the digit, loaded from UI/Texture/P0 through P9.
        /// </summary>
        private Sprite[] m_perfect_sprites = new Sprite[10];
        /// <summary>
        /// PerfactTime component on the Perfect object, started by setPerfactNum after the digits
        /// are set.
        /// </summary>
        private PerfactTime m_pt = null;

        /// <summary>
        /// Child named Time, shown by playTime and hidden when Main-Time ends.
        /// </summary>
        private GameObject m_time_obj = null;

        /// <summary>
        /// OnOpen shows the English logo only when the language is Lang_EN and the Chinese logo for
        /// any other value.
        /// </summary>
        private Image m_image_LogoEn = null;
        private Image m_image_LogoCn = null;

        //字符串数组
        static string[] SetIconNames = new string[] { "IconSetCn", "IconSetEn", "IconSetSoundOpen", "IconSetSoundClose","IconSetShockOpen","IconSetShockClose" };

        /// <summary>
        /// Set by revive and cleared by Button_Again; while set, showSettlement keeps the revive
        /// button hidden, so a round offers one revive.
        /// </summary>
        private bool m_is_revive = false;
        //点击按钮次数
        private int m_click_btnNum = 0;
        /// <summary>
        /// Clicks counted by OnClicked on Start, Set, Challenge, Shop, Vip and Rank since the last
        /// OnOpen.
        /// </summary>
        public int att_click_btnNum
        {
            get { return m_click_btnNum; }
        }
        private Text m_text_test = null;
        /// <summary>
        /// Input field whose text Button_Vibrate parses as an integer for the vibration call.
        /// </summary>
        private InputField m_input_vibrate = null;
        public Text att_text_test
        {
            get { return m_text_test; }
        }

        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndHud"; }
        }
        public GameObject att_main_obj {
            get { return m_main_obj; }
        }
        public Text att_text_Diamond {
            get { return m_text_Diamond; }
        }

        private Image m_image_tishi = null;

        /// <summary>
        /// Hint image that OnOpen shows when PlayerDataManager reports a finished task; the setter
        /// lets other code replace it.
        /// </summary>
        public Image att_image_tishi {
            get { return m_image_tishi; }
            set { m_image_tishi = value; }
        }
        #endregion



        // 窗口打开
        protected override void OnOpen()
        {
            // Puts the canvas in camera space and binds it to the UIManager's UI camera, so it is
            // drawn by that camera.
            if (mCanvas != null)
            {
                mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                mCanvas.worldCamera = UIManager.Instance.UICamera;
            }
            // The true argument includes inactive children, so objects already hidden in the
            // prefab are found too; if two children share a name, the later one in the list wins.
            Transform[] tras = mWndObject.transform.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tras.Length; ++i)
            {
                switch (tras[i].name)
                {
                    case "Main":
                        //start
                        m_main_obj = tras[i].gameObject; m_main_obj.SetActive(true);
                        break;
                    case "Settlement":
                        //结算图
                        m_settlement_obj = tras[i].gameObject; m_settlement_obj.SetActive(false);
                        break;
                    case "LvUp":
                        m_lv_up_obj = tras[i].gameObject;
                        m_lv_up_obj.SetActive(false);
                        break;
                    case "Perfect":
                        m_perfect_obj = tras[i].gameObject;
                        m_perfect_obj.SetActive(false);
                        m_pt = m_perfect_obj.GetComponent<PerfactTime>();
                        break;
                    case "Hud":
                        m_hud_obj = tras[i].gameObject;
                        m_hud_obj.SetActive(false);
                        break;
                    case "Time":
                        m_time_obj = tras[i].gameObject;
                        m_time_obj.SetActive(false);
                        break;
                }
            }
            //set_sound
            m_set_sound = GetButton("Button_SetSound").GetComponent<Image>();
            //set_shock
            m_set_shock = GetButton("Button_SetShock").GetComponent<Image>();
            //set_lang
            m_set_lang = GetButton("Button_SetLang").GetComponent<Image>();
            //set_open
            m_set_opened = false;
            //设置按钮贴图
            for (int i = 0; i < SetIconNames.Length; ++i)
            {
                // Each icon is loaded by name under UI/Texture; a failed load or a non-sprite
                // result leaves null in the map, which OnClose skips.
                Sprite sp_setIcon = (Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/" + SetIconNames[i], typeof(Sprite))) as Sprite;
                m_setIcon_sprites.Add(SetIconNames[i], sp_setIcon);
            }
            //声音
            if (PlayerDataManager.Instance.att_voice_is_close)
            {
                // The icon reflects the stored switch, so a muted player sees the closed icon on
                // every open.
                m_set_sound.overrideSprite = m_setIcon_sprites["IconSetSoundClose"];
            }
            else {
                m_set_sound.overrideSprite = m_setIcon_sprites["IconSetSoundOpen"];
            }
            //振动
            if (PlayerDataManager.Instance.att_shock_is_close)
            {
                m_set_shock.overrideSprite = m_setIcon_sprites["IconSetShockClose"];
            }
            else
            {
                m_set_shock.overrideSprite = m_setIcon_sprites["IconSetShockOpen"];
            }
            //完美数组
            for (int i = 0; i < m_perfect_nums.Length; ++i)
            {
                // Digit images are named Image_PerNum#0 to #2 and start hidden until setPerfactNum
                // shows a count.
                m_perfect_nums[i] = GetImage("Image_PerNum#" + i);
                m_perfect_nums[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < m_perfect_sprites.Length; ++i)
            {
                m_perfect_sprites[i] = Singleton<ResourceManager>.Instance.LoadObject("UI/Texture/P" + i, typeof(Sprite)) as Sprite;
            }
            //hud
            m_text_Diamond = GetText("Text_Diamond");
            // Score and curve counters restart from 0 every time the window opens.
            m_text_Score = GetText("Text_Score"); m_text_Score.text = "0";
            m_text_Curve = GetText("Text_Curve"); m_text_Curve.text = "0";

            // Diamond text starts from the stored diamond count; hudAddDiamond then counts up from
            // whatever this text holds.
            m_text_Diamond.text = PlayerDataManager.Instance.att_player_cur_diamond.ToString();
            //结算
            m_text_CurScore = GetText("Text_CurScore");
            m_text_maxScore = GetText("Text_maxScore");
            m_jsAds_btn = GetButton("Button_JsAds");
            //lvup
            m_lvUpFront = GetSpine("Spine_LvUpFront");

            m_image_LogoEn = GetImage("Image_LogoEn");
            m_image_LogoCn = GetImage("Image_LogoCn");

            if (PlayerDataManager.Instance.att_cur_language == "Lang_EN")
            {
                m_image_LogoEn.gameObject.SetActive(true);
                m_image_LogoCn.gameObject.SetActive(false);
            }
            else
            {
                m_image_LogoEn.gameObject.SetActive(false);
                m_image_LogoCn.gameObject.SetActive(true);
            }
            // The click count restarts on every open.
            m_click_btnNum = 0;
            m_image_tishi = GetImage("Image_TiShi");
            m_input_vibrate = Helper.Find(mWndObject.transform, "Input_Vibrate", true).GetComponent<InputField>();
            //检查是否有任务完成
            int finishTaskIndex;
            // Only whether any task is finished matters here; the index returned through
            // finishTaskIndex is not used.
            if (PlayerDataManager.Instance.haveFinishTask(out finishTaskIndex))
            {
                //有任务完成
                m_image_tishi.gameObject.SetActive(true);
            }
            else {
                //没有任务完成
                m_image_tishi.gameObject.SetActive(false);
            }
        }
        // 窗口关闭
        protected override void OnClose()
        {
            //perfact贴图卸载
            for (int i = 0; i < m_perfect_sprites.Length; ++i)
            {
                // Null slots, left by failed loads, are skipped.
                if (m_perfect_sprites[i] != null)
                {
                    Singleton<ResourceManager>.Instance.UnloadAsset(m_perfect_sprites[i]);
                }
            }
            foreach (var item in m_setIcon_sprites)
            {
                if (item.Value != null)
                {
                    Singleton<ResourceManager>.Instance.UnloadAsset(item.Value);
                }
            }
            m_setIcon_sprites.Clear();
        }
        //窗口显示时
        protected override void OnShow() {
        }
        //窗口隐藏时
        protected override void OnHide() {
        }

        //复活
        private void revive(bool b) {
            // Callback handed to CreateAd for ReviveAds: hides settlement, marks this round's
            // revive as spent, and sends MSG_GameRevive.
            m_settlement_obj.SetActive(false);
            m_is_revive = true;
            Message msg = new Message("MSG_GameRevive");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        //处理UI
        protected override void OnClicked(GameObject go)
        {
            // Buttons are told apart by GameObject name, so a button renamed in the prefab falls
            // into default and does nothing.
            switch (go.name)
            {
                // Start click only plays Main-; hiding the menu and starting the game happen in
                // OnAniCompleted once that animation ends.
                case "Button_Start":
                    //start
                    mAnim.Play("Main-");
                    m_click_btnNum++;
                    // Raises AgainNum to 1 only when it is zero or below; a positive count is left
                    // unchanged.
                    if (Global.AgainNum <= 0) {
                        Global.AgainNum++;
                    }
                    // Start time of the round, read back by Button_Again to report how long the
                    // round lasted.
                    Global.LastTime = DateTime.Now;
                    break;
                case "Button_Again":
                    Global.CurTime = DateTime.Now;
                    // Elapsed time since the last Start click, reported as one string in three
                    // units; for example 90 seconds gives 0.025 hours, 1.5 minutes and 90 seconds.
                    TimeSpan ts = Global.CurTime - Global.LastTime;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendFormat("总小时数 = {0} , 总分钟数 = {1} , 总秒数 = {2}", ts.TotalHours, ts.TotalMinutes, ts.TotalSeconds);
                    string out_Value = sb.ToString();
                    MiliSdkUtil.GetInstance().LogEvent("e_Play_TimeOfAGame", out_Value);
                    //结算
                    m_is_revive = false;
                    // Back to the menu: the revive flag was cleared for the new round, settlement
                    // and HUD give way to the menu, Main+ plays and MSG_GameAgain is sent.
                    m_settlement_obj.SetActive(false);
                    m_main_obj.SetActive(true);
                    m_hud_obj.SetActive(false);
                    mAnim.Play("Main+");
                    Message _msg = new Message("MSG_GameAgain");
                    Singleton<MsgManager>.Instance.SendMessage(_msg);
                    //展示Banner广告
                    ADSManager.Instance.openAds_Banner(null);
                    break;
                case "Button_JsAds":
                    // The revive method runs as the ad's callback.
                    MiliSdkUtil.GetInstance().CreateAd("ReviveAds", revive);
                    break;
                case "Button_Set":
                    if (!m_set_opened)
                    {
                        mAnim.Play("Main_Set+");
                        m_set_opened = true;
                    }
                    else {
                        mAnim.Play("Main_Set-");
                        m_set_opened = false;
                    }
                    Helper.PlayAudio("Set", 1);
                    //记录按钮点击次数
                    m_click_btnNum++;
                    break;
                case "Button_Challenge":
                    Window<WndTask>.Instance.Show();
                    Helper.PlayAudio("Click", 1);
                    //记录按钮点击次数
                    m_click_btnNum++;
                    break;
                case "Button_Shop":
                    Window<WndShop>.Instance.Show();
                    Helper.PlayAudio("Click", 1);
                    //记录按钮点击次数
                    m_click_btnNum++;
                    break;
                case "Button_Vip":
                    Window<WndVIP>.Instance.Show();
                    Helper.PlayAudio("Click", 1);
                    //记录按钮点击次数
                    m_click_btnNum++;
                    break;
                case "Button_Rank":
                    Helper.PlayAudio("Click", 1);
                    //记录按钮点击次数
                    m_click_btnNum++;
                    break;
                case "Button_Noads":
                    //关闭广告
                    break;
                case "Button_SetSound":
                    // The icon is chosen from the flag read back after setVoice rather than
                    // flipped locally, so it tracks the stored setting.
                    PlayerDataManager.Instance.setVoice();
                    if (PlayerDataManager.Instance.att_voice_is_close)
                    {
                        m_set_sound.overrideSprite = m_setIcon_sprites["IconSetSoundClose"];
                    }
                    else
                    {
                        m_set_sound.overrideSprite = m_setIcon_sprites["IconSetSoundOpen"];
                    }
                    break;
                case "Button_SetShock":
                    // Same pattern as sound: toggle the stored setting, then pick the icon from
                    // the value read back.
                    PlayerDataManager.Instance.setShock();
                    if (PlayerDataManager.Instance.att_shock_is_close)
                    {
                        m_set_shock.overrideSprite = m_setIcon_sprites["IconSetShockClose"];
                    }
                    else
                    {
                        m_set_shock.overrideSprite = m_setIcon_sprites["IconSetShockOpen"];
                    }
                    break;
                case "Button_SetLang":
                    // The language button opens the teaching panel without setting a callback, so
                    // closing it runs one only if an earlier callback is still pending.
                    Window<WndTeachPanel>.Instance.Show();
                    break;
                case "Button_SetRecovery":
                    //恢复购买
                    break;
                case "Button_testAds":
                    break;
                case "Button_testIAds":
                    break;
                case "Button_Reset":
                    PlayerDataManager.Instance.Reset();
                    break;
                case "Button_Vibrate":
                    // The field text is parsed with Convert.ToInt32 and passed unchanged to the
                    // Android vibrate call.
                    int t = Convert.ToInt32(m_input_vibrate.text);
                    CodX.Android.AndroidCommons.Vibrate(t);
                    break;
                default:
                    break;
            }
        }

        protected override void OnAniCompleted(string name) {
            // Second half of animated actions: each case runs once the named animation has ended.
            switch (name)
            {
                case "Main-":
                    //关闭
                    m_main_obj.SetActive(false);
                    // The settings drawer closes along with the menu, so the flag is reset to
                    // match.
                    m_set_opened = false;
                    //hud
                    m_hud_obj.SetActive(true);
                    // On a first play (teach count 0) the game starts only when the teaching panel
                    // is closed, through its one-shot callback, which also raises the teach count;
                    // otherwise MSG_GameStart goes out at once.
                    if (PlayerDataManager.Instance.att_teach_num == 0)
                    {
                        Window<WndTeachPanel>.Instance.setCallBack(() =>
                        {
                            PlayerDataManager.Instance.addTeachNum();
                            //启动游戏
                            Message msg = new Message("MSG_GameStart");
                            Singleton<MsgManager>.Instance.SendMessage(msg);
                        });
                        Window<WndTeachPanel>.Instance.Show();
                    }
                    else {
                        //启动游戏
                        Message msg = new Message("MSG_GameStart");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    //展示Banner广告
                    ADSManager.Instance.openAds_Banner(null);
                    break;
                case "Main-Time":
                    mAnim.Play("Null");
                    m_time_obj.SetActive(false);
                    break;
                case "daojishi":
                    mAnim.Play("Null");
                    // The countdown has ended, so the revive button goes away; the revive offer
                    // lasts only as long as daojishi.
                    m_jsAds_btn.gameObject.SetActive(false);
                    break;
            }
        }

        //显示结算
        public void showSettlement() {
            Debug.Log("showSettlement 函数开始");
            //复活广告是否有效
            bool isEnabled = MiliSdkUtil.GetInstance().IsEnabledAd("ReviveAds");
            // When ReviveAds is enabled, the button shows unless this round already revived, and
            // if shown the daojishi countdown starts after 0.5 s; when disabled, the button stays
            // hidden.
            if (isEnabled) {
                //复活金按钮
                m_jsAds_btn.gameObject.SetActive(!m_is_revive);
                if (m_jsAds_btn.gameObject.activeSelf)
                {
                    //复活金按钮显示
                    Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, (object[] param) =>
                    {
                        mAnim.Play("daojishi");
                    });
                }
            }
            else {
                m_jsAds_btn.gameObject.SetActive(false);
            }
            m_settlement_obj.SetActive(true);
            //文字
            m_text_CurScore.text = Singleton<LevelManager>.Instance.att_role.att_attribute.att_score.ToString();//结算这局的金币数
            // The best score comes from stored player data, while the current score above comes
            // from the level's role.
            m_text_maxScore.text = PlayerDataManager.Instance.att_player_score.ToString();
            //展示Banner广告
            ADSManager.Instance.openAds_Banner(null);
            //插屏广告
            Singleton<TimerManager>.Instance.AddTimer(1.0f, false, 0, (object[] param) => {
                // The interstitial ad opens one second after settlement appears, after the banner.
                ADSManager.Instance.openAds_InsertScreen("SettlementAds", null);
            });
            Debug.Log("showSettlement 函数结束");
        }

        //Lv UP
        public void setLvUp() {
            // Shows the level-up object, restarts the Spine clip named animation on track 0
            // without looping, and hides the object again after 1.25 s.
            m_lv_up_obj.SetActive(true);
            m_lvUpFront.AnimationState.SetAnimation(0, "animation", false);
            Singleton<TimerManager>.Instance.AddTimer(1.25f, false, 0, (object[] param) =>
            {
                m_lv_up_obj.SetActive(false);
            });
        }

        //完美
        public void setPerfactNum(int num) {
            // Counts of zero or below show nothing.
            if (num > 0)
            {
                Singleton<PlayerDataManager>.Instance.Shock();
                // Capped because only three digit images exist.
                if (num > 999)
                {
                    num = 999;
                }
                // Each decimal digit picks the sprite at its own value, left to right: 47 puts P4
                // on image 0 and P7 on image 1; image 2 is not touched here, and hidePerfact turns
                // all three off.
                char[] nums = num.ToString().ToCharArray();
                for (int i = 0; i < nums.Length; ++i)
                {
                    int index = Convert.ToInt32(nums[i].ToString());
                    m_perfect_nums[i].gameObject.SetActive(true);
                    m_perfect_nums[i].overrideSprite = m_perfect_sprites[index];
                }
                m_perfect_obj.SetActive(true);
                m_pt.Play();
            }
        }
        public void hidePerfact() {
            for (int i = 0; i < m_perfect_nums.Length; ++i)
            {
                m_perfect_nums[i].gameObject.SetActive(false);
            }
            m_perfect_obj.SetActive(false);
        }
        //hud 
        public void hudAddDiamond(int n) {
            // Adds to the number currently shown rather than to stored data: text 120 plus 5
            // becomes 125.
            m_text_Diamond.text = (Convert.ToInt32(m_text_Diamond.text) + n).ToString();
            Singleton<PlayerDataManager>.Instance.Shock();
        }
        public void hudSetScore(int score) {
            m_text_Score.text = score.ToString();
        }
        public void hudSetCurve(int c) {
            m_text_Curve.text = c.ToString();
        }
        public void playTime() {
            // The end of Main-Time hides this object again in OnAniCompleted.
            m_time_obj.SetActive(true);
            mAnim.Play("Main-Time");
        }
    }
}
