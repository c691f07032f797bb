// The game's live wave on the training screen: each frame it lays out the wave's points from amp
// (a flat line at 0).
using UnityEngine;

public class LineWave : MonoBehaviour
{
	public float amp;
	public int pointCount = 64;
	public float length = 10f;
	/// <summary>Whole waves across the length.</summary>
	public float waves = 3f;
	/// <summary>Waves per second the line scrolls by.</summary>
	public float speed = 1f;
	public Vector3[] points;

	float phase;

	void Update()
	{
		if (points == null || points.Length != pointCount)
		{
			points = new Vector3[Mathf.Max(pointCount, 0)];
		}
		phase += Time.deltaTime * speed;
		for (int i = 0; i < points.Length; i++)
		{
			float t = points.Length > 1 ? i / (float)(points.Length - 1) : 0f;
			points[i] = new Vector3(t * length, amp * Mathf.Sin((t * waves + phase) * 2f * Mathf.PI), 0f);
		}
	}
}
