/*
 * Keeps the player's saved progress in memory and copies each change into Unity PlayerPrefs: best
 * score, two gem counters, running play counters, VIP and no-ads flags, a chain of tasks, skin
 * ownership, a five-day sign-in and settings. Init reads everything back, and Reset writes
 * defaults over it. Missing int keys read as 0 and missing strings as empty, and the load helpers
 * turn those into defaults. After a round, SettlementOneGame adds the round's RoleAttribute to the
 * totals and then advances the current task. Task, shop and sign-in state lives on the lists held
 * by NumericalManager, so this class edits those objects in place. Methods that change the
 * spendable gem balance push the new value into each open window that shows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
	// 玩家数据类
	public sealed class PlayerDataManager : Singleton<PlayerDataManager>
	{
		// 玩家当局游戏分数
		private int m_player_score;
		// 玩家总钻石数量
		private int m_player_diamond;
		// 玩家存在钻石
		private int m_player_cur_diamond;
		// 总曲线小球
		private int m_player_curve_num;
		// m_player_perfact_num
		private int m_player_perfact_num;
		// m_player_fever_num
		private int m_player_fever_num;

		// 广告积分
		private int m_player_ads_num;

		// 是否是VIP玩家
		private bool m_player_is_vip;
		// 是否解锁去除广告
		private bool m_player_is_noads;

		// 我的最佳连击数
		private int m_player_again_num;
		// 我的成绩
		private float m_player_one_time;

		#region 任务
		// 当前任务下标
		private int m_curtask_index;
		#endregion

		#region 商店
		// 当前皮肤下标
		private int m_curshop_index;
		#endregion

		#region 签到
		// 当前签到下标
		private int m_cursign_index;
		// 是否完成首个5天
		private bool m_first_five;
		#endregion

		#region 设置
		// 当前语言
		private string m_cur_language;
		// 声音是否关闭
		private bool m_voice_is_close;
		// 震动是否关闭
		private bool m_shock_is_close;
		#endregion

		// 教学局数量
		private int m_teach_num;

		// 提前离开次数
		private int m_ouit_num;

		/// <summary>
		/// 构造函数
		/// </summary>
		public PlayerDataManager()
		{
		}

		/// <summary>
		/// 游戏初始化
		/// </summary>
		public void Init()
		{
			#region 玩家数据
			// 玩家分数
			m_player_score = PlayerPrefs.GetInt("PLAYER_SCORE");
			// 玩家钻石
			m_player_diamond = PlayerPrefs.GetInt("PLAYER_DIAMOND");
			// There are two gem counters. PLAYER_DIAMOND only grows, from round gains and sign-in
			// rewards, apart from resets and a drop to 0 when a type 9 task is unlocked.
			// PLAYER_CUR_DIAMOND is the spendable balance that purchases, skips and task rewards
			// change.
			m_player_cur_diamond = PlayerPrefs.GetInt("PLAYER_CUR_DIAMOND");
			// 曲线
			m_player_curve_num = PlayerPrefs.GetInt("PLAYER_CURVENUM");
			// 完美
			m_player_perfact_num = PlayerPrefs.GetInt("PLAYER_PERFACTNUM");
			// 狂热
			m_player_fever_num = PlayerPrefs.GetInt("PLAYER_FEVERNUM");
			// 广告
			m_player_ads_num = PlayerPrefs.GetInt("PLAYER_ADSNUM");

			// 是否是VIP
			m_player_is_vip = Convert.ToBoolean(PlayerPrefs.GetInt("PLAYER_ISVIP"));
			// 是否去除广告
			m_player_is_noads = Convert.ToBoolean(PlayerPrefs.GetInt("NOADS"));

			// 我的最佳连击数
			m_player_again_num = PlayerPrefs.GetInt("AGAIN");
			// 我的成绩
			m_player_one_time = PlayerPrefs.GetFloat("ONETIME");
			#endregion

			#region 任务列表
			// Shop states are loaded exactly as saved. Turning unowned skins buyable or not
			// happens only when lockShop runs, and Init does not call it.
			loadTask ();
			#endregion

			#region 皮肤列表
			loadShop ();
			#endregion

			#region 签到列表 
			loadSign ();
			#endregion

			#region 设置
			loadSet ();
			#endregion
			
			#region 测试
			loadOuitNum ();
			#endregion

			#region 教学局数
			loadTeachNum();
			#endregion
		}

		/// <summary>
		/// 游戏反初始化
		/// </summary>
		public void Destroy()
		{
		}

		/// <summary>
		/// Sets every stored value back to its default and keeps memory in step with storage.
		/// resetSign clears LANDTIME, so the next loadSign takes its first-launch branch and makes
		/// day one claimable again. resetSet stores an empty language, which the next loadSet turns
		/// into Lang_CN.
		/// </summary>
		public void Reset()
		{
			#region 玩家数据

				// 玩家分数
				m_player_score = 0;
				PlayerPrefs.SetInt ("PLAYER_SCORE", m_player_score);
				// 玩家钻石
				m_player_diamond = 0;
				PlayerPrefs.SetInt ("PLAYER_DIAMOND", m_player_diamond);
				m_player_cur_diamond = 0;
				PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);
				// 曲线
				m_player_curve_num = 0;
				PlayerPrefs.SetInt ("PLAYER_CURVENUM", m_player_curve_num);
				// 完美
				m_player_perfact_num = 0;
				PlayerPrefs.SetInt ("PLAYER_PERFACTNUM", m_player_perfact_num);
				// 狂热
				m_player_fever_num = 0;
				PlayerPrefs.SetInt ("PLAYER_FEVERNUM", m_player_fever_num);
				// 广告
				m_player_ads_num = 0;
				PlayerPrefs.SetInt ("PLAYER_ADSNUM", m_player_ads_num);

				// 是否是VIP
				m_player_is_vip = false;
				PlayerPrefs.SetInt ("PLAYER_ISVIP", Convert.ToInt32(m_player_is_vip));
				// 是否去除广告
				m_player_is_noads = false;
				PlayerPrefs.SetInt ("NOADS", Convert.ToInt32(m_player_is_noads));

				// 我的最佳连击数
				m_player_again_num = 0;
				PlayerPrefs.SetInt ("AGAIN", m_player_again_num);
				// 我的成绩
				m_player_one_time = 0.0f;
				PlayerPrefs.SetFloat ("ONETIME", m_player_one_time);
			#endregion


			#region 任务列表
				resetTask();
			#endregion

			#region 皮肤列表
				resetShop();
			#endregion

			#region 签到列表 
				resetSign();
			#endregion

			#region 设置
				resetSet();
			#endregion

			#region 测试
				resetOuitNum();
			#endregion

			#region 教学局数
				resetTeachNum();
			#endregion
		}

		/// <summary>
		/// 游戏小结算
		/// </summary>
		public void SettlementDeath(RoleAttribute val)
		{
			// 分数
			if (val.att_score > m_player_score) {
				// Only the best score is kept, so a lower round score leaves both memory and
				// storage untouched.
				m_player_score = val.att_score;
				PlayerPrefs.SetInt ("PLAYER_SCORE", m_player_score);
			}

			// 钻石
			int cur_num = m_player_diamond + val.att_diamond;
			// Here the sums go only to PlayerPrefs and the fields stay as they were. Example: with
			// the field at 100 and a round gain of 5, storage gets 105 while att_player_diamond
			// still returns 100. Because each call adds to the unchanged field, a second call with
			// a larger gain overwrites the stored sum rather than adding to it. SettlementOneGame
			// with the same val brings memory to the same 105.
			PlayerPrefs.SetInt ("PLAYER_DIAMOND", cur_num);
			cur_num = m_player_cur_diamond + val.att_diamond;
			PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", cur_num);

			// 曲线
			cur_num = m_player_curve_num + val.att_curve_num;
			PlayerPrefs.SetInt ("PLAYER_CURVENUM", cur_num);

			// 完美
			cur_num = m_player_perfact_num + val.att_perfact_num;
			PlayerPrefs.SetInt ("PLAYER_PERFACTNUM", cur_num);

			// 狂热
			cur_num = m_player_fever_num + val.att_fever_num;
			PlayerPrefs.SetInt ("PLAYER_FEVERNUM", cur_num);
		}

		/// <summary>
		/// 游戏大结算
		/// </summary>
		public void SettlementOneGame(RoleAttribute val)
		{
			// 分数
			if (val.att_score > m_player_score) {
				m_player_score = val.att_score;
				PlayerPrefs.SetInt ("PLAYER_SCORE", m_player_score);
			}

			// 钻石
			m_player_diamond += val.att_diamond;
			// Unlike SettlementDeath, this updates the fields as well as storage. It must finish
			// before finishTask runs, because the running-total task types (1, 4, 7, 9) read their
			// progress back from PlayerPrefs. Example: a curve total of 8 plus 3 curves this round
			// stores 11, and a type 1 task needing 10 then completes.
			PlayerPrefs.SetInt ("PLAYER_DIAMOND", m_player_diamond);
			m_player_cur_diamond += val.att_diamond;
			PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);

			// 曲线
			m_player_curve_num += val.att_curve_num;
			PlayerPrefs.SetInt ("PLAYER_CURVENUM", m_player_curve_num);

			// 完美
			m_player_perfact_num += val.att_perfact_num;
			PlayerPrefs.SetInt ("PLAYER_PERFACTNUM", m_player_perfact_num);

			// 狂热
			m_player_fever_num += val.att_fever_num;
			PlayerPrefs.SetInt ("PLAYER_FEVERNUM", m_player_fever_num);

			// 接收任务
			finishTask(val);
		}


		// 最高分数
		public int att_player_score{
			get{ return m_player_score;}
		}
		// 总钻石
		public int att_player_diamond{
			get{ return m_player_diamond;}
		}
		// 存在钻石
		public int att_player_cur_diamond{
			get{ return m_player_cur_diamond;}
		}
		// 总曲线球
		public int att_player_curve_num{
			get{ return m_player_curve_num;}
		}
		// m_player_perfact_num
		public int att_player_perfact_num{
			get{ return m_player_perfact_num;}
		}
		// m_player_fever_num
		public int att_player_fever_num{
			get{ return m_player_fever_num;}
		}

		// 广告积分
		public int att_player_ads_num {
			get{
				return m_player_ads_num;
			}
		}

		// 是否是VIP
		public bool att_player_is_vip{
			get{ return m_player_is_vip;}
		}

		// 是否去除广告
		public bool att_player_is_noads{
			get{ return m_player_is_noads;}
		}

		// 我的最佳连击数
		public int att_player_again_num{
			get{ return m_player_again_num;}
		}

		// 我的成绩
		public float att_player_one_time{
			get{ return m_player_one_time;}
		}

		// 改变当前钻石
		public void changeCurDiamond(int num){
			// num may be positive or negative. The new balance is saved and then written into the
			// gem label of each of the four windows that currently exists.
			m_player_cur_diamond += num;
			PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);


			// hud
			if (Window<WndHud>.Exist) {
				Window<WndHud>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndShop>
			if (Window<WndShop>.Exist) {
				Window<WndShop>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndVIP>
			if (Window<WndVIP>.Exist) {
				Window<WndVIP>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndTask>
			if (Window<WndTask>.Exist) {
				Window<WndTask>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}
		}

		// 设置Vip
		public void setVip(bool b){
			m_player_is_vip = b;

			// After the flag is saved, lockShop re-evaluates VIP skins (type 5). Clearing VIP
			// makes unowned VIP skins not-buyable again, while skins already bought stay owned
			// because lockShop leaves owned states alone.
			PlayerPrefs.SetInt ("PLAYER_ISVIP", Convert.ToInt32(m_player_is_vip));

			// 锁定商店解锁项
			lockShop ();
		}

		// 设置无广告
		public void setNoAds(bool b){
			// Only the flag is stored; nothing in this class reacts to it.
			m_player_is_noads = b;

			PlayerPrefs.SetInt ("NOADS", Convert.ToInt32(m_player_is_noads));
		}

		/// <summary>
		/// Each call adds one ad point. Type 4 skins compare this count with their price, but only
		/// when lockShop or buyShop next runs.
		/// </summary>
		public void addAdsNum (){
			// 广告积分
			m_player_ads_num++;
			PlayerPrefs.SetInt ("PLAYER_ADSNUM", m_player_ads_num);
		}

		// 设置最高成绩
		public int setAgainNum(){
			// Takes the combo count from Global.AgainNum rather than a parameter. It keeps the
			// higher of that count and the stored best, and returns the best either way. Example:
			// a best of 12 with Global.AgainNum at 9 returns 12 and writes nothing.
			int num = Global.AgainNum;

			if (num > m_player_again_num) {
				m_player_again_num = num;
				PlayerPrefs.SetInt ("AGAIN", m_player_again_num);
			}

			return m_player_again_num;
		}

		// 设置最高时间
		public float setOneTime(float t){
			// Same keep-the-maximum rule for time. Example: a stored 30.5 with t of 42.0 stores
			// and returns 42.0. A t equal to the best writes nothing.
			if (t > m_player_one_time) {
				m_player_one_time = t;
				PlayerPrefs.SetFloat ("ONETIME", m_player_one_time);
			}

			return m_player_one_time;
		}

		public int att_curtask_index{
			get{
				return m_curtask_index;
			}
		}

		// 加载任务
		private void loadTask(){
			// Each task's saved value has the form "<EnumTaskState name>#<current step>", read
			// under "TASK_" plus the task id. With no entry, the first task becomes unfinished at
			// step 0 and every later task locked; those defaults are written under "TASK_" plus
			// list position plus one. A saved state name that EnumTaskState does not contain makes
			// Enum.Parse throw.
			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			for (int i = 0; i < l_list.Count; i++) {
				string l_task = PlayerPrefs.GetString (("TASK_" + (l_list [i].att_id)));

				if (string.IsNullOrEmpty(l_task)) {
					if (i == 0) {
						l_list [0].att_state = EnumTaskState.e_Task_UnFinished;
						l_list [0].att_cur_step = 0;

						string t_task_key = "TASK_1";
						string t_task_value = EnumTaskState.e_Task_UnFinished.ToString() + "#0";
						PlayerPrefs.SetString (t_task_key, t_task_value);
					} else {
						l_list [i].att_state = EnumTaskState.e_Task_Lock;
						l_list [i].att_cur_step = 0;

						string t_task_key = "TASK_" + (i + 1).ToString ();
						string t_task_value = EnumTaskState.e_Task_Lock.ToString() + "#0";
						PlayerPrefs.SetString (t_task_key, t_task_value);
					}
				} else {
					string[] l_state = l_task.Split (new char[]{ '#' });

					l_list [i].att_state = (EnumTaskState)Enum.Parse (typeof(EnumTaskState), l_state [0]);
					l_list [i].att_cur_step = Convert.ToInt32 (l_state [1]);
				}
			}


			// 当前任务
			m_curtask_index = PlayerPrefs.GetInt ("TASKINDEX");
		}

		// 重置任务
		private void resetTask(){
			// Writes, for every task without checking what was saved, the same defaults loadTask
			// uses for missing entries, and points the chain back at the first task.
			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			for (int i = 0; i < l_list.Count; i++) {
				if (i == 0) {
					l_list [0].att_state = EnumTaskState.e_Task_UnFinished;
					l_list [0].att_cur_step = 0;

					string t_task_key = "TASK_1";
					string t_task_value = EnumTaskState.e_Task_UnFinished.ToString() + "#0";
					PlayerPrefs.SetString (t_task_key, t_task_value);
				}
				else{                                                                 
					l_list [i].att_state = EnumTaskState.e_Task_Lock;
					l_list [i].att_cur_step = 0;

					string t_task_key = "TASK_" + (i + 1).ToString ();
					string t_task_value = EnumTaskState.e_Task_Lock.ToString() + "#0";
					PlayerPrefs.SetString (t_task_key, t_task_value);
				}
            }

			// 当前任务
			m_curtask_index = 0;
			PlayerPrefs.SetInt ("TASKINDEX", m_curtask_index);
		}

		/// <summary>
		/// 完成任务
		/// </summary>
		private void _finishTask(PlayerTaskNumerical task, int num, bool b = true){
			// num is the progress value finishTask picked for the task type. Reaching att_step
			// finishes the task. Otherwise, a value above the saved step is recorded as progress,
			// and anything else is ignored. Example: with step 10 and 4 saved, num 7 stores
			// "e_Task_UnFinished#7", num 3 changes nothing, and num 12 finishes the task at step
			// 10.
			if (num >= task.att_step) {
				{
					string t_task_key = "TASK_" + task.att_id;
					string t_task_value = EnumTaskState.e_Task_Finished.ToString() + "#" + task.att_step;
					PlayerPrefs.SetString (t_task_key, t_task_value);
				}
				task.att_state = EnumTaskState.e_Task_Finished;
				task.att_cur_step = task.att_step;


                // The item is fetched before the index moves on, so it is the one for the task
                // just finished. The WndTask item list is indexed by the same position as the task
                // list.
                ItemTask t_task = Window<WndTask>.Instance.att_item_task_list[m_curtask_index];
				t_task.finish (task);

				// 解锁
				{
					List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

					// The last task has no successor, so finishing it leaves m_curtask_index on
					// it. Otherwise the next task is unlocked at step 0 and saved as the current
					// one.
					if (m_curtask_index + 1 < l_list.Count) {
						m_curtask_index++;
						PlayerPrefs.SetInt ("TASKINDEX", m_curtask_index);

						{
							PlayerTaskNumerical l_task = l_list [m_curtask_index];

							string t_task_key = "TASK_" + l_task.att_id;
							string t_task_value = EnumTaskState.e_Task_UnFinished.ToString() + "#0";
							PlayerPrefs.SetString (t_task_key, t_task_value);

							l_task.att_state = EnumTaskState.e_Task_UnFinished;
							l_task.att_cur_step = 0;

                            ItemTask tt_task = Window<WndTask>.Instance.att_item_task_list[m_curtask_index];
							tt_task.unlock (l_task);

							// Running-total task types count only from their unlock. The stored
							// counter each one reads is zeroed here: curves for type 1, perfects
							// for type 4, fevers for type 7 and total gems for type 9. Type 8 and
							// the types not listed use single-round values and need no reset.
							switch (l_task.att_type) {
							case EnumTaskType.e_Task_Type_8:
								break;
							case EnumTaskType.e_Task_Type_1:
								m_player_curve_num = 0;
								PlayerPrefs.SetInt ("PLAYER_CURVENUM", m_player_curve_num);
								break;

							case EnumTaskType.e_Task_Type_4:
								m_player_perfact_num = 0;
								PlayerPrefs.SetInt ("PLAYER_PERFACTNUM", m_player_perfact_num);
								break;

							case EnumTaskType.e_Task_Type_7:
								m_player_fever_num = 0;
								PlayerPrefs.SetInt ("PLAYER_FEVERNUM", m_player_fever_num);
								break;

							case EnumTaskType.e_Task_Type_9:
								m_player_diamond = 0;
								PlayerPrefs.SetInt ("PLAYER_DIAMOND", m_player_diamond);
								break;
							}
						}
					}
				}
			} else if (num > task.att_cur_step) {
				{
					string t_task_key = "TASK_" + task.att_id;
					string t_task_value = EnumTaskState.e_Task_UnFinished.ToString() + "#" + num;
					PlayerPrefs.SetString (t_task_key, t_task_value);
				}

				task.att_state = EnumTaskState.e_Task_UnFinished;
				task.att_cur_step = num;

                ItemTask t_task = Window<WndTask>.Instance.att_item_task_list[m_curtask_index];
				t_task.updateStep (task);
			}
		}

		/// <summary>
		/// 结算任务
		/// </summary>
		private void finishTask(RoleAttribute val){		
			// Only the current task is checked, and only while it is unfinished; a locked,
			// finished or claimed task is left alone. Types 0, 2, 3, 5, 6 and 8 are judged on this
			// round's values alone. Types 1, 4, 7 and 9 read the running totals SettlementOneGame
			// has just saved.
			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			PlayerTaskNumerical l_task = l_list [m_curtask_index];

			if (l_task.att_state != EnumTaskState.e_Task_UnFinished) {
				return;
			}

			switch (l_task.att_type) {
			case EnumTaskType.e_Task_Type_0:
				_finishTask (l_task, val.att_curve_num, true);
				break;

			case EnumTaskType.e_Task_Type_1:
				int l_curve_num = PlayerPrefs.GetInt ("PLAYER_CURVENUM");
				_finishTask (l_task, l_curve_num, true);
				break;

			case EnumTaskType.e_Task_Type_2:
				_finishTask (l_task, val.att_score, true);
				break;

			case EnumTaskType.e_Task_Type_3:
				_finishTask (l_task, val.att_perfact_num, true);
				break;

			case EnumTaskType.e_Task_Type_4:
				int l_perfact_num = PlayerPrefs.GetInt ("PLAYER_PERFACTNUM");
				_finishTask (l_task, l_perfact_num, true);
				break;

			case EnumTaskType.e_Task_Type_5:
				_finishTask (l_task, val.att_comb_num, true);
				break;

			case EnumTaskType.e_Task_Type_6:
				_finishTask (l_task, val.att_fever_num, true);
				break;

			case EnumTaskType.e_Task_Type_7:
				int l_fever_num = PlayerPrefs.GetInt ("PLAYER_FEVERNUM");
				_finishTask (l_task, l_fever_num, true);
				break;

			case EnumTaskType.e_Task_Type_8:
				_finishTask (l_task, val.att_diamond, true);
				break;

			case EnumTaskType.e_Task_Type_9:
				int l_diamond_num = PlayerPrefs.GetInt ("PLAYER_DIAMOND");
				_finishTask (l_task, l_diamond_num, true);
				break;
			}
		}

		/// <summary>
		/// 领取任务奖励
		/// </summary>
		public void GetTaskReward(int index){
			// Any task up to and including the current one passes this check. The task is marked
			// claimed with its saved step set to its target, and its reward goes to the spendable
			// balance only.
			if (index > m_curtask_index) {
				return;
			}

			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			PlayerTaskNumerical l_task = l_list [index];

			l_task.att_state = EnumTaskState.e_Task_Get;
			string t_task_key = "TASK_" + (index + 1).ToString();
			string t_task_value = EnumTaskState.e_Task_Get.ToString() + "#" + l_task.att_step;
			PlayerPrefs.SetString (t_task_key, t_task_value);

			m_player_cur_diamond += l_task.att_reward_diamond;
			PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);

            ItemTask t_task = Window<WndTask>.Instance.att_item_task_list[index];
			t_task.getReward ();

			// hud
			if (Window<WndHud>.Exist) {
				Window<WndHud>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndShop>
			if (Window<WndShop>.Exist) {
				Window<WndShop>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndVIP>
			if (Window<WndVIP>.Exist) {
				Window<WndVIP>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// Window<WndTask>
			if (Window<WndTask>.Exist) {
				Window<WndTask>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
			}

			// 显示插屏广告
			ADSManager.Instance.openAds_InsertScreen ("GetTaskAds", null);

			// 任务提示
			if (Window<WndHud>.Exist) {
				// The hint image is re-evaluated only while it is showing, so it hides once no
				// finished task is left to claim. The interstitial ad is requested before this
				// check.
				if (Window<WndHud>.Instance.att_image_tishi.gameObject.activeSelf) {
					int l_index;
					if (Singleton<PlayerDataManager>.Instance.haveFinishTask (out l_index)) {
						Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive (true);
					} else {
						Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive (false);
					}
				}
			}
		}


		/// <summary>
		/// 跳过任务
		/// </summary>
		public void SkipTask(int index){
			// Only the current task can be skipped, and only if the spendable balance covers
			// att_skip_diamond. The task is then finished and the cost deducted. Example: a
			// balance of 50 with a skip cost of 30 leaves 20, while a balance of 20 changes
			// nothing. Unlike _finishTask, unlocking the next task here does not zero any running
			// counter.
			if (index != m_curtask_index) {
				return;
			}

			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			PlayerTaskNumerical l_task = l_list [index];

			if (m_player_cur_diamond >= l_task.att_skip_diamond) {
				string t_task_key = "TASK_" + l_task.att_id;
				string t_task_value = EnumTaskState.e_Task_Finished.ToString() + "#" + l_task.att_step;
				PlayerPrefs.SetString (t_task_key, t_task_value);

				l_task.att_state = EnumTaskState.e_Task_Finished;
				l_task.att_cur_step = l_task.att_step;

                ItemTask t_task = Window<WndTask>.Instance.att_item_task_list[m_curtask_index];
				t_task.finish (l_task);

				m_player_cur_diamond -= l_task.att_skip_diamond;
				PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);

				// 解锁
				if (m_curtask_index + 1 < l_list.Count) {
					m_curtask_index++;
					PlayerPrefs.SetInt ("TASKINDEX", m_curtask_index);

					{
						PlayerTaskNumerical l_task_2 = l_list [m_curtask_index];

						string t_task_key_2 = "TASK_" + l_task_2.att_id;
						string t_task_value_2 = EnumTaskState.e_Task_UnFinished.ToString() + "#0";
						PlayerPrefs.SetString (t_task_key_2, t_task_value_2);

						l_task_2.att_state = EnumTaskState.e_Task_UnFinished;
						l_task_2.att_cur_step = 0;

                        ItemTask t_task_2 = Window<WndTask>.Instance.att_item_task_list[m_curtask_index];
						t_task_2.unlock (l_task_2);
					}
				}

				// hud
				if (Window<WndHud>.Exist) {
					Window<WndHud>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
				}

				// Window<WndShop>
				if (Window<WndShop>.Exist) {
					Window<WndShop>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
				}

				// Window<WndVIP>
				if (Window<WndVIP>.Exist) {
					Window<WndVIP>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
				}

				// Window<WndTask>
				if (Window<WndTask>.Exist) {
					Window<WndTask>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
				}
			}

			// 任务提示
			if (Window<WndHud>.Exist) {
				// Here the hint is re-evaluated only while hidden, so a skip can switch it on,
				// because the skipped task is now finished and claimable.
				if (!Window<WndHud>.Instance.att_image_tishi.gameObject.activeSelf) {
					int l_index;
					if (Singleton<PlayerDataManager>.Instance.haveFinishTask (out l_index)) {
						Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive (true);
					} else {
						Window<WndHud>.Instance.att_image_tishi.gameObject.SetActive (false);
					}
				}
			}
		}

		/// <summary>
		/// 是否有可领取任务
		/// </summary>
		public bool haveFinishTask(out int index){
			// Returns the first task in list order that is finished but not yet claimed. With
			// none, it sets index to -1 and returns false.
			List<PlayerTaskNumerical> l_list = NumericalManager.Instance.GetTaskList ();

			for (int i = 0; i < l_list.Count; i++) {
				PlayerTaskNumerical l_task = l_list [i];

				if (l_task.att_state == EnumTaskState.e_Task_Finished) {
					index = i;
					return true;
				}
			}

			index = -1;
			return false;
		}

		public int att_curshop_index{
			get{
				return m_curshop_index;
			}
		}

		// 商店加载
		private void loadShop(){
			// SHOPINDEX reads as 0 when never saved, which matches the first skin being selected
			// by default.
			m_curshop_index = PlayerPrefs.GetInt ("SHOPINDEX");
			List<ShopNumerical> l_list = NumericalManager.Instance.GetShopList ();

			for (int i = 0; i < l_list.Count; i++) {
				string l_shop = PlayerPrefs.GetString (("SHOP_" + l_list[i].att_id));
				// Skin states are saved as the EnumShopState name under "SHOP_" plus the id. A
				// skin with no saved state becomes Selected if it is first and CanNotBuy
				// otherwise, so loading never makes anything buyable.
				if (string.IsNullOrEmpty(l_shop)) {
					if (i == 0) {
						string t_task_key = "SHOP_1";
						string t_task_value = EnumShopState.e_Ss_Selected.ToString();
						PlayerPrefs.SetString (t_task_key, t_task_value);
						l_list [i].att_state = EnumShopState.e_Ss_Selected;
					} else {
						string t_task_key = "SHOP_" + l_list[i].att_id;
						string t_task_value = EnumShopState.e_Ss_CanNotBuy.ToString();
						PlayerPrefs.SetString (t_task_key, t_task_value);
						l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
					}
				} else {
					EnumShopState l_state = (EnumShopState)Enum.Parse (typeof(EnumShopState), l_shop);
					l_list [i].att_state = l_state;
				}
			}
		}

		// 商店重置
		private void resetShop(){
			// Puts every skin back to its first-load default and reselects the first one.
			m_curshop_index = 0;
			PlayerPrefs.SetInt ("SHOPINDEX", m_curshop_index);

			List<ShopNumerical> l_list = NumericalManager.Instance.GetShopList ();
			for (int i = 0; i < l_list.Count; i++) {
				if (i == 0) {
					string t_task_key = "SHOP_1";
					string t_task_value = EnumShopState.e_Ss_Selected.ToString();
					PlayerPrefs.SetString (t_task_key, t_task_value);
					l_list [i].att_state = EnumShopState.e_Ss_Selected;
				} else {
					string t_task_key = "SHOP_" + l_list[i].att_id;
					string t_task_value = EnumShopState.e_Ss_CanNotBuy.ToString();
					PlayerPrefs.SetString (t_task_key, t_task_value);
					l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
				}
			}
		}

		// 锁定皮肤
		public void lockShop(){
			// Re-evaluates only skins not yet owned (CanNotBuy or CanBuy); owned ones, NoSelected
			// or Selected, are never touched. Each type has its own test: type 1 checks the
			// spendable gem balance against att_price, type 2 the best score, type 3 whether the
			// first five-day sign-in is done, type 4 the ad points and type 5 the VIP flag.
			// Example: a type 1 skin priced 200 with 150 gems stays CanNotBuy. Nothing is spent
			// here.
			List<ShopNumerical> l_list = NumericalManager.Instance.GetShopList ();

			for (int i = 0; i < l_list.Count; i++) {
				if (l_list [i].att_state == EnumShopState.e_Ss_CanNotBuy || l_list [i].att_state == EnumShopState.e_Ss_CanBuy) {
					switch (l_list [i].att_type) {
					case EnumShopType.e_St_Type_1:
						if (m_player_cur_diamond >= l_list [i].att_price) {
							l_list [i].att_state = EnumShopState.e_Ss_CanBuy;
						} else {
							l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
						}
						PlayerPrefs.SetString ("SHOP_" + l_list [i].att_id, l_list [i].att_state.ToString ());
						break;

					case EnumShopType.e_St_Type_2:
						if (m_player_score >= l_list [i].att_price) {
							l_list [i].att_state = EnumShopState.e_Ss_CanBuy;
						} else {
							l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
						}
						PlayerPrefs.SetString ("SHOP_" + l_list [i].att_id, l_list [i].att_state.ToString ());
						break;

					case EnumShopType.e_St_Type_3:	// 签到
						if (m_first_five) {
							l_list [i].att_state = EnumShopState.e_Ss_CanBuy;
						} else {
							l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
						}
						PlayerPrefs.SetString ("SHOP_" + l_list [i].att_id, l_list [i].att_state.ToString ());
						break;

					case EnumShopType.e_St_Type_4:
						if (m_player_ads_num >= l_list [i].att_price) {
							l_list [i].att_state = EnumShopState.e_Ss_CanBuy;
						} else {
							l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
						}
						PlayerPrefs.SetString ("SHOP_" + l_list [i].att_id, l_list [i].att_state.ToString ());
						break;

					case EnumShopType.e_St_Type_5:	// vip
						if (m_player_is_vip) {
							l_list [i].att_state = EnumShopState.e_Ss_CanBuy;
						} else {
							l_list [i].att_state = EnumShopState.e_Ss_CanNotBuy;
						}
						PlayerPrefs.SetString ("SHOP_" + l_list [i].att_id, l_list [i].att_state.ToString ());
						break;
					}
				}
			}
		}

		// 购买皮肤
		public void buyShop(int index){
			// Buying needs the skin to be CanBuy and its condition to hold again at this moment. A
			// bought skin becomes NoSelected, meaning owned but not worn. Only type 1 costs gems
			// and shows the "UnlockAds" interstitial; the other types unlock without cost once
			// their condition holds.
			List<ShopNumerical> l_list = NumericalManager.Instance.GetShopList ();

			if (index >= l_list.Count) {
				return;
			}

			if (l_list [index].att_state == EnumShopState.e_Ss_CanBuy) {
				switch (l_list [index].att_type) {
				case EnumShopType.e_St_Type_1:
					if (m_player_cur_diamond >= l_list [index].att_price) {
						l_list [index].att_state = EnumShopState.e_Ss_NoSelected;
						PlayerPrefs.SetString ("SHOP_" + l_list [index].att_id, l_list [index].att_state.ToString ());

						// Example: a balance of 260 and a price of 200 leave 60, which is saved
						// and then shown in every open window.
						m_player_cur_diamond -= l_list [index].att_price;
						PlayerPrefs.SetInt ("PLAYER_CUR_DIAMOND", m_player_cur_diamond);

						if (Window<WndShop>.Exist) {
							Window<WndShop>.Instance.att_item_shop_list [index].setItemShopState (l_list [index].att_state);
						}

						// hud
						if (Window<WndHud>.Exist) {
							Window<WndHud>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
						}

						// Window<WndShop>
						if (Window<WndShop>.Exist) {
							Window<WndShop>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
						}

						// Window<WndVIP>
						if (Window<WndVIP>.Exist) {
							Window<WndVIP>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
						}

						// Window<WndTask>
						if (Window<WndTask>.Exist) {
							Window<WndTask>.Instance.att_text_Diamond.text = m_player_cur_diamond.ToString ();
						}

						// 显示插屏广告
						ADSManager.Instance.openAds_InsertScreen("UnlockAds", null);
					}
					break;

				case EnumShopType.e_St_Type_2:
					if (m_player_score >= l_list [index].att_price) {
						l_list [index].att_state = EnumShopState.e_Ss_NoSelected;
						PlayerPrefs.SetString ("SHOP_" + l_list [index].att_id, l_list [index].att_state.ToString ());

						if (Window<WndShop>.Exist) {							
							Window<WndShop>.Instance.att_item_shop_list [index].setItemShopState (l_list [index].att_state);
						}
					}
					break;

				case EnumShopType.e_St_Type_3:
					if (m_first_five) {
						l_list [index].att_state = EnumShopState.e_Ss_NoSelected;
						PlayerPrefs.SetString ("SHOP_" + l_list [index].att_id, l_list [index].att_state.ToString ());

						if (Window<WndShop>.Exist) {
							Window<WndShop>.Instance.att_item_shop_list [index].setItemShopState (l_list [index].att_state);
						}
					}
					break;

				case EnumShopType.e_St_Type_4:
					if (m_player_ads_num >= l_list [index].att_price) {
						l_list [index].att_state = EnumShopState.e_Ss_NoSelected;
						PlayerPrefs.SetString ("SHOP_" + l_list [index].att_id, l_list [index].att_state.ToString ());

						if (Window<WndShop>.Exist) {							
							Window<WndShop>.Instance.att_item_shop_list [index].setItemShopState (l_list [index].att_state);
						}
					}
					break;

				case EnumShopType.e_St_Type_5:	// vip
					if (m_player_is_vip) {
						l_list [index].att_state = EnumShopState.e_Ss_NoSelected;
						PlayerPrefs.SetString ("SHOP_" + l_list [index].att_id, l_list [index].att_state.ToString ());	

						if (Window<WndShop>.Exist) {
							Window<WndShop>.Instance.att_item_shop_list [index].setItemShopState (l_list [index].att_state);
						}
					}
					break;
				}
			}
		}

		// 选择皮肤
		public void selectShop(int index){			
			// Only an owned, unworn skin can be selected, so picking the skin already worn does
			// nothing. The previously selected skin is demoted to NoSelected first. Then the new
			// index is stored and LevelManager.changeRole runs, and only after that is the new
			// skin marked Selected.
			List<ShopNumerical> l_list = NumericalManager.Instance.GetShopList ();

			if (index >= l_list.Count) {
				return;
			}

			if (l_list [index].att_state == EnumShopState.e_Ss_NoSelected) {
				l_list [m_curshop_index].att_state = EnumShopState.e_Ss_NoSelected;
				PlayerPrefs.SetString ("SHOP_" + l_list [m_curshop_index].att_id, l_list [m_curshop_index].att_state.ToString ());

				if (Window<WndShop>.Exist) {
					Window<WndShop>.Instance.att_item_shop_list [m_curshop_index].setItemShopState (l_list [m_curshop_index].att_state);
				}

				m_curshop_index = index;
				PlayerPrefs.SetInt ("SHOPINDEX", m_curshop_index);

				Singleton<LevelManager>.Instance.changeRole ();

				l_list [m_curshop_index].att_state = EnumShopState.e_Ss_Selected;
				PlayerPrefs.SetString ("SHOP_" + l_list [m_curshop_index].att_id, l_list [m_curshop_index].att_state.ToString ());

				if (Window<WndShop>.Exist) {
					Window<WndShop>.Instance.att_item_shop_list [m_curshop_index].setItemShopState (l_list [m_curshop_index].att_state);
				}
			}
		}

		public int att_cursign_index{
			get{
				return m_cursign_index;
			}
		}

		public bool att_first_five{
			get{
				return m_first_five;
			}
		}

		// 签到列表
		public void loadSign(){
			// SIGNINDEX is the 1-based day waiting to be claimed and reads as 0 when never saved.
			// Entries never saved are written to storage as Lock.
			m_cursign_index = PlayerPrefs.GetInt ("SIGNINDEX");
			List<SignNumerical> l_list = NumericalManager.Instance.GetSignList ();

			for (int i = 0; i < l_list.Count; i++) {
				string l_sign = PlayerPrefs.GetString (("SIGN_" + l_list[i].att_id));
				if (string.IsNullOrEmpty(l_sign)) {
					string t_sign_key = "SIGN_" + l_list [i].att_id;
					string t_sign_value = EnumSignState.e_Ess_Lock.ToString();
					PlayerPrefs.SetString (t_sign_key, t_sign_value);
				} else {
					EnumSignState l_state = (EnumSignState)Enum.Parse (typeof(EnumSignState), l_sign);
					l_list [i].att_state = l_state;
				}
			}

			// LANDTIME holds the last launch time as text, written and parsed in the current
			// culture's format. With nothing saved, this counts as a first launch and day 1
			// becomes claimable at once.
			string l_landTime = PlayerPrefs.GetString ("LANDTIME");
			if (string.IsNullOrEmpty(l_landTime)) {
				PlayerPrefs.SetString ("LANDTIME", System.DateTime.Now.ToString ());
				m_cursign_index = 1;
				PlayerPrefs.SetInt ("SIGNINDEX", m_cursign_index);
				PlayerPrefs.SetString ("SIGN_1", EnumSignState.e_Ess_Get.ToString ()); 
				l_list [0].att_state = EnumSignState.e_Ess_Get;
			} else {
				// An index above 5 means all five days were claimed. Every day is locked again and
				// the cycle restarts at day 1, which becomes claimable only if the last launch was
				// on a different calendar date.
				if (m_cursign_index > 5) {
					for (int i = 0; i < l_list.Count; i++) {
						string t_sign_key = "SIGN_" + l_list [i].att_id;
						string t_sign_value = EnumSignState.e_Ess_Lock.ToString();
						PlayerPrefs.SetString (t_sign_key, t_sign_value);
						l_list [i].att_state = EnumSignState.e_Ess_Lock;
					}
					m_cursign_index = 1;
					PlayerPrefs.SetInt ("SIGNINDEX", m_cursign_index);

					System.DateTime l_time = Convert.ToDateTime (l_landTime);
					System.DateTime l_time_now = System.DateTime.Now;

					// Dates are compared by calendar day, not by 24-hour gaps. A launch at 23:50
					// followed by one at 00:10 counts as a new day, while two launches on the same
					// date never unlock anything.
					if (l_time_now.Year != l_time.Year || l_time_now.Month != l_time.Month || l_time_now.Day != l_time.Day) {
						PlayerPrefs.SetString ("SIGN_1", EnumSignState.e_Ess_Get.ToString ()); 
						l_list [0].att_state = EnumSignState.e_Ess_Get;
					}
				} else {
					System.DateTime l_time = Convert.ToDateTime (l_landTime);
					System.DateTime l_time_now = System.DateTime.Now;

					if (l_time_now.Year != l_time.Year || l_time_now.Month != l_time.Month || l_time_now.Day != l_time.Day) {
						// Since m_cursign_index is 1-based, day n is saved under "SIGN_n" and sits
						// at list position n - 1. Example: an index of 3 with a last launch
						// yesterday marks SIGN_3 and list entry 2 claimable.
						PlayerPrefs.SetString ("SIGN_" + m_cursign_index, EnumSignState.e_Ess_Get.ToString ()); 
                        l_list[m_cursign_index - 1].att_state = EnumSignState.e_Ess_Get;
                    }
				}

				// The launch time is refreshed on every load, so the next day check measures from
				// this launch and not from the last claim.
				PlayerPrefs.SetString ("LANDTIME", System.DateTime.Now.ToString ());
			}

			// 判断签到是否全部领取
			if (m_cursign_index > 5) {
				Global.OpenSignIn = false;
			} else {
				// Global.OpenSignIn is true only when the current day's entry is claimable,
				// including a day unlocked earlier and still unclaimed.
				int index = m_cursign_index - 1;
				if (l_list [index].att_state == EnumSignState.e_Ess_Get) {
					Global.OpenSignIn = true;
				} else {
					Global.OpenSignIn = false;
				}
			}

			// FIRST_FIVE is read last; loadSign does not touch the shop.
			m_first_five = Convert.ToBoolean (PlayerPrefs.GetInt ("FIRST_FIVE"));
		}

		public void resetSign(){
			// Index 0 together with the empty LANDTIME below sends the next loadSign into its
			// first-launch branch, which sets the index to 1.
			m_cursign_index = 0;
			PlayerPrefs.SetInt ("SIGNINDEX", m_cursign_index);

			List<SignNumerical> l_list = NumericalManager.Instance.GetSignList ();

			for (int i = 0; i < l_list.Count; i++) {
				string t_sign_key = "SIGN_" + l_list [i].att_id;
				string t_sign_value = EnumSignState.e_Ess_Lock.ToString();
				PlayerPrefs.SetString (t_sign_key, t_sign_value);

				l_list [i].att_state = EnumSignState.e_Ess_Lock;
			}

			PlayerPrefs.SetString ("LANDTIME", string.Empty);
			m_first_five = false;
			PlayerPrefs.SetInt ("FIRST_FIVE", Convert.ToInt32 (m_first_five));
		}

		public void getSign(int index){
			List<SignNumerical> l_list = NumericalManager.Instance.GetSignList ();

			// Only a claimable day pays out; it is then marked claimed and the day counter moves
			// on. The reward goes through changeCurDiamond, which saves the spendable balance and
			// updates the open windows. Example: an att_reward1 of 20 gives 40 to a VIP player and
			// 20 otherwise.
			if (l_list [index].att_state == EnumSignState.e_Ess_Get) {
				l_list [index].att_state = EnumSignState.e_Ess_Geted;
				string t_Sign_key = "SIGN_" + l_list [index].att_id;
				string t_Sign_value = EnumSignState.e_Ess_Geted.ToString();
				PlayerPrefs.SetString (t_Sign_key, t_Sign_value);

				int cur_num = Singleton<PlayerDataManager>.Instance.att_player_is_vip ? (2 * l_list [index].att_reward1) : l_list [index].att_reward1;
				changeCurDiamond (cur_num);
				// The reward is added to the total-gem counter too.
				m_player_diamond += cur_num;
				PlayerPrefs.SetInt ("PLAYER_DIAMOND", m_player_diamond);

				// The first claim of the list's last entry sets FIRST_FIVE, which later sign-in
				// cycles do not clear; only resetSign does. It then calls lockShop so sign-in
				// skins (type 3) can become buyable.
				if (!m_first_five && index == (l_list.Count - 1)) {
					m_first_five = true;
					PlayerPrefs.SetInt ("FIRST_FIVE", Convert.ToInt32 (m_first_five));

					lockShop ();
				}

				m_cursign_index++;
				PlayerPrefs.SetInt ("SIGNINDEX", m_cursign_index);
			}
		}

		#region 设置
		public string att_cur_language{
			get{ return m_cur_language;}
		}

		public bool att_voice_is_close{
			get{ return m_voice_is_close;}
		}

		public bool att_shock_is_close{
			get{ return m_shock_is_close;}
		}

		public void loadSet(){
			// 语言
			string l_lang = PlayerPrefs.GetString ("LANGUAGE");
			// An empty language, as left by resetSet, falls back to Lang_CN and is saved.
			if (string.IsNullOrEmpty (l_lang)) {
				m_cur_language = "Lang_CN";
				PlayerPrefs.SetString ("LANGUAGE", m_cur_language);
			} else {
				m_cur_language = l_lang;  
			}

			// 声音
			m_voice_is_close = Convert.ToBoolean (PlayerPrefs.GetInt ("VOICE"));
			// One VOICE flag mutes both music and sound effects.
			Singleton<AudioManager>.Instance.MuteOfMusic = m_voice_is_close;
			Singleton<AudioManager>.Instance.MuteOfAudioEffect = m_voice_is_close;

			// 震动
			m_shock_is_close = Convert.ToBoolean (PlayerPrefs.GetInt ("SHOCK"));
		}

		public void resetSet(){
			m_cur_language = string.Empty;
			PlayerPrefs.SetString ("LANGUAGE", m_cur_language);

			m_voice_is_close = false;
			PlayerPrefs.SetInt ("VOICE", Convert.ToInt32 (m_voice_is_close));

			m_shock_is_close = false;
			PlayerPrefs.SetInt ("SHOCK", Convert.ToInt32 (m_shock_is_close));
		}

		// 设置语言
		public void setLanguage(){
			// Toggles between the two languages, and any value other than Lang_CN becomes Lang_CN.
			// MSG_ChangeLang is posted only after the new value is saved.
			if (m_cur_language == "Lang_CN") {
				m_cur_language = "Lang_EN";
			} else {
				m_cur_language = "Lang_CN";
			}
			PlayerPrefs.SetString("LANGUAGE", m_cur_language);

			Message l_msg = new Message ("MSG_ChangeLang");
			MsgManager.Instance.PostMessage (l_msg);
		}

		// 设置语音
		public void setVoice(){
			// The same flag drives both mute switches, as in loadSet.
			m_voice_is_close = !m_voice_is_close;
			PlayerPrefs.SetInt ("VOICE", Convert.ToInt32 (m_voice_is_close));

			Singleton<AudioManager>.Instance.MuteOfMusic = m_voice_is_close;
			Singleton<AudioManager>.Instance.MuteOfAudioEffect = m_voice_is_close;
		}

		// 设置震动
		public void setShock(){
			m_shock_is_close = !m_shock_is_close;
			PlayerPrefs.SetInt ("SHOCK", Convert.ToInt32 (m_shock_is_close));
		}

		// 震动
		public void Shock(){
			// Vibration is requested only while the vibration setting is on.
			if (!m_shock_is_close) {
				GameManager.Instance.Vibrate (20);
			}
		}
		#endregion

		// 获取\增加教学局数
		public int att_teach_num{
			get{ return m_teach_num; }
			// The setter changes memory only; addTeachNum is the call that saves.
			set{ m_teach_num = value; }
		}

		// 教学局数
		private void loadTeachNum(){
			m_teach_num = PlayerPrefs.GetInt ("TEACHNUM", 0);
		}

		// 教学局数
		private void resetTeachNum(){
			m_teach_num = 0;
			PlayerPrefs.SetInt ("TEACHNUM", m_teach_num);
		}

		// 增加教学局数
		public void addTeachNum(){
			// Increments and saves, so the count survives restarts until Reset sets it back to 0.
			m_teach_num++;
			PlayerPrefs.SetInt ("TEACHNUM", m_teach_num);
		}

		// 获取\增加提前离开次数
		public int att_ouit_num{
			get{ return m_ouit_num; }
			// The setter changes memory only; addOuitNum is the call that saves.
			set{ m_ouit_num = value; }
		}

		// 提前离开次数
		private void loadOuitNum(){
			// OUIT_NUM reads as 0 when never saved.
			m_ouit_num = PlayerPrefs.GetInt ("OUIT_NUM");
		}

		// 提前离开次数
		private void resetOuitNum(){
			m_ouit_num = 0;
			PlayerPrefs.SetInt ("OUIT_NUM", m_ouit_num);
		}

		// 增加提前离开次数
		public void addOuitNum(){
			m_ouit_num++;
			PlayerPrefs.SetInt ("OUIT_NUM", m_ouit_num);
		}
	}
}
