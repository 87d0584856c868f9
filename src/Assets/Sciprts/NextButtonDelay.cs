/*
 * After the object is enabled and a set delay passes, turns the button on, slides its panel in and
 * plays an item sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NextButtonDelay : MonoBehaviour
{
    public float delay;
    public Button button;
    public GAui gaui;
    public GameManager _gameManager;
   
    void OnEnable()
    {
        StartCoroutine("DelayCoroutine");
    }
        
    IEnumerator DelayCoroutine()
    {
        // Real time is used so the wait still passes when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(delay);
        button.enabled = true;
        gaui.MoveIn();
        _gameManager.ItemSoundPlay(0);
    }
}
