/*
 * Cycles a surface color index through 0 to 4 with two buttons and passes each new index to
 * GameColorSys; Start first selects index 0, then wires the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameColorChangeSystemTest : MonoBehaviour {
	
	public Button m_preBtn;
	public Button m_nextBtn;
	
	private int m_index = 0;
	
	public GameColorChangeSystemTest() {
		
	}
	
	private void preBtn() {
		m_index--;
		
		// Going below 0 wraps to 4, so "previous" at the first index selects the last one.
		if (m_index < 0) {
			m_index = 4;
		}
		GameColorSys.Instance.setSurfaceColorWithChnage (m_index);
		
	}
	private void nextBtn() {
		m_index++;
		
		if (m_index > 4) {
			m_index = 0;
		}
		GameColorSys.Instance.setSurfaceColorWithChnage (m_index);
	}
	
	// Use this for initialization
	void Start () {
		GameColorSys.Instance.setSurfaceColorWithChnage (0);
		
		m_preBtn.onClick.AddListener (preBtn);
		m_nextBtn.onClick.AddListener (nextBtn);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
