// Stand-in for LeanTween (global namespace): LTRect, a rectangle with alpha and rotation that the
// game's OnGUI code draws from every frame and LeanTween's LTRect tweens move.
using System;
using UnityEngine;

[Serializable]
public class LTRect
{
	[SerializeField] Rect m_Rect;
	public float alpha = 1f;
	public float rotation;

	LTRect() { }

	public LTRect(float x, float y, float width, float height) { m_Rect = new Rect(x, y, width, height); }

	public LTRect(float x, float y, float width, float height, float alpha) : this(x, y, width, height) { this.alpha = alpha; }

	public LTRect(Rect rect) { m_Rect = rect; }

	public Rect rect { get => m_Rect; set => m_Rect = value; }
	public float x { get => m_Rect.x; set => m_Rect.x = value; }
	public float y { get => m_Rect.y; set => m_Rect.y = value; }
	public float width { get => m_Rect.width; set => m_Rect.width = value; }
	public float height { get => m_Rect.height; set => m_Rect.height = value; }
}

public class LTBezierPath
{
	public Vector3[] pts;

	public LTBezierPath(Vector3[] pts) { this.pts = pts; }

	// The point at ratio t (0..1) along the path: pts holds cubic segments of four points each
	// (start, first control, second control, end), each segment an equal share of t.
	internal static Vector3 Point(Vector3[] pts, float t)
	{
		int segments = pts.Length / 4;
		if (segments == 0) return pts.Length > 0 ? pts[pts.Length - 1] : Vector3.zero;
		float scaled = Mathf.Clamp01(t) * segments;
		int i = Math.Min((int)scaled, segments - 1);
		float u = scaled - i, v = 1f - u;
		Vector3 p0 = pts[i * 4], c0 = pts[i * 4 + 1], c1 = pts[i * 4 + 2], p1 = pts[i * 4 + 3];
		return p0 * (v * v * v) + c0 * (3f * v * v * u) + c1 * (3f * v * u * u) + p1 * (u * u * u);
	}
}
