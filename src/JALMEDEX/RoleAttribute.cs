/*
 * Keeps one run's tallies for a role: distance, score, diamonds, the perfact streak and totals,
 * fever, curve and combo counts, and whether a revive was used. Role calls the add and clear
 * methods during play and the HUD is updated as values change; clear resets all of them for a new
 * run.
 */
using UnityEngine;

namespace JALMEDEX
{
  // 角色属性
  public sealed class RoleAttribute
  {
    public RoleAttribute()
    {
    }

    private int m_dis; // 距离
    private int m_score; // 分数
    private int m_diamond; // 钻石
    /// <summary>
    /// Current streak, reset by clearPerfact and capped at 999; m_perfact_num counts every perfact
    /// in the run.
    /// </summary>
    private int m_perfact_count; // 完美较准
    private int m_perfact_num;
    private int m_fever_num;
    private int m_curve_num;
    /// <summary>
    /// Sum of the streak lengths ended by clearPerfact.
    /// </summary>
    private int m_comb_num;
    private bool m_revive;

    public int att_dis { get { return m_dis; } set { m_dis = value; } }
    public int att_score { get { return m_score; } set { m_score = value; } }
    public int att_diamond { get { return m_diamond; } set { m_diamond = value; } }
    public int att_perfact_num { get { return m_perfact_num; } set { m_perfact_num = value; } }
    public int att_fever_num { get { return m_fever_num; } set { m_fever_num = value; } }
    public int att_curve_num { get { return m_curve_num; } set { m_curve_num = value; } }
    public int att_comb_num { get { return m_comb_num; } set { m_comb_num = value; } }
    public bool att_revive { get { return m_revive; } set { m_revive = value; } }


    /// <summary>
    /// Also zeroes the curve and score display when the HUD window exists.
    /// </summary>
    public void clear()
    {
      m_diamond = 0;
      m_score = 0;
      m_dis = 0;
      m_perfact_count = 0;
      m_perfact_num = 0;
      m_fever_num = 0;
      m_curve_num = 0;
      m_comb_num = 0;
      m_revive = false;

      if (Window<WndHud>.Exist)
      {
        Window<WndHud>.Instance.hudSetCurve(0);
        Window<WndHud>.Instance.hudSetScore(0);
      }
    }

    /// <summary>
    /// VIP players get 2 diamonds per pickup, others 1.
    /// </summary>
    public void addDiamond()
    {
      int val = PlayerDataManager.Instance.att_player_is_vip ? 2 : 1;
      m_diamond += val;

      Window<WndHud>.Instance.hudAddDiamond(val);
    }

    /// <summary>
    /// Distance is cut to whole units on each call. Score is rebuilt from the totals each time.
    /// Example: distance 100 and streak 3 give 100*DisRatio + 3*PerfactRatio +
    /// 2*3*PerfactAddRatio*0.5; with a streak of 0 the last term is 0.
    /// </summary>
    public void addDisAndScore(RoleMotion rm)
    {
      m_dis += (int)rm.att_mv_len;

      int accPer = m_perfact_count - 1;

      m_score = (int)(m_dis * Global.DisRatio + m_perfact_count * Global.PerfactRatio + accPer * m_perfact_count * (Global.PerfactAddRatio * 0.5f));

      Window<WndHud>.Instance.hudSetScore(m_score);
    }

    public void addPerfact(Role role)
    {
      m_perfact_num += 1;
      m_perfact_count += 1;

      Window<WndHud>.Instance.setPerfactNum(m_perfact_count);

      // From a streak of 3 on, every perfact calls beginFeverEffect, which ignores calls while
      // fever is already on.
      if (m_perfact_count >= 3)
      {
        if (m_perfact_count > 999) { m_perfact_count = 999; }

        role.beginFeverEffect();
      }
    }

    /// <summary>
    /// Any non-zero streak is added to the combo total before the streak resets, and fever ends.
    /// </summary>
    public void clearPerfact(Role role)
    {
      if (m_perfact_count > 0)
      {
        m_comb_num += m_perfact_count;
      }

      m_perfact_count = 0;

      role.endFeverEffect();
    }
  }
}
