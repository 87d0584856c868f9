/*
 * Shakes the camera around its Awake position, jumping to random x and y offsets of up to
 * shakeAmount every 0.02 s. DieShake makes ten jumps and then returns to that position. ShakeLoop
 * keeps shaking until it is turned off.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
    public float shakeAmount = 0.1f;
    Vector3 originPos;
    WaitForSeconds shakeDelay = new WaitForSeconds(0.02f);

    private void Awake()
    {
        originPos = transform.position;
    }

    public void DieShake()
    {
        // Stopping first restarts a shake already running instead of running two at once; the name
        // form matters, as StopCoroutine by name stops only coroutines started by name.
        StopCoroutine("DieShakeCoroutine");
        StartCoroutine("DieShakeCoroutine");
    }

    IEnumerator DieShakeCoroutine()
    {
        for (int i = 0; i < 10; i++)
        {
            Shake();
            yield return shakeDelay;
        }
        transform.position = originPos;
    }

    public void ShakeLoop(bool on)
    {
        StopCoroutine("ShakeLoopCoroutine");
        if (on)
        {
            StartCoroutine("ShakeLoopCoroutine");
        }
        else
        {
            transform.position = originPos;
        }
    }

    IEnumerator ShakeLoopCoroutine()
    {
        while (true)
        {
            Shake();
            yield return shakeDelay;
        }
    }

    void Shake()
    {
        transform.position = originPos + Vector3.right * Random.Range(-shakeAmount, shakeAmount) + Vector3.up * Random.Range(-shakeAmount, shakeAmount);
    }
}
