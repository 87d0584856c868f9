/*
 * A reusable jelly block. OnEnable picks its color index from the game mode, or keeps the one set
 * by the jelly that spawned it, then sets its color and physics layer. A code 0 jelly may get an
 * outline that absorbs one hit, or a second color revealed by the first hit; a code 2 jelly may
 * carry an item or a star. Bullets, lasers, the destroyer and the 21st ball hit call Explode.
 * Exploding plays an effect, raises the score and switches the jelly off. Codes below 2 then spawn
 * next-code jellies at makePos from StageJellyMaker's pools; other codes drop their item and star
 * and request an all-clear check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using HyperCasualGameStudios;

public class JellyControl : MonoBehaviour {
    /// <summary>
    /// The spawning jelly sets this so OnEnable keeps the inherited jellyNum; ColorSet clears it
    /// again.
    /// </summary>
    public bool madeByExplode;
    public int jellyNum;
    public int jellyCode;
    public SpriteRenderer _spriteRenderer;
    public Transform[] makePos;
    GameManager _gameManager;
    JellyControl _jellyControl;
    public Animator _animator;
    public Color[] jellyColor;
    public Color[] starColor;
    public bool right;
    /// <summary>
    /// Counts ball hits since the last enable; the 21st hit explodes the jelly.
    /// </summary>
    int jellyCrush;
    UIManager _uiManager;
    public SpriteRenderer star;
    public GameObject jellyOutLine;
    public SpriteRenderer jellyOutLine2;
    public StageJellyMaker _stageJellyMaker;
    bool starOn;
    int starRandomInt;
    int itemNum;
    public SpriteRenderer item;
    public Sprite[] itemSprite;
    /// <summary>
    /// Kept between enables and rerolled from 0 to 3 only while it equals jellyNum, so it always
    /// differs from the starting color.
    /// </summary>
    public int changeNum;
    int itemCount;
    int itemRandomNum;
    WaitForSeconds explodeDelay = new WaitForSeconds(0.1f);

    private void Awake()
    {
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        _uiManager = GameObject.FindWithTag("UIManager").GetComponent<UIManager>();
        _stageJellyMaker = GameObject.FindWithTag("StageJellyMaker").GetComponent<StageJellyMaker>();
    }
    private void OnEnable() {
        jellyCrush = 0;
        _animator.SetTrigger("Jelly");
        if (!madeByExplode)
        {
            // Mode 2 leaves jellyNum untouched, and while the game is over only colors 0 and 1 are
            // used.
            if (_gameManager.gameOver)
            {
                jellyNum = Random.Range(0, 2);
            }
            else if (_gameManager.gameMode == 0)
            {
                // level is an exclusive bound, so level 3 gives colors 0 to 2.
                jellyNum = Random.Range(0, _gameManager.level);             
            }
            else if (_gameManager.gameMode == 1)
            {
                jellyNum = _gameManager.ball100ModeCount;
            }
            else if (_gameManager.gameMode == 3)
            {
                // The +1 makes battleModeLevelInt inclusive: level 2 yields 0, 1 or 2.
                jellyNum = Random.Range(0, _gameManager.battleModeLevelInt + 1);
            }
            else if (_gameManager.gameMode != 2)
            {
                jellyNum = Random.Range(0, 2);
            }
        }        
        // Must run before the outline setup, because the second-color branch overwrites the body
        // color set here.
        ColorSet();
        
        if (jellyCode == 0)
        {            
            // Both outlines are cleared first, since a reused jelly may still show one from its
            // previous use.
            jellyOutLine.SetActive(false);
            jellyOutLine2.gameObject.SetActive(false);
            if (_gameManager.gameMode == 0)
            { 
                // Above stage 20, a jelly gets either the outline or a hidden second color, with
                // even odds. Stages 11 to 20 give the outline to half the jellies, and lower
                // stages give neither.
                if (_gameManager.stageLevel > 20)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        jellyOutLine.SetActive(true);
                    }
                    else
                    {
                        while (changeNum == jellyNum)
                        {
                            changeNum = Random.Range(0, 4);
                        }
                        // The outline shows the current color while the body shows changeNum, the
                        // color the jelly takes after its first hit.
                        jellyOutLine2.color = jellyColor[jellyNum];
                        _spriteRenderer.color = jellyColor[changeNum];
                        jellyOutLine2.gameObject.SetActive(true);
                    }
                }
                else if (_gameManager.stageLevel > 10)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        jellyOutLine.SetActive(true);
                    }
                }
            }
        }
        else if (jellyCode == 2)
        {
            if (_gameManager.gameMode == 0 || _gameManager.gameMode == 2)
            {
                // itemRandomNum 0 means an item, so the item chance falls from 1 in 13 to 1 in 16
                // as the score rises.
                ItemRandomNumSet();
                if (itemRandomNum == 0)
                {
                    starOn = false;
                    star.gameObject.SetActive(false);
                    if(_gameManager.gameMode == 0)
                    {
                        itemNum = Random.Range(0, 6);
                    }
                    else
                    {
                        // Mode 2 rerolls until the item is neither 1 nor 4, leaving 0, 2, 3 or 5.
                        itemNum = Random.Range(0, 6);
                        while(itemNum == 1 || itemNum == 4)
                        {
                            itemNum = Random.Range(0, 6);
                        }
                    }
                    item.sprite = itemSprite[itemNum];
                    item.color = starColor[jellyNum];
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                    // Without an item, a star appears 1 time in 10, or 1 in 5 during fever.
                    if (_gameManager._playerControl.fever)
                    {
                        starRandomInt = Random.Range(0, 5);
                    }
                    else
                    {
                        starRandomInt = Random.Range(0, 10);
                    }
                    star.color = starColor[jellyNum];
                    if (starRandomInt == 0)
                    {
                        starOn = true;
                        star.gameObject.SetActive(true);
                    }
                    else
                    {
                        starOn = false;
                        star.gameObject.SetActive(false);
                    }
                }                
            }
            else
            {
                // In other modes, itemRandomNum is set to 1 so ExplodeCoroutine drops no item.
                starOn = false;
                star.gameObject.SetActive(false);
                itemRandomNum = 1;
                item.gameObject.SetActive(false);
            }            
        }
    }
    public void ColorSet()
    {
        _spriteRenderer.color = jellyColor[jellyNum];
        // Each color has its own physics layer from 9 upward, so color 2 uses layer 11.
        gameObject.layer = jellyNum + 9;
        madeByExplode = false;
    }
    public void Explode() {
        if(jellyCode == 0)
        {
            // An outlined jelly survives one hit: the outline is removed with a boss-hit sound and
            // effect, and a later hit explodes it.
            if (jellyOutLine.activeSelf)
            {
                jellyOutLine.SetActive(false);
                _gameManager.BossDamageSoundPlay();
                for (int i = 0; i < GameManager.bossEffectPool.Count; i++)
                {
                    if (!GameManager.bossEffectPool[i].activeSelf)
                    {
                        GameManager.bossEffectPool[i].transform.position = transform.position;
                        GameManager.bossEffectPool[i].SetActive(true);
                        break;
                    }
                }
            }
            else if(jellyOutLine2.gameObject.activeSelf)
            {
                _gameManager.PopSoundPlay();
                for (int i = 0; i < GameManager.jellyEffectPool[jellyNum].Count; i++)
                {
                    if (!GameManager.jellyEffectPool[jellyNum][i].activeSelf)
                    {
                        GameManager.jellyEffectPool[jellyNum][i].transform.position = transform.position;
                        GameManager.jellyEffectPool[jellyNum][i].SetActive(true);
                        break;
                    }
                }
                jellyOutLine2.gameObject.SetActive(false);
                jellyNum = changeNum;
                ColorSet();
            }
            else
            {
                StartCoroutine("ExplodeCoroutine");
            }
        }
        else
        {
            StartCoroutine("ExplodeCoroutine");
        }
    }
    IEnumerator ExplodeCoroutine()
    {
        _gameManager.PopSoundPlay();
        // The pop sound plays at once; the effect, score and removal follow after explodeDelay
        // (0.1 s).
        yield return explodeDelay;
        
        for (int i = 0; i < GameManager.jellyEffectPool[jellyNum].Count; i++)
        {
            if (!GameManager.jellyEffectPool[jellyNum][i].activeSelf)
            {
                GameManager.jellyEffectPool[jellyNum][i].transform.position = transform.position;
                GameManager.jellyEffectPool[jellyNum][i].SetActive(true);
                break;
            }
        }
        // Deactivating stops this object's coroutines only at their next yield, and none follows,
        // so the spawning below still runs.
        _gameManager.ScoreUp();
        gameObject.SetActive(false);
        if(jellyCode < 2)
        {
            // Each makePos point gets one next-code jelly in this jelly's color. Right-side
            // jellies search pool slots 40 to 79 and left-side ones slots 0 to 39. If that half
            // has no free jelly, the point stays empty.
            for(int i = 0; i < makePos.Length; i++)
            {
                if (right)
                {
                    for (int j = 40; j < 80; j++)
                    {
                        if (!_stageJellyMaker.stageJelly[jellyCode + 1][j].gameObject.activeSelf)
                        {
                            // These must be set before SetActive(true), since OnEnable reads them
                            // to keep the inherited color.
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].madeByExplode = true;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].jellyNum = jellyNum;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].transform.position = makePos[i].position;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < 40; j++)
                    {
                        if (!_stageJellyMaker.stageJelly[jellyCode + 1][j].gameObject.activeSelf)
                        {
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].madeByExplode = true;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].jellyNum = jellyNum;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].transform.position = makePos[i].position;
                            _stageJellyMaker.stageJelly[jellyCode + 1][j].gameObject.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // itemNum is assigned before enabling so ItemControl.OnEnable shows the matching
            // sprite.
            if (itemRandomNum == 0)
            {                
                for (int i = 0; i < GameManager.itemPool.Count; i++)
                {
                    if (!GameManager.itemPool[i].gameObject.activeSelf)
                    {
                        GameManager.itemPool[i].transform.position = transform.position;
                        GameManager.itemPool[i].itemNum = itemNum;
                        GameManager.itemPool[i].gameObject.SetActive(true);
                        break;
                    }
                }
            }

            if (starOn)
            {
                // Stars are not released once the game is over.
                if (!_gameManager.gameOver)
                {
                    _gameManager.StarStartSoundPlay();
                    for (int i = 0; i < GameManager.starPool.Count; i++)
                    {
                        if (!GameManager.starPool[i].activeSelf)
                        {
                            GameManager.starPool[i].transform.position = transform.position;
                            GameManager.starPool[i].SetActive(true);
                            break;
                        }
                    }
                }
            }
            _gameManager.AllClearCheck();
        }        
    }
    void ItemRandomNumSet()
    {
        // Thresholds compare score + 123: a score of 2000 gives 2123, which lands in the Range(0,
        // 15) band, a 1 in 15 item chance.
        if (_gameManager.score + 123 > 3000)
        {
            itemRandomNum = Random.Range(0, 16);
        }
        else if (_gameManager.score + 123 > 2000)
        {
            itemRandomNum = Random.Range(0, 15);
        }
        else if (_gameManager.score + 123 > 1000)
        {
            itemRandomNum = Random.Range(0, 14);
        }
        else
        {
            itemRandomNum = Random.Range(0, 13);
        }
    }
    public void JellyBoxDown()
    {
        _animator.SetTrigger("JellyBoxDown");
    }
    public void RightCrush()
    {
        _animator.SetTrigger("RightCrush");
    }
    public void UpCrush()
    {
        _animator.SetTrigger("UpCrush");
    }
    public void LeftCrush()
    {
        _animator.SetTrigger("LeftCrush");
    }
    public void DownCrush()
    {
        _animator.SetTrigger("DownCrush");
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "JellyDestroyer")
        {
            Explode();
        }

        // A bullet is switched off on contact, while a laser stays active and can keep hitting.
        if (coll.tag == "Bullet")
        {
            Explode();
            coll.gameObject.SetActive(false);
        }
        else if(coll.tag == "Laser")
        {
            Explode();
        }
    }
    Vector2 crushVector;
    Vector2 _45Dir;
    Vector2 realVector;
    /// <summary>
    /// Each ball contact counts toward the 21-hit explosion and picks a squash animation from the
    /// direction to the ball.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "Ball")
        {
            jellyCrush++;
            if (jellyCrush > 20)
            {
                Explode();
            }
            crushVector = (coll.transform.position - this.transform.position).normalized;
            // _45Dir is crushVector turned 90 degrees counter-clockwise, so realVector is the ball
            // direction turned 45 degrees. A ball straight above gives crushVector (0,1), _45Dir
            // (-1,0) and realVector about (-0.71,0.71), which plays UpCrush; a ball to the right
            // gives (0.71,0.71) and RightCrush.
            _45Dir = new Vector2(-crushVector.y, crushVector.x);
            realVector = (crushVector + _45Dir).normalized;

            if (realVector.x > 0)
            {
                if ((realVector + _45Dir).y > 0)
                {
                    RightCrush();
                }
                else
                {
                    DownCrush();
                }
            }
            else if (realVector.x < 0 && realVector.y > 0)
            {
                UpCrush();
            }
            else if (realVector.x < 0 && realVector.y < 0)
            {
                LeftCrush();
            }
            else
            {
                // A zero component, such as realVector.x exactly 0, falls through to DownCrush.
                DownCrush();
            }
        }
    }
}
