/*
 * Runs a timed laser: the object follows the player for one second, then fires and stays put,
 * turns on the hit collider for 0.3 seconds, and disables itself three seconds after firing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserControl : MonoBehaviour
{
    public Transform player;
    public GameObject laser;
    public BoxCollider2D destroyer;
    public GameManager _gameManager;

    private bool onPlayer = true;
    WaitForSeconds delay = new WaitForSeconds(1.0f);
    WaitForSeconds colliderDelay = new WaitForSeconds(0.3f);

    void FixedUpdate()
    {
        // While attached, each physics step keeps the object 0.45 units above the player; once
        // onPlayer is false it stays where it fired.
        if (onPlayer)
        {
            transform.position = player.position + (Vector3.up * 0.45f);
        }
    }

    private void OnEnable()
    {
        // Each enable resets the cycle, so every activation repeats the full one-second wait
        // before firing.
        onPlayer = true;
        laser.SetActive(false);
        StartCoroutine("Laser");
    }

    IEnumerator Laser()
    {
        yield return delay;
        onPlayer = false;
        laser.SetActive(true);
        _gameManager.LaserSoundPlay();
        StartCoroutine("ColliderFalse");
        yield return delay;
        yield return delay;
        yield return delay;
        // Disabling the GameObject also stops its coroutines, so the next OnEnable starts a fresh
        // sequence.
        this.gameObject.SetActive(false);
    }

    IEnumerator ColliderFalse()
    {
        destroyer.enabled = true;
        yield return colliderDelay;
        destroyer.enabled = false;
    }
}
