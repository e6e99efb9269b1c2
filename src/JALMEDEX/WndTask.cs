/*
 * Shows the task list: OnOpen builds one ItemTask per entry of NumericalManager's task list inside
 * a grid, and OnClose destroys them. Each show refreshes every item's text, scrolls the grid to a
 * finished task or, when none is finished, to the current task, and updates the diamond text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace JALMEDEX
{
    //任务界面
    public sealed class WndTask : Window<WndTask>
    {
        private GridLayoutGroup m_task_grid = null;
        private RectTransform m_grid_tra = null;
        /// <summary>
        /// Items in task-list order, each named Task-i under the grid.
        /// </summary>
        private List<ItemTask> m_item_task_list = new List<ItemTask>();
        private Text m_text_Diamond = null;

        #region UI窗口静态函数
        public override string PrefabName
        {
            get { return "UI/WndTask"; }
        }

        public Text att_text_Diamond
        {
            get { return m_text_Diamond; }
        }

        public List<ItemTask> att_item_task_list{
            get { return m_item_task_list; }
        }

        // 窗口打开
        protected override void OnOpen()
        {
            m_task_grid = GetGrid("Grid_Content");
            List<PlayerTaskNumerical> taskList = Singleton<NumericalManager>.Instance.GetTaskList();
            for (int i = 0; i < taskList.Count; ++i) {
                ItemTask _t = new ItemTask(this, m_task_grid.gameObject, "Task-" + i, i);
                _t.init(taskList[i]);
                m_item_task_list.Add(_t);
            }
            m_grid_tra = m_task_grid.GetComponent<RectTransform>();
            m_text_Diamond = GetText("Text_Diamond");
        }

        // 窗口关闭
        protected override void OnClose()
        {
            for (int i = 0; i < m_item_task_list.Count; ++i)
            {
                m_item_task_list[i].Destroy();
            }
            m_item_task_list.Clear();
        }

        protected override void OnShow()
        {
            //修改指定文字
            for (int i = 0; i < m_item_task_list.Count; ++i)
            {
                m_item_task_list[i].setTextDes();
            }
            //检查是否有任务完成
            int finishTaskIndex;
            if (PlayerDataManager.Instance.haveFinishTask(out finishTaskIndex))
            {
                //如果有任务完成
                // Offset per row is cell height plus spacing, e.g. cell 100 and spacing 10 with
                // index 3 gives 330.
                m_grid_tra.anchoredPosition = new Vector2(0, (m_task_grid.cellSize.y + m_task_grid.spacing.y) * finishTaskIndex);
            }
            else {
                //如果没有任务完成
                List<PlayerTaskNumerical> taskList = Singleton<NumericalManager>.Instance.GetTaskList();
                int cur_index = PlayerDataManager.Instance.att_curtask_index;
                // Clamps to the last row; with 8 tasks, a current index of 10 scrolls to row 7.
                if (cur_index > (taskList.Count - 1)) {
                    cur_index = taskList.Count - 1;
                }
                // Same row offset as in the finished-task case, using the clamped index.
                m_grid_tra.anchoredPosition = new Vector2(0, (m_task_grid.cellSize.y + m_task_grid.spacing.y) * cur_index);
            }
            m_text_Diamond.text = PlayerDataManager.Instance.att_player_cur_diamond.ToString();
        }
        //处理UI
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Close":
                    Hide();
                    Helper.PlayAudio("Close", 1);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
