/*
 * Runs an action after a delay, once or repeatedly, as a coroutine of a behaviour, in scaled or in
 * real time. A behaviour has at most one repeating action, which CancelInvokeActionRepeating stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TemplateExtensions
{
	public static class MonoBehaviourUtils
	{
		private static readonly Dictionary<MonoBehaviour, Coroutine> repeating = new Dictionary<MonoBehaviour, Coroutine>();

		public static void InvokeAction(MonoBehaviour behaviour, float delay, Action action, bool ignoreTimeScale)
		{
			behaviour.StartCoroutine(Run(delay, -1f, action, ignoreTimeScale));
		}

		public static void InvokeActionRepeating(this MonoBehaviour behaviour, float delay, float rate, Action action, bool ignoreTimeScale)
		{
			behaviour.CancelInvokeActionRepeating();
			repeating[behaviour] = behaviour.StartCoroutine(Run(delay, rate, action, ignoreTimeScale));
		}

		public static void CancelInvokeActionRepeating(this MonoBehaviour behaviour)
		{
			Coroutine coroutine;
			if (repeating.TryGetValue(behaviour, out coroutine))
			{
				repeating.Remove(behaviour);
				behaviour.StopCoroutine(coroutine);
			}
		}

		// A negative rate runs the action once.
		private static IEnumerator Run(float delay, float rate, Action action, bool ignoreTimeScale)
		{
			if (delay > 0)
				yield return Wait(delay, ignoreTimeScale);
			while (true)
			{
				action();
				if (rate < 0)
					yield break;
				yield return Wait(rate, ignoreTimeScale);
			}
		}

		private static object Wait(float seconds, bool ignoreTimeScale)
		{
			return ignoreTimeScale ? (object)new WaitForSecondsRealtime(seconds) : new WaitForSeconds(seconds);
		}
	}
}
