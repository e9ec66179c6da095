// Stand-in for LeanTween (global namespace): LTDescr, one tween. Its setters tune it (easing, delay,
// loops, callbacks) and return it for chaining; LeanTween steps it each frame.
using System;
using UnityEngine;

public class LTDescr
{
	enum Loop { None, Repeat, PingPong }

	internal int m_Id;
	internal UnityEngine.Object m_Target;
	internal GameObject m_GameObject;
	internal float m_Time, m_Delay, m_Passed;
	internal bool m_IgnoreTimeScale, m_Done;
	internal Func<Func<float, float>> m_Begin;
	internal Action m_OnComplete;
	internal Action<object> m_OnCompleteObject;
	internal object m_OnCompleteParam;
	Action<float> m_OnUpdate;
	Func<float, float> m_Apply;
	LeanTweenType m_Ease = LeanTweenType.linear;
	Loop m_Loop;
	int m_Loops;
	bool m_Backward;

	public int uniqueId => m_Id;

	public LTDescr setEase(LeanTweenType easeType) { m_Ease = easeType; return this; }
	// The engine's AnimationCurve stand-in holds no keys, so a curve eases linearly.
	public LTDescr setEase(AnimationCurve easeCurve) { m_Ease = LeanTweenType.linear; return this; }
	public LTDescr setEaseInOutBounce() => setEase(LeanTweenType.easeInOutBounce);
	public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
	public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
	public LTDescr setEaseOutCubic() => setEase(LeanTweenType.easeOutCubic);
	public LTDescr setEaseOutSine() => setEase(LeanTweenType.easeOutSine);

	public LTDescr setDelay(float delay) { m_Delay = delay; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { m_IgnoreTimeScale = useUnScaledTime; return this; }

	// Forth and back; loops < 1: for ever, else that many round trips.
	public LTDescr setLoopPingPong(int loops = -1) { m_Loop = Loop.PingPong; m_Loops = loops < 1 ? -1 : loops; return this; }
	// Plays again from the start; loops < 1: for ever, else that many plays.
	public LTDescr setRepeat(int repeat) { m_Loop = Loop.Repeat; m_Loops = repeat < 1 ? -1 : repeat; return this; }

	public LTDescr setOnUpdate(Action<float> onUpdate) { m_OnUpdate = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { m_OnCompleteObject = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam) { m_OnCompleteObject = onComplete; m_OnCompleteParam = onCompleteParam; return this; }
	public LTDescr setOnCompleteParam(object onCompleteParam) { m_OnCompleteParam = onCompleteParam; return this; }

	// Moves the tween by dt seconds; true when it has ended. The start values are taken when the
	// delay is over.
	internal bool Step(float dt)
	{
		if (m_Delay > 0f)
		{
			m_Delay -= dt;
			if (m_Delay > 0f) return false;
			dt = -m_Delay;
			m_Delay = 0f;
		}
		if (m_Apply == null) m_Apply = m_Begin();
		m_Passed += dt;
		float ratio = m_Time <= 0f ? 1f : Mathf.Clamp01(m_Passed / m_Time);
		float value = m_Apply(LeanTween.Ease(m_Ease, m_Backward ? 1f - ratio : ratio));
		m_OnUpdate?.Invoke(value);
		if (ratio < 1f) return false;

		if (m_Loop == Loop.None) return true;
		if (m_Loop == Loop.Repeat || m_Backward)
		{
			if (m_Loops > 0 && --m_Loops == 0) return true;
		}
		if (m_Loop == Loop.PingPong) m_Backward = !m_Backward;
		m_Passed = m_Time > 0f ? m_Passed - m_Time : 0f;
		return false;
	}
}
