// Stand-in for Vectrosity's VectorLine/LineType: a named line keeping its points (the caller's array), width, colour and an object "Vector <name>" with a renderer in the scene.
using UnityEngine;

public enum LineType { Continuous }

public class VectorLine
{
	public string name;
	public Vector2[] points2;
	public Vector3[] points3;
	public Material material;
	public float lineWidth;
	public LineType lineType;
	public Color color = Color.white;
	// The line's object in the scene; compares equal to null once destroyed (e.g. by a scene load).
	public GameObject vectorObject;

	public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType) : this(name, material, width, lineType) { points2 = points; }
	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType) : this(name, material, width, lineType) { points3 = points; }

	VectorLine(string name, Material material, float width, LineType lineType)
	{
		this.name = name;
		this.material = material;
		lineWidth = width;
		this.lineType = lineType;
		vectorObject = new GameObject("Vector " + name);
		vectorObject.AddComponent<MeshRenderer>();
	}

	// Shows or hides the line's object and its renderer.
	public bool active
	{
		get { return vectorObject != null && vectorObject.activeSelf && vectorObject.GetComponent<MeshRenderer>().enabled; }
		set { if (vectorObject != null) { vectorObject.SetActive(value); vectorObject.GetComponent<MeshRenderer>().enabled = value; } }
	}
}
