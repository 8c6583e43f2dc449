/*
 * Colors a quad's mesh vertices so that vertices 0 and 2 take topColor and 1 and 3 take
 * bottomColor; the mesh needs at least four vertices.
 */
using UnityEngine;

public class QuadGradient : MonoBehaviour
{
	public Color topColor = Color.black;
	public Color bottomColor = Color.white;


	void Start ()
	{
		UpdateColors ();
	}


	public void UpdateColors ()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		Color[] colors = new Color[mesh.vertices.Length];
		
		colors[0] = topColor;
		colors[1] = bottomColor;
		colors[2] = topColor;
		colors[3] = bottomColor;
		
		mesh.colors = colors;
	}
}
