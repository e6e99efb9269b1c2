/*
 * On start, casts one ray from (0,0,-10) along +Z for up to 1000 units, logs the name of the hit
 * object, and, if a sprite is set, logs that sprite texture's color at the hit's UV.
 */
using UnityEngine;

public class testMesh : MonoBehaviour
{
    public Sprite m_sprite;
    // Use this for initialization
    void Start()
    {
        Vector3 StartPos = new Vector3(0, 0, -10);
        Vector3 StartDir = Vector3.forward;
        // Mask with only the Road layer's bit set, so the ray ignores all other layers.
        int layerMask = 1 << LayerMask.NameToLayer("Road");
        RaycastHit hit;
        if (Physics.Raycast(StartPos, StartDir, out hit, 1000, layerMask))
        {
            Debug.Log("射线检测到 :" + hit.transform.name);
            if (m_sprite!=null)
            {
                Vector2 uvCoord = hit.textureCoord;
                Texture2D tex = m_sprite.texture;
                Color col = tex.GetPixelBilinear(uvCoord.x , uvCoord.y);
                Debug.Log("uv坐标为 :" + uvCoord + " 对应RGB为 :" + col);
            }
        }
        else
        {
            Debug.Log("射线检测失败");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}
}
