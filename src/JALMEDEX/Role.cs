/*
 * Controls one player role moving over road sprites in the XY plane. initRole spawns the pooled
 * object, finds its four check points and hooks its trigger callbacks; reast, revive and activate
 * place the role and start or stop its motion. Each update, while the game is not paused and the
 * role is alive, advances the fever colour blend and the perfact timer, kills the role if any
 * check point is off the road, reads touch input, reacts to the road piece under the role's
 * centre, then moves the role and scores through RoleMotion and RoleAttribute. Holding a touch
 * inside a node on a curve or flyover adds a roll force toward that node; releasing clears the
 * force and judges the turn timing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALMEDEX
{
  // 角色类
  public class Role : XObject
  {
    private string m_prefab;
    private PlayerProperty m_pro_data;
    private PlayerLvNumerical m_numpro_data;

    private ObjectPool m_pool;
    private GameObject m_roleObj;

    /// <summary>
    /// Set true by initRole and death, and false by activate and the revive timer; update does
    /// nothing while it is true.
    /// </summary>
    private bool m_isDead;

    /// <summary>
    /// Road piece last seen under the centre by onRoadCheck. The one-shot cases there compare
    /// against this type, so their actions fire only on entering a different type of piece; revive
    /// and roleKeyUp read these three fields.
    /// </summary>
    private EnumRoadType m_curRoadType;
    private ArticleAttribute m_curArticleAttribute;
    private Vector3 m_curRoadDir;

    private RoleAttribute m_attribute;
    private RoleMotion m_roleMotion;
    private RoleEffect m_roleEffect;

    /// <summary>
    /// Filled in initRole by names prefix0 to prefix3; boundaryCheck kills the role if any one of
    /// them is off the road.
    /// </summary>
    private Transform[] m_checkPoints = new Transform[4];

    /// <summary>
    /// Last trail created on a curve or flyover; roleKeyUp and death hand it to unloadTrack.
    /// </summary>
    private GameObject m_trackObj;

    /// <summary>
    /// Node trigger the role is inside; OnTriggerExit clears it only when leaving that same object.
    /// </summary>
    private GameObject m_curNode;
    private bool m_is_touchDown;

    /// <summary>
    /// Set true on leaving a "Curve" trigger and cleared by a "Curve" enter or by any road piece
    /// that is neither curve nor flyover; roleKeyUp uses it to choose whether the roll ends with a
    /// fixed direction.
    /// </summary>
    private bool m_is_fixed;

    /// <summary>
    /// Perfact timer: started by openPerfactTiming, advanced by runPerfactTiming, judged and reset
    /// by closePerfactTiming.
    /// </summary>
    private bool m_start_perfact;
    private float m_cur_perfact_time;

    // 火热开启的标准时间 体现当前颜色
    private readonly float m_fever_change_time = 0.5f;

    /// <summary>
    /// m_on_fever is the fever state itself; m_on_fever_time only says the colour blend is still
    /// running.
    /// </summary>
    private bool m_on_fever;
    private bool m_on_fever_time;

    /// <summary>
    /// Blend clock and its start and end fever values, passed through Mathf.Lerp by runFeverEffect.
    /// </summary>
    private float m_fever_time;
    private float m_fever_left;
    private float m_fever_right;

    /// <summary>
    /// Counts deaths as 1, 2, 3, then 0 on the fourth, and repeats.
    /// </summary>
    private int m_die_num;

    private bool m_is_pressed;

    public GameObject att_roleObj { get { return m_roleObj; } }
    public RoleMotion att_roleMotion { get { return m_roleMotion; } }
    public RoleAttribute att_attribute { get { return m_attribute; } }
    public int att_die_num { get { return m_die_num; } }
    public MeshRenderer att_meshRanderer { get { return m_roleMotion.att_meshRenderer; } }
    public PlayerProperty att_pro_data { get { return m_pro_data; } }
    public bool att_is_pressed { get { return m_is_pressed; } }


    /// <summary>
    /// Only stores data; initRole must run before any other method, since they use the spawned
    /// object and helpers.
    /// </summary>
    public Role(string prefab, PlayerProperty pp, PlayerLvNumerical ppn)
    {
      m_prefab = prefab;
      m_pro_data = pp;
      m_numpro_data = ppn;
    }

    /// <summary>
    /// Spawns the role from the pool named by the prefab string, wires physics triggers, sets
    /// position and facing, and builds the motion, effect and attribute helpers.
    /// </summary>
    public void initRole(string prefix, Vector3 pos, EnumApDirection dirType)
    {
      m_pool = ObjectPoolManager.Instance.GetPool(m_prefab);
      m_roleObj = m_pool.Spawn();
      for (int i = 0; i < m_checkPoints.Length; i++)
      {
        m_checkPoints[i] = Helper.Find(m_roleObj.transform, prefix + i, false);
      }

      UPhysicsAction action = m_roleObj.GetComponent<UPhysicsAction>();
      if (action == null)
      {
        action = m_roleObj.AddComponent<UPhysicsAction>();
      }
      action.OnTriggerEnterAction = OnTriggerEnter;
      action.OnTriggerExitAction = OnTriggerExit;

      m_roleObj.transform.rotation = Quaternion.identity;

      // Facing as a Z rotation: up 0, right -90, down 180, left 90 degrees. Rotation is reset to
      // identity first because Rotate adds to the current rotation.
      float angle = 0.0f;
      switch (dirType)
      {
        case EnumApDirection.e_EadUp:
          angle = 0.0f;
          break;
        case EnumApDirection.e_EadRight:
          angle = -90.0f;
          break;
        case EnumApDirection.e_EadDown:
          angle = 180.0f;
          break;
        case EnumApDirection.e_EadLeft:
          angle = 90.0f;
          break;
      }

      m_roleObj.transform.position = pos;
      m_roleObj.transform.Rotate(0.0f, 0.0f, angle);

      // Expects a camera tagged "MainCamera" in the scene; it is handed to RoleMotion.
      Camera ca = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
      m_roleMotion = new RoleMotion(m_roleObj.transform, m_pro_data, m_numpro_data, ca);
      m_roleEffect = new RoleEffect(m_roleObj, m_pro_data.att_track_name);

      m_roleEffect.activateFootEffect(false);

      m_attribute = new RoleAttribute();
      // The role starts dead, so update ignores it until activate is called.
      m_isDead = true;
    }

    /// <summary>
    /// Puts the role back at a start point for a new run: facing, road state, level and fever all
    /// return to their start values.
    /// </summary>
    public void reast(Vector3 pos, EnumApDirection dirType)
    {
      m_roleObj.transform.position = pos;
      m_roleObj.transform.rotation = Quaternion.identity;

      float angle = 0.0f;

      switch (dirType)
      {
        case EnumApDirection.e_EadUp:
          angle = 0.0f;
          break;
        case EnumApDirection.e_EadRight:
          angle = -90.0f;
          break;
        case EnumApDirection.e_EadDown:
          angle = 180.0f;
          break;
        case EnumApDirection.e_EadLeft:
          angle = 90.0f;
          break;
      }

      m_roleMotion.resetMotion(angle);
      // Rotation is reset again so the Rotate below gives an absolute angle rather than adding to
      // the current one.
      m_roleObj.transform.rotation = Quaternion.identity;
      m_roleObj.transform.Rotate(0.0f, 0.0f, angle);

      m_curNode = null;
      m_curRoadType = EnumRoadType.e_ErtType_Null;
      m_curArticleAttribute = null;

      // 玩家的等级随着障碍片的切换而重置
      Global.CurRoleLv = 0;
      // Level 0 data is reloaded into RoleMotion so speed settings match the reset level.
      m_numpro_data = NumericalManager.Instance.GetPlayerLvData(Global.CurRoleLv);
      m_roleMotion.levelChange(m_numpro_data);

      // The finished run is settled before clear, so the totals reported are the old ones.
      PlayerDataManager.Instance.SettlementOneGame(m_attribute);
      m_attribute.clear();

      GameColorSys.Instance.setFeverVal(0.0f);
      m_on_fever = false;
    }

    /// <summary>
    /// Releases the trail prefab and returns the role object to its pool.
    /// </summary>
    protected override void OnDispose()
    {
      if (m_roleEffect != null)
      {
        m_roleEffect.DestroyTrack();
      }

      if (m_roleObj != null)
      {
        m_pool.Unspawn(m_roleObj);
        m_roleObj = null;
      }
    }

    /// <summary>
    /// Starts play: the role becomes alive, motion starts and the foot effect shows.
    /// </summary>
    public void activate()
    {
      m_isDead = false;
      m_roleMotion.activateMotion();
      m_roleEffect.activateFootEffect(true);
    }

    /// <summary>
    /// Puts the dead role back on the last road piece at z -2, facing along that piece.
    /// m_curArticleAttribute must be set, so onRoadCheck has to have seen a road since the last
    /// reast.
    /// </summary>
    public void revive()
    {
      GameColorSys.Instance.setFeverVal(0.0f);
      m_on_fever = false;

      float angle = 0.0f;
      if(m_curRoadType == EnumRoadType.e_ErtType_Curve ||
         m_curRoadType == EnumRoadType.e_ErtType_Flyover)
      {
        // On a curve or flyover the role restarts at the piece's front object rather than inside
        // the bend.
        ArticleAttribute aa = m_curArticleAttribute.GetCurveFrontObj().GetComponent<ArticleAttribute>();
        angle = aa.GetAngle();
        Vector3 aaPos = aa.transform.position;
        m_roleObj.transform.position = new Vector3(aaPos.x, aaPos.y, -2.0f);
      }
      else
      {
        angle = m_curArticleAttribute.GetAngle();
        Vector3 aaPos = m_curArticleAttribute.transform.position;
        m_roleObj.transform.position = new Vector3(aaPos.x, aaPos.y, -2.0f);
      } 

      // Marks this run as revived.
      m_attribute.att_revive = true;

      m_roleMotion.resetMotion(angle);
      m_roleObj.transform.rotation = Quaternion.identity;
      m_roleObj.transform.Rotate(0.0f, 0.0f, angle);

      Window<WndHud>.Instance.playTime();

      // The role stays dead for 2 seconds, then moves again at maximum speed.
      Singleton<TimerManager>.Instance.AddTimer(2.0f, false, 0, delegate (object[] param)
      {
        m_isDead = false;
        m_roleMotion.activateMotion();
        m_roleMotion.maxSpeed();
        m_roleEffect.activateFootEffect(true);
      });
    }

    /// <summary>
    /// Stops the role and settles the death: streak and timing reset, line and trail removed, death
    /// sent as "MSG_PlayerDie".
    /// </summary>
    private void death()
    {
      m_isDead = true;
      m_is_touchDown = false;
      Helper.PlayAudio("Die", 1);
      PlayerDataManager.Instance.Shock();
      m_roleMotion.freezeMotion();

      m_start_perfact = false;
      m_cur_perfact_time = 0.0f;
      // clearPerfact adds the ended streak to the combo count and ends fever.
      m_attribute.clearPerfact(this);

      m_on_fever_time = false;
      m_fever_time = 0.0f;

      m_is_fixed = false;

      m_roleEffect.clearLine();
      m_roleEffect.activateFootEffect(false);
      if (m_trackObj != null)
      {
        m_roleEffect.unloadTrack(m_trackObj);
      }

      PlayerDataManager.Instance.SettlementDeath(m_attribute);

      // Counter wraps after 3, so it stays in 0..3.
      ++m_die_num;
      if (m_die_num > 3)
      {
        m_die_num = 0;
      }

      Message death_m = new Message("MSG_PlayerDie");
      MsgManager.Instance.SendMessage(death_m);
    }

    /// <summary>
    /// Order matters: a boundary death returns before input, so no roll starts on the death frame,
    /// and onRoadCheck runs before motion so new road effects apply to this frame's move.
    /// </summary>
    public void update(float fTick)
    {
      if (Global.PauseGame) { return; }

      if (m_isDead) { return; }

      runFeverEffect(fTick);
      runPerfactTiming(fTick);

      if (boundaryCheck())
      {
        death();
        return;
      }

      inputControl(fTick);
      onRoadCheck();

      // Distance and score grow only when RoleMotion.update returns true.
      if (m_roleMotion.update(fTick))
      {
        m_attribute.addDisAndScore(m_roleMotion);
      }

      drawLine();
    }

    /// <summary>
    /// For each check point, casts a ray along +Z up to 1000 units on the "Road" layer. A point is
    /// off the road when nothing is hit, or when every hit lands on a texture pixel with alpha 0.
    /// Example: a point over a transparent corner of a curve sprite, with no other road beneath,
    /// makes it return true.
    /// </summary>
    private bool boundaryCheck()
    {
      for (int i = 0; i < m_checkPoints.Length; i++)
      {
        Vector3 origin = m_checkPoints[i].position;
        Vector3 dir = Vector3.forward;

        int layermask = 1 << LayerMask.NameToLayer("Road");
        RaycastHit[] hits = Physics.RaycastAll(origin, dir, 1000.0f, layermask);

        if (hits.Length > 0)
        {
          // 检测这个点上是否有路径信息，然后检测检测点对应贴图上的信息
          bool iscollider = true;
          for (int j = 0; j < hits.Length; j++)
          {
            // Every hit must carry an ArticleAttribute with a sprite; the hit's UV picks the pixel
            // to test.
            Sprite sprite = hits[j].transform.GetComponent<ArticleAttribute>().m_sprite;
            Color corlor = sprite.texture.GetPixelBilinear(hits[j].textureCoord.x, hits[j].textureCoord.y);
            // Any opaque pixel along the ray is enough to keep this point on the road.
            if (corlor.a > 0.0f)
            {
              // 有路径
              iscollider = false;
              break;
            }
          }

          if (iscollider)
          {
            return true;
          }
        }
        else
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Casts one ray from the role's centre along +Z and applies the first road piece hit.
    /// </summary>
    private void onRoadCheck()
    {
      Vector3 origin = m_roleObj.transform.position;
      Vector3 dir = Vector3.forward;
      int layermask = 1 << LayerMask.NameToLayer("Road");

      RaycastHit hit;
      if (Physics.Raycast(origin, dir, out hit, 1000.0f, layermask))
      {
        ArticleAttribute obj = hit.transform.GetComponent<ArticleAttribute>();
        if (obj != null)
        {
          Vector3 objDir = obj.GetDir();
          EnumRoadType roadType = obj.m_roadType;

          // Leaving bends for any other piece drops the fixed state.
          if (m_is_fixed &&
              roadType != EnumRoadType.e_ErtType_Curve &&
              roadType != EnumRoadType.e_ErtType_Flyover)
          {
            m_is_fixed = false;
          }

          switch (roadType)
          {
            case EnumRoadType.e_ErtType_Beeline:
              // 直线指定
              break;
            case EnumRoadType.e_ErtType_Curve:
              // 贝塞尔转弯
              if (m_is_touchDown && m_roleMotion.att_rollA_acc_len <= 0.0f && m_curNode != null)
              {
                // Applies a roll force only while touching, inside a node, and with no roll force
                // already building; a trail is attached to the spine object.
                m_roleMotion.addRollForce(m_curNode.transform.position);
                m_trackObj = m_roleEffect.loadTrack(m_roleMotion.att_spine_obj.gameObject, m_pro_data.att_track_pos);
              }

              // Timing starts once, on entering the curve.
              if (m_curRoadType != EnumRoadType.e_ErtType_Curve)
              {
                openPerfactTiming();
              }   
              break;
            case EnumRoadType.e_ErtType_Flyover:
              // 立交桥
              if (m_is_touchDown && m_roleMotion.att_rollA_acc_len <= 0.0f && m_curNode != null)
              {
                m_roleMotion.addRollForce(m_curNode.transform.position);
                m_trackObj = m_roleEffect.loadTrack(m_roleMotion.att_spine_obj.gameObject, m_pro_data.att_track_pos);
              }

              if (m_curRoadType != EnumRoadType.e_ErtType_Flyover)
              {
                // Parent name of the flyover is stored for the "MaskTr" trigger to toggle later.
                LevelManager.Instance.CurFlyoverName = hit.transform.parent.name;
                openPerfactTiming();
              }
              break;
            case EnumRoadType.e_ErtType_LoadMap:
              // 立即加载下一个地图片
              if (m_curRoadType != EnumRoadType.e_ErtType_LoadMap)
              {
                // Adds the next map unit once per entry onto a LoadMap piece.
                LevelManager.Instance.AddArticleUnit();
              }
              break;
            case EnumRoadType.e_ErtType_Sprint:
              // 冲刺器
              if (m_curRoadType != EnumRoadType.e_ErtType_Sprint)
              {
                // Each new sprint piece raises the level before RoleMotion applies the sprint.
                levelUp();
                m_roleMotion.setSprint(obj);
              }
              break;
            case EnumRoadType.e_ErtType_LoadMap_Sprint:
              // 加载地图冲刺器
              if (m_curRoadType != EnumRoadType.e_ErtType_LoadMap_Sprint)
              {
                // Combines the LoadMap and Sprint actions.
                LevelManager.Instance.AddArticleUnit();
                levelUp();
                m_roleMotion.setSprint(obj);
              }
              break;
            case EnumRoadType.e_ErtType_SpeedChange:
              // 加调速
              break;
          }

          // Stored after the switch so the checks above compare against the previous piece.
          m_curRoadType = roadType;
          m_curRoadDir = objDir;
          m_curArticleAttribute = obj;
        }
      }
    }

    /// <summary>
    /// Draws the line from the current node to the role at z -6 while a touch is held.
    /// </summary>
    private void drawLine()
    {
      if (m_curNode != null && m_is_touchDown)
      {
        m_roleEffect.drawLine(new Vector3(m_curNode.transform.position.x, m_curNode.transform.position.y, -6.0f),
                              new Vector3(m_roleObj.transform.position.x, m_roleObj.transform.position.y, -6.0f));
      }
    }

    public void roleKeyDown()
    {
      m_is_touchDown = true;
    }

    /// <summary>
    /// Ends a touch: removes the line and trail and, if a roll force was building, ends it and
    /// judges the turn timing.
    /// </summary>
    public void roleKeyUp()
    {
      m_is_touchDown = false;
      m_roleEffect.clearLine();

      if (m_trackObj != null)
      {
        m_roleEffect.unloadTrack(m_trackObj);
      }

      // On a curve or flyover, the roll ends with the piece's fixed direction only after the role
      // has left a "Curve" trigger; otherwise no direction is given. On other pieces it ends along
      // the current road direction.
      if (m_roleMotion.att_rollA_acc_len > 0.0f)
      {
        if (m_curRoadType == EnumRoadType.e_ErtType_Curve ||
            m_curRoadType == EnumRoadType.e_ErtType_Flyover)
        {
          // 如果是弯道或者是立交桥判定是否需要修正
          if (m_is_fixed)
          {
            m_roleMotion.clearRollForce(true, m_curArticleAttribute.GetFiexdDir().normalized);
          }
          else
          {
            m_roleMotion.clearRollForce(false, Vector3.zero);
          }
        }
        else
        {
          m_roleMotion.clearRollForce(true, m_curRoadDir.normalized);
        }

        // Judged only when a roll force was building, so a release with no turn leaves the timer
        // running.
        closePerfactTiming();
      }
    }

    /// <summary>
    /// Reads only the first touch; only Began and Ended change state, other phases leave it as it
    /// is.
    /// </summary>
    private void inputControl(float fTick)
    {
      if (Input.touchCount >= 1)
      {
        Touch touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
          // Down
          m_is_pressed = true;
          roleKeyDown();
        }
        else if (touch.phase == TouchPhase.Ended)
        {
          m_is_pressed = false;
          roleKeyUp();
        }
      }
    }

    /// <summary>
    /// Reacts by the layer of the entered collider.
    /// </summary>
    private void OnTriggerEnter(Collider collider, Transform transform)
    {
      string layername = LayerMask.LayerToName(collider.gameObject.layer);
      switch (layername)
      {
        case "Node":
          m_curNode = collider.gameObject;
          break;
        case "MaskTr":
          {
            // The flyover named by the last flyover entered in onRoadCheck changes state once,
            // then the name is cleared so later hits do nothing.
            ArticleUnit at = LevelManager.Instance.CurArticleUnit;

            Dictionary<string, Flyover> flyoverMap = at.FlyoverMap;
            Flyover flyover;
            if (flyoverMap.TryGetValue(LevelManager.Instance.CurFlyoverName, out flyover))
            {
              flyover.changeState();
            }

            LevelManager.Instance.CurFlyoverName = string.Empty;
          }
          break;
        case "Curve":
          m_is_fixed = false;
          break;
        case "Diamond":
          // 吃钻
          Diamonds.Instance.eatUpDiamond(collider.gameObject);
          // Diamond count grows after the pickup object is handed to Diamonds.
          m_attribute.addDiamond();
          break;
      }
    }

    private void OnTriggerExit(Collider collider, Transform transform)
    {

      string layername = LayerMask.LayerToName(collider.gameObject.layer);
      switch (layername)
      {
        case "Node":
          if (m_curNode != null && m_curNode == collider.gameObject)
          {
            m_curNode = null;
            m_roleEffect.clearLine();
          }

          break;
        case "MaskTr":
          break;
        case "Curve":
          // Leaving a curve counts one curve and enables the fixed direction for roleKeyUp.
          m_is_fixed = true;
          m_attribute.att_curve_num += 1;
          if (Window<WndHud>.Exist)
          {
            Window<WndHud>.Instance.hudSetCurve(m_attribute.att_curve_num);
          }
          break;
        case "Diamond":
          break;
      }
    }

    // 升级
    private void levelUp()
    {
      // At or above the maximum level it stays at that level; otherwise it rises by one and
      // reloads the level numbers into RoleMotion. Either way the HUD shows a level-up and the
      // background colour index steps through 0..5, so from 5 it goes back to 0.
      int maxLv = NumericalManager.Instance.GetMaxLv();
      if (Global.CurRoleLv >= maxLv)
      {
        Global.CurRoleLv = maxLv;
        Window<WndHud>.Instance.setLvUp();
      }
      else
      {
        Global.CurRoleLv += 1;
        m_numpro_data = NumericalManager.Instance.GetPlayerLvData(Global.CurRoleLv);
        m_roleMotion.levelChange(m_numpro_data);

        Window<WndHud>.Instance.setLvUp();
      }

      // 颜色表
      LevelManager.Instance.att_bg_corN += 1;
      if (LevelManager.Instance.att_bg_corN > 5)
      {
        LevelManager.Instance.att_bg_corN = 0;
      }
      GameColorSys.Instance.setSurfaceColorWithChnage(LevelManager.Instance.att_bg_corN);
    }

    // 开启完美较准计时
    private void openPerfactTiming()
    {
      // Starts only when not already running, so a later curve entry before release does not
      // restart the clock.
      if (!m_start_perfact)
      {
        m_start_perfact = true;
        m_cur_perfact_time = 0.0f;
      }
    }

    /// <summary>
    /// Advances the timer by the frame time while it runs.
    /// </summary>
    public void runPerfactTiming(float fTick)
    {
      if (m_start_perfact)
      {
        m_cur_perfact_time += fTick;
      }
    }

    // 关闭完美计时
    public void closePerfactTiming()
    {
      // The target time scales with the curve angle, and a release within the offset on either
      // side counts as perfact. Example: angle 45, base angle time 0.8, offset 0.1 gives a target
      // of 0.4 s and a window of 0.3 to 0.5 s; anything else clears the streak.
      if (m_start_perfact)
      {
        float ratio = m_curArticleAttribute.m_curve_angle / 90.0f;
        float base_time = ratio * m_numpro_data.att_base_angle_time;
        float offset_time = m_numpro_data.att_prefact_offset_time;

        if (m_cur_perfact_time >= (base_time - offset_time) &&
            m_cur_perfact_time <= (base_time + offset_time))
        {
          m_attribute.addPerfact(this);
        }
        else
        {
          m_attribute.clearPerfact(this);
        }

        m_start_perfact = false;
        m_cur_perfact_time = 0.0f;
      }
    }

    // 开启火热效果
    public void beginFeverEffect()
    {
      // Starts a 0-to-1 colour blend and counts one fever; calls while fever is already on are
      // ignored.
      if (!m_on_fever)
      {
        m_on_fever_time = true;
        m_fever_time = 0.0f;
        m_fever_left = 0.0f;
        m_fever_right = 1.0f;

        m_on_fever = true;

        m_attribute.att_fever_num += 1;
      }
    }

    // 运行火热效果 用于显示当前角色的火热状态
    public void runFeverEffect(float fTick)
    {
      // Blends the fever value over 0.5 s. With ticks of 0.2 the values are 0, 0.4 and 0.8; at
      // time 0.6 the clock is clamped to 0.5, the value ends at exactly the end point and the
      // blend stops.
      if (m_on_fever_time)
      {
        if (m_fever_time > m_fever_change_time)
        {
          m_fever_time = m_fever_change_time;
          m_on_fever_time = false;
        }

        float ratio = m_fever_time / m_fever_change_time;
        float val = Mathf.Lerp(m_fever_left, m_fever_right, ratio);
        GameColorSys.Instance.setFeverVal(val);

        m_fever_time += fTick;
      }
    }

    /// <summary>
    /// Runs the blend back from 1 to 0; does nothing if fever is off.
    /// </summary>
    public void endFeverEffect()
    {
      if (m_on_fever)
      {
        m_on_fever_time = true;
        m_fever_time = 0.0f;
        m_fever_left = 1.0f;
        m_fever_right = 0.0f;

        m_on_fever = false;
      }
    }
  }
}
