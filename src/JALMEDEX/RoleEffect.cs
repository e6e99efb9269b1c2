/*
 * Handles a role's visual feedback: a two-point LineRenderer from node to role, the foot effect
 * child, and trail objects copied from the prefab loaded from "Fx/" plus the track name. loadTrack
 * attaches a fresh trail to a parent; unloadTrack detaches it and destroys it 2 seconds later,
 * leaving the trail in the world as the role moves on.
 */
using UnityEngine;
namespace JALMEDEX
{
  // 角色特效
  public sealed class RoleEffect
  {
    private LineRenderer m_lr;

    private GameObject m_e_foot;

    private GameObject m_track;

    /// <summary>
    /// The owner must carry a LineRenderer and a "FootEffect" child.
    /// </summary>
    public RoleEffect(GameObject owner, string name)
    {
      m_lr = owner.GetComponent<LineRenderer>();
      // Zero points hides the line until drawLine sets two.
      m_lr.positionCount = 0;
      m_lr.startWidth = 0.1f;
      m_lr.endWidth = 0.1f;
      m_lr.startColor = Color.white;
      m_lr.endColor = Color.white;
      m_lr.useWorldSpace = true;

      m_e_foot = Helper.Find(owner.transform, "FootEffect", true).gameObject;

      m_track = ResourceManager.Instance.LoadGameObject("Fx/" + name);
    }

    /// <summary>
    /// Unloads only the prefab; trails already created are handled by unloadTrack.
    /// </summary>
    public void DestroyTrack() {
      if (m_track != null)
      {
        ResourceManager.Instance.UnloadAsset(m_track);
      }
    }

    public void clearLine()
    {
      m_lr.positionCount = 0;
    }

    public void drawLine(Vector3 sp, Vector3 ep)
    {
      // The sound plays only when the line goes from hidden to shown, since clearLine sets the
      // count back to 0.
      if (m_lr.positionCount == 0)
      {
        Helper.PlayAudio("Line", 3);
      }

      m_lr.positionCount = 2;
      m_lr.SetPosition(0, sp);
      m_lr.SetPosition(1, ep);
    }

    public void activateFootEffect(bool val)
    {
      m_e_foot.SetActive(val);
    }

    public GameObject loadTrack(GameObject parent, Vector3 pos)
    {
      GameObject go = GameObject.Instantiate(m_track);
      Helper.AddChild(go, parent);
      go.transform.localPosition = pos;
      go.transform.localRotation = Quaternion.identity;

      // Trail points are cleared so the new trail starts from where it was attached.
      TrailRenderer[] trs = go.GetComponentsInChildren<TrailRenderer>();
      foreach (TrailRenderer tr in trs)
      {
        tr.Clear();
      }

      return go;
    }

    /// <summary>
    /// Detached at once and destroyed by recovery after 2 seconds.
    /// </summary>
    public void unloadTrack(GameObject go)
    {
      go.transform.parent = null;

      // 延时销毁
      Singleton<TimerManager>.Instance.AddTimer(2.0f, false, 0, recovery, go);

    }

    /// <summary>
    /// The timer passes the trail as the first parameter; anything that is not a GameObject is
    /// ignored.
    /// </summary>
    private void recovery(params object[] param)
    {
      GameObject go = param[0] as GameObject;
      if (go != null)
      {
        GameObject.Destroy(go);
      }
    }
  }
}
