/*
 * Drives jelly spawning and the sinking of the jelly boxes for GameManager's modes. MakeJelly
 * picks spawn positions from the game mode and score, and calls JellyBoxActive for each one.
 * JellyBoxActive resets the move boxes, places one of two jelly boxes at that position and briefly
 * enables it. In mode 0, jellyMaking plus MakingCheck block another spawn for 0.8 s, and a blocked
 * call retries after 1 s. barCountUp triggers the DownCount descent, and ReviveCoroutine lifts the
 * boxes back. Coroutines are started and stopped by name, so call order decides which ones are
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellyMaker : MonoBehaviour
{
    public Transform[] makePos;
    public GameManager _gameManager;
    public GameObject[] jellyBox;    
    public GameObject[] jellyMoveBox;
    public int barCount;
    public StageJellyMaker _stageJellyMaker;
    bool jellyMaking;

    int dir;

    public Animator[] jellyMoveBoxAnimator;
    public Animator[] jellyBibeBox;
    public Transform[] jellyMoveBoxTransform;

    WaitForSeconds jellyMoveBoxAnimatorFalseDelay = new WaitForSeconds(2f);
    WaitForSeconds makingCheckDelay = new WaitForSeconds(0.8f);
    WaitForSeconds jellyMakeDelay = new WaitForSeconds(1f);
    WaitForSeconds downDelay = new WaitForSeconds(2f);
    WaitForSeconds downDelay2 = new WaitForSeconds(2f);
    WaitForSeconds downSpeed = new WaitForSeconds(0.01f);
    Vector3 downValue = new Vector3(0, -0.0265f, 0);
    Vector3 upValue = new Vector3(0, 0.053f, 0);

    /// <summary>
    /// The 11th call since the last reset brings barCount to 11, resets it and, in mode 0 only,
    /// starts the descent.
    /// </summary>
    public void barCountUp()
    {
        barCount++;
        if (barCount > 10)
        {
            barCount = 0;
            if(_gameManager.gameMode == 0)
            {  
                StartCoroutine("DownCount");
            }
        }
    }


    public void MakeJelly()
    {
        // Each spawn resets the bar counter, postponing the next descent.
        barCount = 0;
        // While the game is over, positions 0 to 2 are filled on every call, whatever the mode.
        if (_gameManager.gameOver)
        {            
            JellyBoxActive(0);
            JellyBoxActive(1);
            JellyBoxActive(2);
        }
        else
        {
            if (_gameManager.gameMode == 0)
            {
                // In mode 0, a call within 0.8 s of the last spawn is retried after 1 s instead of
                // being dropped.
                if (!jellyMaking)
                {
                    _gameManager.JellyMakeSoundPlay();
                    jellyMaking = true;
                    StartCoroutine("MakingCheck");

                    // Bands are checked from the highest score down, so a score of 1600 fills
                    // positions 0, 1 and 2. A score of exactly 123 sits below 250 and gets three
                    // positions instead of the single one from the final else.
                    if (_gameManager.score > 2000)
                    {
                        JellyBoxActive(0);
                        JellyBoxActive(1);
                        JellyBoxActive(3);
                    }
                    else if (_gameManager.score > 1500)
                    {
                        JellyBoxActive(0);
                        JellyBoxActive(1);
                        JellyBoxActive(2);
                    }
                    else if (_gameManager.score > 1250)
                    {
                        JellyBoxActive(1);
                        JellyBoxActive(3);
                    }
                    else if (_gameManager.score > 1000)
                    {
                        JellyBoxActive(1);
                        JellyBoxActive(2);
                    }
                    else if (_gameManager.score > 750)
                    {
                        JellyBoxActive(0);
                        JellyBoxActive(2);
                    }
                    else if (_gameManager.score > 500)
                    {
                        JellyBoxActive(0);
                        JellyBoxActive(1);
                    }
                    else if (_gameManager.score > 250)
                    {
                        JellyBoxActive(1);
                    }
                    else if (_gameManager.score - 123 == 0)
                    {
                        JellyBoxActive(0);
                        JellyBoxActive(1);
                        JellyBoxActive(2);
                    }
                    else
                    {
                        JellyBoxActive(0);
                    }
                }
                else
                {
                    StartCoroutine("DelayMakeJelly");
                }
            }
            else if (_gameManager.gameMode == 1)
            {
                // Mode 1 is not blocked by jellyMaking, so it spawns on every call; a score below
                // 123 defers the spawn through DelayMakeJelly.
                _gameManager.JellyMakeSoundPlay();
                jellyMaking = true;
                StartCoroutine("MakingCheck");
                if (_gameManager.score - 123 >= 0)
                {
                    JellyBoxActive(0);
                    JellyBoxActive(1);
                    JellyBoxActive(2);
                }
                else
                {
                    StartCoroutine("DelayMakeJelly");
                }
            }
            else if (_gameManager.gameMode > 2)
            {
                // Modes above 2 also call SpeedUp on every spawn; mode 2 matches no branch and
                // spawns nothing here.
                _gameManager.JellyMakeSoundPlay();
                _gameManager.SpeedUp();
                jellyMaking = true;
                StartCoroutine("MakingCheck");
                if (_gameManager.score - 123 >= 0)
                {
                    JellyBoxActive(2);
                    JellyBoxActive(3);
                }
                else
                {
                    StartCoroutine("DelayMakeJelly");
                }
            }
        }
    }

    void JellyBoxActive(int num)
    {
        // Pending animator-disable, descent and revive coroutines are cancelled, so they cannot
        // act on the boxes reset below.
        StopCoroutine("JellyMoveBoxAnimatorFalse");
        StopCoroutine("DownCount");
        StopCoroutine("ReviveCoroutine");
        for (int i = 0; i < 2; i++)
        {
            jellyBibeBox[i].SetBool("Vive", false);
        }
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBoxAnimator[i].enabled = true;
        }
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBox[i].SetActive(false);
            // Move boxes are switched off and sent to the origin here, then switched on again
            // after the spawn.
            jellyMoveBox[i].transform.position = Vector3.zero;
        }

        dir = Random.Range(0, 2);
        jellyBox[dir].transform.position = makePos[num].position;
        // Enabling then disabling at once runs the box's OnEnable a single time at makePos[num],
        // and leaves the box inactive so the next call can enable it again.
        jellyBox[dir].SetActive(true);
        jellyBox[dir].SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBox[i].SetActive(true);
        }
        StartCoroutine("JellyMoveBoxAnimatorFalse");
    }

    /// <summary>
    /// The move-box animators run for 2 s after a spawn or boss drop, then are switched off.
    /// </summary>
    IEnumerator JellyMoveBoxAnimatorFalse()
    {
        yield return jellyMoveBoxAnimatorFalseDelay;
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBoxAnimator[i].enabled = false;
        }
    }
    IEnumerator MakingCheck()
    {
        yield return makingCheckDelay;
        jellyMaking = false;
    }
    IEnumerator DelayMakeJelly()
    {
        // The gate is cleared before retrying, so the retry is not blocked again.
        yield return jellyMakeDelay;
        jellyMaking = false;
        MakeJelly();
    }
    /// <summary>
    /// The boxes shake for 2 s, then move down in 20 steps of 0.01 s. In mode 0 each step adds
    /// -0.0265 for a total drop of 0.53 units; mode 1 doubles that to 1.06.
    /// </summary>
    IEnumerator DownCount()
    {
        if (!_gameManager.gameOver)
        {
            for (int i = 0; i < 2; i++)
            {
                jellyBibeBox[i].SetBool("Vive", true);
            }
            yield return downDelay2;
            for (int i = 0; i < 2; i++)
            {
                jellyBibeBox[i].SetBool("Vive", false);
            }
            _gameManager.JellyDownSoundPlay();
            if (_gameManager.gameMode == 0)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        jellyMoveBoxTransform[j].position += downValue;
                    }
                    yield return downSpeed;
                }
            }
            else if (_gameManager.gameMode == 1)
            {
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        jellyMoveBoxTransform[j].position += (downValue * 2);
                    }
                    yield return downSpeed;
                }
            }
        }
    }

    public void BossDown()
    {
        // Puts the third move box back at local x 5.5 and runs the move-box animators for another
        // 2 s.
        jellyMoveBoxTransform[2].localPosition = (Vector2.right * 5.5f);
        StopCoroutine("JellyMoveBoxAnimatorFalse");
        for (int i = 0; i < 2; i++)
        {
            jellyBibeBox[i].SetBool("Vive", false);
        }
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBoxAnimator[i].enabled = true;
        }
        StartCoroutine("JellyMoveBoxAnimatorFalse");
    }
    public void Revive()
    {
        StartCoroutine("ReviveCoroutine");
    }
    IEnumerator ReviveCoroutine()
    {
        // Raises all three boxes by 0.053 every 0.01 s until the first box's local y goes above 0,
        // then snaps the first two to zero and the third to local x 5.5.
        while (jellyMoveBoxTransform[0].localPosition.y <= 0f)
        {
            for (int j = 0; j < 3; j++)
            {
                jellyMoveBoxTransform[j].localPosition += upValue;
            }
            yield return downSpeed;
        }
        for (int i = 0; i < 2; i++)
        {
            jellyMoveBoxTransform[i].localPosition = Vector2.zero;
        }
        jellyMoveBoxTransform[2].localPosition = (Vector2.right * 5.5f);
    }
    public void StopAll()
    {
        // This also stops MakingCheck, so jellyMaking keeps its current value.
        StopAllCoroutines();
    }
}
