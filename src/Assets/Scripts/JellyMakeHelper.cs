/*
 * Fills a spawn area with jellies when enabled. It rolls a number, picks a layout from it, and for
 * each anchor in that layout activates the first free jelly from the matching StageJellyMaker
 * pool, placed at that anchor. Objects right of x = 0 draw from pool slots 40 to 79 and others
 * from slots 0 to 39, so the two sides never take the same jelly.
 */
using UnityEngine;

public class JellyMakeHelper : MonoBehaviour {
    JellyControl _jellyControl;
    public Transform[] first;
    public Transform[] second;
    public Transform[] third;
    public Transform[] fourth;
    int randomNum;
    public GameManager _gameManager;
    public StageJellyMaker _stageJellyMaker;
    public Transform leftBox;
    public Transform rightBox;

    private void OnEnable() {
        // A score of exactly 123 fixes the roll at 15, giving the first layout; otherwise Range(4,
        // 16) returns 4 to 15.
        if (_gameManager.score - 123 == 0)
        {
            randomNum = 15;
        }
        else
        {
            randomNum = Random.Range(4, 16);
        }
        // Mode 1 always uses the first layout, overriding the roll.
        if (_gameManager.gameMode == 1)
        {
            randomNum = 15;
        }
        // Side is chosen by world x: positive x uses the upper half of each pool.
        if (transform.position.x > 0)
        {
            // Rolls 10 to 15, half of the 4 to 15 range, use the first layout with pool 0; rolls 4
            // to 9 use the third layout with pool 2.
            if (randomNum > 9)
            {
                // One jelly per anchor; if the 40-slot half has no inactive jelly, that anchor
                // stays empty.
                for(int j = 0; j < first.Length; j++)
                {
                    for (int i = 40; i < 80; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[0][i].gameObject.activeSelf)
                        {
                            // Clearing madeByExplode makes JellyControl.OnEnable roll a fresh
                            // color instead of keeping an inherited one.
                            _stageJellyMaker.stageJelly[0][i].madeByExplode = false;
                            // Position is set before activation, so OnEnable and physics see the
                            // jelly already at its anchor.
                            _stageJellyMaker.stageJelly[0][i].transform.position = first[j].position;
                            _stageJellyMaker.stageJelly[0][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else if (randomNum > 3)
            {
                for (int j = 0; j < third.Length; j++)
                {
                    for (int i = 40; i < 80; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[2][i].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[2][i].madeByExplode = false;
                            _stageJellyMaker.stageJelly[2][i].transform.position = third[j].position;
                            _stageJellyMaker.stageJelly[2][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < fourth.Length; j++)
                {
                    for (int i = 40; i < 80; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[3][i].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[3][i].madeByExplode = false;
                            _stageJellyMaker.stageJelly[3][i].transform.position = fourth[j].position;
                            _stageJellyMaker.stageJelly[3][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // The left side repeats the branch above with pool slots 0 to 39.
            if (randomNum > 9)
            {
                for (int j = 0; j < first.Length; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[0][i].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[0][i].madeByExplode = false;
                            _stageJellyMaker.stageJelly[0][i].transform.position = first[j].position;
                            _stageJellyMaker.stageJelly[0][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else if (randomNum > 3)
            {
                for (int j = 0; j < third.Length; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[2][i].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[2][i].madeByExplode = false;
                            _stageJellyMaker.stageJelly[2][i].transform.position = third[j].position;
                            _stageJellyMaker.stageJelly[2][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < fourth.Length; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (!_stageJellyMaker.stageJelly[3][i].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[3][i].madeByExplode = false;
                            _stageJellyMaker.stageJelly[3][i].transform.position = fourth[j].position;
                            _stageJellyMaker.stageJelly[3][i].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }
    }
}
