using System;
using System.Collections;
using UnityEngine;

public static class DelayInvoke
{
	// Waits the seconds, then runs the action; pass it to StartCoroutine.
	public static IEnumerator start(Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
