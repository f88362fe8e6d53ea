/*
 * Static helpers: an angle comparison with wraparound, a swap, a debug assert and line drawings of
 * rectangles, bounds and points for the scene view.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class Utilities {
	public static bool AnglesEqual(float a1, float a2) {
		// Example: 359.98 and -0.01 differ by 359.99, which folds to 0.01 and counts as equal
		// within 0.05 degrees.
		float amount = Mathf.Abs(a1 - a2) % 360;
		if (amount > 180) {
			amount = 360 - amount;
		}
		return amount < 0.05f;
	}

	public static void Swap<T> (ref T lhs, ref T rhs) {
		T temp = lhs;
		lhs = rhs;
		rhs = temp;
	}

	/// <summary>
	/// Calls are dropped at compile time unless DEBUG is defined; on failure the editor is paused
	/// and an exception thrown.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Assert (bool condition) {
		if (!condition) {
			Debug.Break();
			throw new System.Exception();
		}
	}

	public static void DebugRect (Rect r) {
		DebugRect(r, Color.white);
	}

	public static void DebugRect (Rect r, Color clr, float duration = 0f) {
		Debug.DrawLine(new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), clr, duration);
		Debug.DrawLine(new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), clr, duration);
		Debug.DrawLine(new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin), clr, duration);
		Debug.DrawLine(new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMin), clr, duration);
	}

	public static void DebugRect (Bounds b) {
		DebugRect(b, Color.white);
	}

	public static void DebugRect (Bounds b, Color clr, float duration = 0f) {
		// The z of the bounds is ignored; the rectangle is drawn at z 0.
		Debug.DrawLine(new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), clr, duration);
		Debug.DrawLine(new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), clr, duration);
		Debug.DrawLine(new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y), clr, duration);
		Debug.DrawLine(new Vector2(b.max.x, b.min.y), new Vector2(b.min.x, b.min.y), clr, duration);
	}

	public static void DebugPoint (Vector3 point) {
		DebugPoint(point, Color.white);
	}

	public static void DebugPoint (Vector3 point, Color clr, float duration = 0f) {
		// Draws a cross 0.2 units wide and tall centred on the point.
		Debug.DrawLine(point + new Vector3(0.1f, 0f), point + new Vector3(-0.1f, 0f), clr, duration);
		Debug.DrawLine(point + new Vector3(0f, 0.1f), point + new Vector3(0f, -0.1f), clr, duration);
	}

}
