/*
 * Every 0.2 seconds while enabled, shows the sparkle object only while this transform's y is
 * between -4.4 and 2.5, and hides it outside that band.
 */
using UnityEngine;
using System.Collections;

public class SparkleManager : MonoBehaviour
{
	public GameObject spakle;
	WaitForSeconds delay = new WaitForSeconds (.2f);
	
	void OnEnable ()
	{
		StopCoroutine ("PosCheck");
		StartCoroutine ("PosCheck");
	}
	
	IEnumerator PosCheck ()
	{
		while (true) {
			if (transform.position.y > 2.5f || transform.position.y < -4.4f) {
				spakle.gameObject.SetActive (false);
			} else {
				spakle.gameObject.SetActive (true);
			}
			
			yield return delay;
		}
	}

}
