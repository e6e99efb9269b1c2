using UnityEngine;
using UnityEngine.UI;

public class FeverTestSlider : MonoBehaviour {

	private Slider m_slider = null;

	public FeverTestSlider() {

	}

	/// <summary>
	/// Passes the slider value straight to the fever value of the colour system.
	/// </summary>
	private void changeVal() {
		GameColorSys.Instance.setFeverVal (m_slider.value);
	}

	// Use this for initialization
	void Start () {
		m_slider = this.gameObject.GetComponent<Slider> ();
		m_slider.onValueChanged.AddListener (delegate(float a) {
			changeVal();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
