// Stand-in for Vectrosity's Vector functions: colour and curve set the line's data; cameras are kept; drawing renders nothing.
using UnityEngine;

public static class Vector
{
	public static Camera camera3D;
	public static bool cameraOption;
	public static int vectorCamDepth;

	public static void SetCamera3D(Camera camera) { camera3D = camera; }
	public static void SetCamera(bool option) { cameraOption = option; }
	public static void SetVectorCamDepth(int depth) { vectorCamDepth = depth; }

	public static void SetColor(VectorLine line, Color color) { line.color = color; }

	// Fills the line's 2D points with a cubic Bezier through curvePoints = {anchor1, control1, anchor2, control2}
	// sampled at segments+1 evenly spaced steps.
	public static void MakeCurveInLine(VectorLine line, Vector2[] curvePoints, int segments)
	{
		Vector2 p0 = curvePoints[0], c0 = curvePoints[1], p1 = curvePoints[2], c1 = curvePoints[3];
		for (int i = 0; i <= segments && i < line.points2.Length; i++)
		{
			float t = segments == 0 ? 0f : (float)i / segments, u = 1f - t;
			line.points2[i] = u * u * u * p0 + 3f * u * u * t * c0 + 3f * u * t * t * c1 + t * t * t * p1;
		}
	}

	public static void DrawLine(VectorLine line) { }
	public static void DrawLine3D(VectorLine line) { }
}
