/*
 * Builds one task row from the UI/ItemTask prefab and shows a PlayerTaskNumerical in it. The row
 * shows the description in the saved language with progress, the reward and skip prices, and one
 * of four state nodes. The Get and Skip buttons pass the row's index to PlayerDataManager. The row
 * changes look only through init, finish, unlock or getReward. init must run before setTextDes or
 * updateStep, which read the stored task.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALMEDEX
{
	// 任务条目: 一个任务一行, 由 UI/ItemTask 创建在列表下
	public sealed class ItemTask
	{
		private int m_index;
		private PlayerTaskNumerical m_task;

		private GameObject m_item_obj;
		private Text m_text_describe;
		private GameObject m_lock_obj;
		private GameObject m_get_obj;
		private GameObject m_skip_obj;
		private GameObject m_geted_obj;

		public ItemTask(WndTask wnd, GameObject parent, string name, int index)
		{
			m_index = index;

			m_item_obj = GameObject.Instantiate (Singleton<ResourceManager>.Instance.LoadGameObject ("UI/ItemTask"));
			m_item_obj.name = name;
			Helper.AddChild (m_item_obj, parent);

			Transform l_tra = m_item_obj.transform;
			m_text_describe = Helper.Find (l_tra, "Text_Describe", true).GetComponent<Text> ();
			m_lock_obj = Helper.Find (l_tra, "Image_Lock", true).gameObject;
			m_get_obj = Helper.Find (l_tra, "Button_Get", true).gameObject;
			m_skip_obj = Helper.Find (l_tra, "Button_Skip", true).gameObject;
			m_geted_obj = Helper.Find (l_tra, "Image_Geted", true).gameObject;

			// 领取与跳过
			m_get_obj.GetComponent<Button> ().onClick.AddListener (() => PlayerDataManager.Instance.GetTaskReward (m_index));
			m_skip_obj.GetComponent<Button> ().onClick.AddListener (() => PlayerDataManager.Instance.SkipTask (m_index));
		}

		public void init(PlayerTaskNumerical task)
		{
			m_task = task;
			Helper.Find (m_item_obj.transform, "Text_Reward", true).GetComponent<Text> ().text = task.att_reward_diamond.ToString ();
			Helper.Find (m_item_obj.transform, "Text_Skip", true).GetComponent<Text> ().text = task.att_skip_diamond.ToString ();
			setTextDes ();
			setState (task.att_state);
		}

		// 描述文字按存档语言, 后附进度
		public void setTextDes()
		{
			// Only the exact value Lang_CN picks att_describe; any other language value gives
			// att_describe_en.
			string l_des = PlayerDataManager.Instance.att_cur_language == "Lang_CN" ? m_task.att_describe : m_task.att_describe_en;
			// A task at step 3 of 10 shows its description followed by " (3/10)".
			m_text_describe.text = l_des + " (" + m_task.att_cur_step + "/" + m_task.att_step + ")";
		}

		// 进度变化
		public void updateStep(PlayerTaskNumerical task)
		{
			m_task = task;
			setTextDes ();
		}

		// 完成: 显示领取按钮
		public void finish(PlayerTaskNumerical task)
		{
			updateStep (task);
			setState (EnumTaskState.e_Task_Finished);
		}

		// 解锁: 显示跳过按钮
		public void unlock(PlayerTaskNumerical task)
		{
			updateStep (task);
			setState (EnumTaskState.e_Task_UnFinished);
		}

		// 已领取
		public void getReward()
		{
			setState (EnumTaskState.e_Task_Get);
		}

		private void setState(EnumTaskState state)
		{
			// Each state shows exactly one of the four nodes and hides the other three.
			m_lock_obj.SetActive (state == EnumTaskState.e_Task_Lock);
			m_skip_obj.SetActive (state == EnumTaskState.e_Task_UnFinished);
			m_get_obj.SetActive (state == EnumTaskState.e_Task_Finished);
			m_geted_obj.SetActive (state == EnumTaskState.e_Task_Get);
		}

		public void Destroy()
		{
			GameObject.Destroy (m_item_obj);
		}
	}
}
