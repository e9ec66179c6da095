// Stand-in for LeanTween (global namespace): tweens of LTRects (the game's IMGUI rectangles), uGUI
// rect transforms, canvas groups, objects' transforms and plain values. Each engine frame moves every
// running tween along its easing curve, after its delay, and calls its update and complete callbacks;
// loops ping-pong or repeat. Tweens are cleared when the engine resets.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
	linear,
	easeInQuad,
	easeOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeOutExpo,
	easeInCirc,
	easeOutCirc,
	easeInBack,
	easeOutBack,
	easeOutBounce,
	easeInOutBounce,
}

public static class LeanTween
{
	static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
	static readonly object s_Lock = new object();
	static int s_NextId;

	static LeanTween()
	{
		Engine.FrameUpdate += Update;
		Engine.AfterReset += () => { lock (s_Lock) { foreach (LTDescr d in s_Tweens) d.m_Done = true; s_Tweens.Clear(); } };
	}

	// ---- LTRect ----

	public static LTDescr alpha(LTRect ltRect, float to, float time) =>
		Add((GameObject)null, time, () => { float from = ltRect.alpha; return t => ltRect.alpha = Unclamped(from, to, t); });

	public static LTDescr move(LTRect ltRect, Vector2 to, float time) =>
		Add((GameObject)null, time, () =>
		{
			Vector2 from = ltRect.rect.position;
			return t => { ltRect.x = Unclamped(from.x, to.x, t); ltRect.y = Unclamped(from.y, to.y, t); return t; };
		});

	public static LTDescr scale(LTRect ltRect, Vector2 to, float time) =>
		Add((GameObject)null, time, () =>
		{
			Vector2 from = ltRect.rect.size;
			return t => { ltRect.width = Unclamped(from.x, to.x, t); ltRect.height = Unclamped(from.y, to.y, t); return t; };
		});

	public static LTDescr rotate(LTRect ltRect, float to, float time) =>
		Add((GameObject)null, time, () => { float from = ltRect.rotation; return t => ltRect.rotation = Unclamped(from, to, t); });

	// ---- uGUI ----

	// The alpha of the object's own uGUI graphics.
	public static LTDescr alpha(RectTransform rectTrans, float to, float time) =>
		Add(rectTrans, time, () =>
		{
			Graphic[] graphics = rectTrans.GetComponents<Graphic>();
			float from = graphics.Length > 0 ? graphics[0].color.a : 1f;
			return t =>
			{
				float a = Unclamped(from, to, t);
				foreach (Graphic g in graphics) { Color c = g.color; c.a = a; g.color = c; }
				return a;
			};
		});

	public static LTDescr color(RectTransform rectTrans, Color to, float time) =>
		Add(rectTrans, time, () =>
		{
			Graphic[] graphics = rectTrans.GetComponents<Graphic>();
			Color from = graphics.Length > 0 ? graphics[0].color : Color.white;
			return t =>
			{
				var c = new Color(Unclamped(from.r, to.r, t), Unclamped(from.g, to.g, t), Unclamped(from.b, to.b, t), Unclamped(from.a, to.a, t));
				foreach (Graphic g in graphics) g.color = c;
				return t;
			};
		});

	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
		Add(canvasGroup, time, () => { float from = canvasGroup.alpha; return t => canvasGroup.alpha = Unclamped(from, to, t); });

	// Moves the anchored position.
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) =>
		Add(rectTrans, time, () =>
		{
			Vector2 from = rectTrans.anchoredPosition;
			return t => { rectTrans.anchoredPosition = new Vector2(Unclamped(from.x, to.x, t), Unclamped(from.y, to.y, t)); return t; };
		});

	public static LTDescr moveX(RectTransform rectTrans, float to, float time) =>
		Add(rectTrans, time, () =>
		{
			float from = rectTrans.anchoredPosition.x;
			return t => { float x = Unclamped(from, to, t); rectTrans.anchoredPosition = new Vector2(x, rectTrans.anchoredPosition.y); return x; };
		});

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) =>
		Add(rectTrans, time, () => { Vector3 from = rectTrans.localScale; return t => { rectTrans.localScale = Unclamped(from, to, t); return t; }; });

	// Turns about z to that angle in degrees.
	public static LTDescr rotate(RectTransform rectTrans, float to, float time) =>
		Add(rectTrans, time, () =>
		{
			Vector3 from = rectTrans.localEulerAngles;
			return t => { float z = Unclamped(from.z, to, t); rectTrans.localEulerAngles = new Vector3(from.x, from.y, z); return z; };
		});

	public static LTDescr size(RectTransform rectTrans, Vector2 to, float time) =>
		Add(rectTrans, time, () =>
		{
			Vector2 from = rectTrans.sizeDelta;
			return t => { rectTrans.sizeDelta = new Vector2(Unclamped(from.x, to.x, t), Unclamped(from.y, to.y, t)); return t; };
		});

	// ---- objects ----

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
		Add(gameObject, time, () => { Vector3 from = gameObject.transform.position; return t => { gameObject.transform.position = Unclamped(from, to, t); return t; }; });

	// Follows the target: its position is read again each frame.
	public static LTDescr move(GameObject gameObject, Transform to, float time) =>
		Add(gameObject, time, () =>
		{
			Vector3 from = gameObject.transform.position, last = to != null ? to.position : from;
			return t =>
			{
				if (to != null) last = to.position;
				gameObject.transform.position = Unclamped(from, last, t);
				return t;
			};
		});

	// Along a bezier path (see LTBezierPath).
	public static LTDescr move(GameObject gameObject, Vector3[] to, float time) =>
		Add(gameObject, time, () => t => { gameObject.transform.position = LTBezierPath.Point(to, t); return t; });

	public static LTDescr moveX(GameObject gameObject, float to, float time) =>
		Add(gameObject, time, () =>
		{
			float from = gameObject.transform.position.x;
			return t => { Vector3 p = gameObject.transform.position; p.x = Unclamped(from, to, t); gameObject.transform.position = p; return p.x; };
		});

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
		Add(gameObject, time, () =>
		{
			float from = gameObject.transform.localPosition.y;
			return t => { Vector3 p = gameObject.transform.localPosition; p.y = Unclamped(from, to, t); gameObject.transform.localPosition = p; return p.y; };
		});

	public static LTDescr scaleX(GameObject gameObject, float to, float time) =>
		Add(gameObject, time, () =>
		{
			float from = gameObject.transform.localScale.x;
			return t => { Vector3 s = gameObject.transform.localScale; s.x = Unclamped(from, to, t); gameObject.transform.localScale = s; return s.x; };
		});

	public static LTDescr scaleY(GameObject gameObject, float to, float time) =>
		Add(gameObject, time, () =>
		{
			float from = gameObject.transform.localScale.y;
			return t => { Vector3 s = gameObject.transform.localScale; s.y = Unclamped(from, to, t); gameObject.transform.localScale = s; return s.y; };
		});

	// Turns the local euler angles to those given (so (0,0,720) spins twice).
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) =>
		Add(gameObject, time, () =>
		{
			Vector3 from = gameObject.transform.localEulerAngles;
			return t => { gameObject.transform.localEulerAngles = Unclamped(from, to, t); return t; };
		});

	// The alpha of the object's sprite renderer and uGUI graphics, or else of its renderer's material.
	public static LTDescr alpha(GameObject gameObject, float to, float time) =>
		Add(gameObject, time, () =>
		{
			SpriteRenderer[] sprites = gameObject.GetComponents<SpriteRenderer>();
			Graphic[] graphics = gameObject.GetComponents<Graphic>();
			Renderer renderer = sprites.Length + graphics.Length == 0 ? gameObject.GetComponent<Renderer>() : null;
			float from = sprites.Length > 0 ? sprites[0].color.a : graphics.Length > 0 ? graphics[0].color.a : 1f;
			return t =>
			{
				float a = Unclamped(from, to, t);
				foreach (SpriteRenderer r in sprites) { Color c = r.color; c.a = a; r.color = c; }
				foreach (Graphic g in graphics) { Color c = g.color; c.a = a; g.color = c; }
				// This stub sets the material's _Color to white with the tweened alpha, which
				// drops the material's own RGB; LeanTween keeps the colour and changes only its
				// alpha.
				if (renderer != null) renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, a));
				return a;
			};
		});

	// ---- values (read through setOnUpdate) ----

	public static LTDescr value(float from, float to, float time) => Add((GameObject)null, time, () => t => Unclamped(from, to, t));

	public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, time, () => t => Unclamped(from, to, t));

	// ---- control ----

	public static void cancel(int uniqueId)
	{
		lock (s_Lock) s_Tweens.RemoveAll(d => d.m_Id == uniqueId && Stop(d));
	}

	// Every tween on that object (tweens of its transform, canvas group or graphics included).
	public static void cancel(GameObject gameObject)
	{
		lock (s_Lock) s_Tweens.RemoveAll(d => d.m_GameObject is not null && ReferenceEquals(d.m_GameObject, gameObject) && Stop(d));
	}

	public static bool isTweening(int uniqueId)
	{
		lock (s_Lock) return s_Tweens.Exists(d => d.m_Id == uniqueId);
	}

	static bool Stop(LTDescr d) => d.m_Done = true;

	static LTDescr Add(Component target, float time, Func<Func<float, float>> begin) => Add(target, target is null ? null : target.gameObject, time, begin);

	static LTDescr Add(GameObject target, float time, Func<Func<float, float>> begin) => Add(target, target, time, begin);

	static LTDescr Add(UnityEngine.Object target, GameObject gameObject, float time, Func<Func<float, float>> begin)
	{
		var d = new LTDescr { m_Target = target, m_GameObject = gameObject, m_Time = time, m_Begin = begin };
		lock (s_Lock)
		{
			d.m_Id = ++s_NextId;
			s_Tweens.Add(d);
		}
		return d;
	}

	static float Unclamped(float from, float to, float t) => from + (to - from) * t;
	static Vector3 Unclamped(Vector3 from, Vector3 to, float t) => new Vector3(Unclamped(from.x, to.x, t), Unclamped(from.y, to.y, t), Unclamped(from.z, to.z, t));

	// One frame for every running tween. A tween whose object is destroyed stops without callbacks;
	// one whose callback throws stops there.
	static void Update()
	{
		LTDescr[] running;
		lock (s_Lock) running = s_Tweens.ToArray();
		foreach (LTDescr d in running)
		{
			if (d.m_Done) continue;
			if (d.m_Target is not null && !d.m_Target)
			{
				Finish(d);
				continue;
			}
			try
			{
				if (d.Step(d.m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
				{
					Finish(d);
					d.m_OnComplete?.Invoke();
					d.m_OnCompleteObject?.Invoke(d.m_OnCompleteParam);
				}
			}
			catch (Exception e)
			{
				Finish(d);
				Debug.LogException(e);
			}
		}
	}

	static void Finish(LTDescr d)
	{
		lock (s_Lock)
		{
			d.m_Done = true;
			s_Tweens.Remove(d);
		}
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		const float c1 = 1.70158f, c3 = c1 + 1f;
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return t * (2f - t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return 1f - Pow3(1f - t);
			case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow3(-2f * t + 2f) / 2f;
			case LeanTweenType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
			case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
			case LeanTweenType.easeInOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
			case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case LeanTweenType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
			case LeanTweenType.easeOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
			case LeanTweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
			case LeanTweenType.easeOutBack: return 1f + c3 * Pow3(t - 1f) + c1 * (t - 1f) * (t - 1f);
			case LeanTweenType.easeOutBounce: return OutBounce(t);
			case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
			default: return t;
		}
	}

	static float Pow3(float x) => x * x * x;

	static float OutBounce(float t)
	{
		const float n1 = 7.5625f, d1 = 2.75f;
		if (t < 1f / d1) return n1 * t * t;
		if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
		if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
		t -= 2.625f / d1;
		return n1 * t * t + 0.984375f;
	}
}
