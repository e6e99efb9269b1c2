/*
 * Computes a circular cutout over a target Image in the canvas's local coordinates. It writes the
 * center as _Center and the radius as _Silder into the material of this object's Image. Init must
 * be called to place the cutout, since Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class TeachingMask : MonoBehaviour {
	public Image target;
	public Canvas canvas;
	private Vector4 center;
	private float diameter;
	private Vector3[] corners = new Vector3[4];
	private Material material;
	void Start () {
		
	}


	public void Init()
	{
		if (target == null || canvas == null)
		{
			return;
		}
		target.rectTransform.GetWorldCorners(corners);

		// The radius is half the distance between the bottom-left and top-right corners, so the
		// circle reaches the target's corners: a 100 by 100 target gives about 70.7.
		diameter = Vector2.Distance(WordToCanvasPos(canvas, corners[0]), WordToCanvasPos(canvas, corners[2]))/2;


		float x = corners[0].x + (corners[3].x - corners[0].x)/2;
		float y = corners[0].y + (corners[1].y - corners[0].y)/2;
		Vector3 pos = new Vector3(x,y,0);

		Vector2 result = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, pos, canvas.worldCamera, out result);

		pos = new Vector4(result.x, result.y, 0, 0);
	
		material = GetComponent<Image>().material;

		material.SetVector("_Center", pos);

		(canvas.transform as RectTransform).GetWorldCorners(corners);
		material.SetFloat("_Silder", diameter);
	}

	Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
	{
		Vector2 result = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.worldCamera, out result);
		
		return result ;
	}
	
	
}
