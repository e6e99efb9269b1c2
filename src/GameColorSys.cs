/*
 * Keeps one surface-colour index and one fever value behind a lazily created singleton. After
 * either setter changes its value, it paints the main camera's background as a blend from that
 * surface colour toward the fever colour. Fever 0 gives the surface colour, 1 gives the fever
 * colour, and 0.5 lands halfway between.
 */
using UnityEngine;

// 颜色系统: 主摄像机背景取地表颜色表中的一色, 狂热时按 fever 值向狂热色过渡
public class GameColorSys
{
	private static GameColorSys m_instance;

	// 地表颜色表, 下标 0..5
	private static readonly Color[] m_surface_colors = new Color[] {
		new Color (0.36f, 0.67f, 0.93f), new Color (0.45f, 0.80f, 0.55f), new Color (0.96f, 0.76f, 0.36f),
		new Color (0.93f, 0.49f, 0.56f), new Color (0.62f, 0.52f, 0.89f), new Color (0.33f, 0.78f, 0.78f)
	};
	// 狂热颜色
	private static readonly Color m_fever_color = new Color (1.0f, 0.32f, 0.16f);

	// 当前地表颜色下标
	private int m_cur_index;
	// 当前狂热值 0..1
	private float m_fever_val;

	public static GameColorSys Instance{
		get{
			if (m_instance == null) {
				m_instance = new GameColorSys ();
			}
			return m_instance;
		}
	}

	// 切换地表颜色
	public void setSurfaceColorWithChnage(int index)
	{
		m_cur_index = index;
		applyColor ();
	}

	// 设置狂热值
	public void setFeverVal(float val)
	{
		m_fever_val = val;
		applyColor ();
	}

	// 没有主摄像机时 (如测试场景) 只记下数值
	private void applyColor()
	{
		GameObject l_obj = GameObject.FindWithTag ("MainCamera");
		if (l_obj != null) {
			// Color.Lerp clamps the fever value to 0..1, but the index is used as is and must be
			// 0..5 or the array read throws.
			l_obj.GetComponent<Camera> ().backgroundColor = Color.Lerp (m_surface_colors [m_cur_index], m_fever_color, m_fever_val);
		}
	}
}
