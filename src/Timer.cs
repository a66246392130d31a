/*
 * One-second countdown singleton. StartCountDown stops any running countdown and starts CountDown,
 * which broadcasts REST_TIME, waits a second and subtracts one. When nothing is left it broadcasts
 * TIME_IS_UP. PauseCoundown stores rest in saved and stops the routine. UnPauseCoundown resumes
 * from saved unless saved is near zero.
 */
using UnityEngine;
using System;
using System.Collections;

public class Timer : SingletonDestroyable<Timer> {

	public float saved;

	public float rest;

	Coroutine countDownRoutine;

	protected override void Initialize () {
	}

	public void ResetCountDown(float time) {
		// Stops the countdown and zeroes rest without broadcasting TIME_IS_UP.
		if (countDownRoutine != null) StopCoroutine (countDownRoutine);
		rest = 0.0f;
	}

	public void StartCountDown(float time) {  
		if (countDownRoutine != null) StopCoroutine (countDownRoutine);
		rest = time;
		countDownRoutine = StartCoroutine (CountDown ());
	}

	public void PauseCoundown () {
		saved = rest;
		if (countDownRoutine != null) StopCoroutine (countDownRoutine);
	}

	public void UnPauseCoundown () {
		if (saved < Mathf.Epsilon) {
			
			return;
		}

		rest = saved;
		countDownRoutine = StartCoroutine (CountDown ());
	}

	IEnumerator CountDown () {
		float interval = 1.0f;

		WaitForSeconds wfs = new WaitForSeconds(interval);

		// Starting at 3 broadcasts 3, 2 and 1, then TIME_IS_UP after three seconds. Starting at
		// 2.5 broadcasts 2.5, 1.5 and 0.5 and ends at -0.5, which is then set to 0.
		while (rest > Mathf.Epsilon) {
			Messenger<float>.Broadcast("REST_TIME", rest);

			yield return wfs;
			rest -= interval;
		}
		rest = 0.0f;
		Messenger.Broadcast ("TIME_IS_UP");
	}

	public static TimeSpan ConvertToSpan(float seconds) {
		return TimeSpan.FromSeconds (seconds);
	}
}
