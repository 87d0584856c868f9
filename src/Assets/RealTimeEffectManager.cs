/*
 * Deactivates this object after _leftTime real-time seconds, unaffected by time scale, restarting
 * the wait on every enable.
 */
using UnityEngine;
using System.Collections;

public class RealTimeEffectManager : MonoBehaviour
{
	
	public float _leftTime;
	WaitForSecondsRealtime delay;

	void Awake ()
	{
		delay = new WaitForSecondsRealtime (_leftTime);
	}

	void OnEnable ()
	{
		StopCoroutine ("Disable");
		StartCoroutine ("Disable");
	}

	IEnumerator Disable ()
	{
		yield return delay;
		
		gameObject.SetActive (false);
	}
}
