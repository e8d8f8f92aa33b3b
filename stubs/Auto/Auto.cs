// Stand-in for the Auto/Ease tween helpers: coroutines that tween local values with
// Time.deltaTime and end exactly on the target.
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public enum EaseType
{
	Linear, QuadIn, QuadOut, CubeIn, CubeOut, SineIn, SineOut, SineInOut, BackIn
}

public static class Ease
{
	public static float ExpoIn(float t) => t == 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));

	internal static float Evaluate(EaseType type, float t) => type switch
	{
		EaseType.QuadIn => t * t,
		EaseType.QuadOut => t * (2f - t),
		EaseType.CubeIn => t * t * t,
		EaseType.CubeOut => 1f - (1f - t) * (1f - t) * (1f - t),
		EaseType.SineIn => 1f - MathF.Cos(t * MathF.PI / 2f),
		EaseType.SineOut => MathF.Sin(t * MathF.PI / 2f),
		EaseType.SineInOut => (1f - MathF.Cos(t * MathF.PI)) / 2f,
		EaseType.BackIn => t * t * (2.70158f * t - 1.70158f),
		_ => t
	};
}

public static class Auto
{
	public static IEnumerator Wait(float seconds)
	{
		for (float elapsed = 0f; elapsed < seconds; elapsed += Time.deltaTime)
		{
			yield return null;
		}
	}

	public static IEnumerator WaitUntil(Func<bool> condition)
	{
		while (!condition())
		{
			yield return null;
		}
	}

	public static IEnumerator MoveTo(Transform transform, Vector3 target, float duration, EaseType ease = EaseType.Linear)
	{
		Vector3 start = transform.localPosition;
		return Tween(duration, ease, t => transform.localPosition = Vector3.LerpUnclamped(start, target, t));
	}

	public static IEnumerator MoveFrom(Transform transform, Vector3 from, float duration, EaseType ease = EaseType.Linear)
	{
		Vector3 target = transform.localPosition;
		return Tween(duration, ease, t => transform.localPosition = Vector3.LerpUnclamped(from, target, t));
	}

	public static IEnumerator MoveRectTo(RectTransform transform, Vector2 target, float duration, EaseType ease = EaseType.Linear)
	{
		Vector3 start = transform.anchoredPosition;
		return Tween(duration, ease, t => transform.anchoredPosition = Vector3.LerpUnclamped(start, target, t));
	}

	// A quadratic curve from the local position through the pull of the control point.
	public static IEnumerator CurveTo(Transform transform, Vector3 control, Vector3 target, float duration, EaseType ease = EaseType.Linear)
	{
		Vector3 start = transform.localPosition;
		return Tween(duration, ease, t => transform.localPosition = (1f - t) * (1f - t) * start + 2f * (1f - t) * t * control + t * t * target);
	}

	public static IEnumerator ScaleTo(Transform transform, Vector3 target, float duration, EaseType ease = EaseType.Linear)
	{
		Vector3 start = transform.localScale;
		return Tween(duration, ease, t => transform.localScale = Vector3.LerpUnclamped(start, target, t));
	}

	public static IEnumerator RotateTo(Transform transform, Quaternion target, float duration, EaseType ease = EaseType.Linear)
	{
		Quaternion start = transform.localRotation;
		return Tween(duration, ease, t => transform.localRotation = t == 1f ? target : Quaternion.LerpUnclamped(start, target, t));
	}

	public static IEnumerator AlphaTo(SpriteRenderer renderer, float alpha, float duration, EaseType ease = EaseType.Linear)
	{
		return Fade(renderer.color, alpha, duration, ease, color => renderer.color = color);
	}

	public static IEnumerator AlphaTo(TextMeshPro text, float alpha, float duration, EaseType ease = EaseType.Linear)
	{
		return Fade(text.faceColor, alpha, duration, ease, color => text.faceColor = color);
	}

	// Swings from a to b and back once every period seconds.
	public static Vector3 Wave(float period, Vector3 a, Vector3 b)
	{
		return Vector3.LerpUnclamped(a, b, (1f - MathF.Cos(Time.time * 2f * MathF.PI / period)) / 2f);
	}

	private static IEnumerator Fade(Color color, float alpha, float duration, EaseType ease, Action<Color> set)
	{
		float start = color.a;
		return Tween(duration, ease, t =>
		{
			color.a = start * (1f - t) + alpha * t;
			set(color);
		});
	}

	private static IEnumerator Tween(float duration, EaseType ease, Action<float> step)
	{
		for (float elapsed = Time.deltaTime; elapsed < duration; elapsed += Time.deltaTime)
		{
			step(Ease.Evaluate(ease, elapsed / duration));
			yield return null;
		}
		step(1f);
	}
}
