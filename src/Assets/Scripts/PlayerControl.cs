/*
 * Moves the player's paddle along the bottom of the screen, moves a second paddle at the top in
 * game modes 4 and above, and runs the timed effects tied to the paddles. FixedUpdate reads mouse
 * or touch input, limits x to ±2.07 and places the paddles. Start launches three endless
 * coroutines: one picks a drift offset for game over, one turns item counters into shooting and
 * shield state, and one fires pooled bullets. StartGame and GameOver reset the shared flags,
 * gauges, time scale and coroutines. Press drives slow motion, during which SlowItemOnOff picks
 * challenge items that ChallengeItemUse spends when normal speed returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set by Press for the bottom paddle. FixedUpdate moves that paddle only while this is true,
    /// so releasing leaves it where it was.
    /// </summary>
    public bool downPressed = false;
    /// <summary>
    /// Set by UpPress for the top paddle (upPlayer), which FixedUpdate moves only in game modes 4
    /// and above.
    /// </summary>
    public bool upPressed = false;

    /// <summary>
    /// Screen and world positions of the input for each paddle. In touch modes the screen positions
    /// are kept between steps, so a paddle keeps aiming at its last touch if its finger lifts.
    /// </summary>
    Vector3 curScreenSpace;
    Vector3 curPosition;
    Vector3 upCurScreenSpace;
    Vector3 upCurPosition;

    BallControl _ballControl;
    public GameManager _gameManager;
    ItemControl _itemControl;

    public GameObject[] laser;
    public GameObject[] supperLaser;

    public SpriteRenderer _spriteRenderer;

    public GameObject touchPoint;

    public Image touchPad;
    public Image touchPad2;
    public Sprite[] touchPadSprite;

    public SpriteRenderer[] touchImage;
    public SpriteRenderer[] touchImage2;

    public BoxCollider2D _boxCollider;

    public GameObject feverPlayer;

    public Transform playerShadow;

    public UIManager _uiManager;

    public CameraControl _cameraControl;

    public Transform[] playerBall;
    public Transform[] playerBallPos;

    public Rigidbody2D[] ball;
    public Rigidbody2D[] rainbowBall;

    public ShopManager _shopManager;

    public Rigidbody2D gameOverBall;
    float gameOverPlayerFloat;

    public Animator shield;

    public JellyMaker _jellyMaker;

    /// <summary>
    /// Indexes into Input.GetTouch, chosen by TouchNumSet from the half of the screen each touch is
    /// on.
    /// </summary>
    int downNum;
    int upNum;

    public GameObject upPlayer;

    /// <summary>
    /// Tracks the wide-collider state that Test toggles.
    /// </summary>
    bool test;
    public GameObject testPlayer;

    public GameObject touchPadObject;

    public Transform tutorialMask;

    public GameObject topLayOut;
    public GameObject topcontentsBox;

    public GameObject slowBlack;

    public GameObject slowItemBox;

    public GameObject[] price;
    public GameObject[] free;

    public bool slowAble;

    public GameObject itemUseEffect;

    public GameObject[] slowItemToggle;

    public Image[] itemStarImgae;
    public Text[] itemStarText0;
    public Text[] itemStarText1;

    public GameObject[] supportShooter;
    public Transform[] shootPos;
    bool shooting;
    public GameObject[] supportBar;

    public Rigidbody2D[] feverBall;
    public Transform feverBallShootPos;
    public GameObject feverParticle;

    public bool fever;

    public GameObject[] feverSupportBar;

    public int feverGauge;
    public RectTransform water;
    public GameObject feverReadyEffect;
    public GameObject feverButton;

    public int bulletCount;
    int longBarCount;
    public int shieldCount;
    public Image[] itemGauge;

    /// <summary>
    /// Starts true, so before StartGame the paddle follows gameOverBall. It is cleared only in
    /// StartGame and set again in GameOver.
    /// </summary>
    bool gameOver = true;

    /// <summary>
    /// Cached waits reused by the coroutines below, so no new wait object is created on each yield.
    /// Each of these counts scaled time, so slow motion stretches it.
    /// </summary>
    WaitForSeconds shootDelay = new WaitForSeconds(0.4f);
    WaitForSeconds longDelay = new WaitForSeconds(0.005f);
    WaitForSeconds shortDelay = new WaitForSeconds(0.1f);

    /// <summary>
    /// barScaleY plus barScaleX times right gives the paddle's localScale: x grows with LongBar, y
    /// stays 1 and z is 0.
    /// </summary>
    Vector3 barScaleY = new Vector3(0, 1, 0);
    public float barScaleX = 1;

    WaitForSeconds feverDelay = new WaitForSeconds(0.6f);
    WaitForSeconds feverSoundDelay = new WaitForSeconds(0.2f);
    WaitForSeconds feverDownDelay = new WaitForSeconds(0.02f);

    WaitForSeconds delay = new WaitForSeconds(0.2f);

    WaitForSeconds itemGaugeCheckdelay = new WaitForSeconds(0.1f);

    // Use this for initialization
    void Start ()
    {
        StartCoroutine("GameOverPlayerFloatSet");
        StartCoroutine("ItemGaugeCheck");
        StartCoroutine("ShootCoroutine");
    }

    /// <summary>
    /// Assigns touches to paddles by world height: a touch below y 0 drives the bottom paddle and
    /// one at or above drives the top paddle. If both touches fall on the same half, e.g. both
    /// below, downNum ends as 1 and upNum keeps its value from an earlier step.
    /// </summary>
    public void TouchNumSet()
    {
        if(Input.touchCount > 0)
        {
            if(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y < 0)
            {
                downNum = 0;
            }
            else
            {
                upNum = 0;
            }

            if (Input.touchCount > 1)
            {
                if (Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position).y < 0)
                {
                    downNum = 1;
                }
                else
                {
                    upNum = 1;
                }
            }
        }
    }
	
	/// <summary>
	/// Runs every physics step. Modes below 4 steer one paddle with the mouse position. Other modes
	/// steer up to two paddles with touches. While gameOver is set, the paddle instead trails
	/// gameOverBall at y -3.5, shifted by the random float.
	/// </summary>
	void FixedUpdate ()
    {
        if (_gameManager.gameMode < 4)
        {
            if (gameOver)
            {
                // Trailing the ball's x plus an offset of up to ±0.7 moves the idle paddle near
                // the ball without sitting exactly under it.
                transform.position = Vector3.right * (gameOverBall.transform.position.x + gameOverPlayerFloat) + Vector3.up * -3.5f;
            }
            else
            {
                if (downPressed)
                {
                    curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
                    curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace);

                    // The three branches clamp x to [-2.07, 2.07]; e.g. a cursor at x 3.1 puts the
                    // paddle at 2.07. An x of exactly ±2.07 matches no branch and leaves the
                    // position as it was for that step.
                    if (curPosition.x < 2.07f && curPosition.x > -2.07f)
                    {
                        transform.position = Vector3.right * curPosition.x + Vector3.up * -3.5f;
                    }
                    else if (curPosition.x > 2.07f)
                    {
                        transform.position = Vector3.right * 2.07f + Vector3.up * -3.5f;
                    }
                    else if (curPosition.x < -2.07f)
                    {
                        transform.position = Vector3.right * -2.07f + Vector3.up * -3.5f;
                    }
                }
            }
        }
        else
        {
            // With two touches, each paddle reads its own touch. With one touch, it goes to the
            // bottom paddle if that is pressed, otherwise to the top one.
            TouchNumSet();

            if (Input.touchCount > 1)
            {
                curScreenSpace = Input.GetTouch(downNum).position;
                upCurScreenSpace = Input.GetTouch(upNum).position;
            }
            else if (Input.touchCount > 0)
            {
                if (downPressed)
                {
                    curScreenSpace = Input.GetTouch(0).position;
                }
                else if (upPressed)
                {
                    upCurScreenSpace = Input.GetTouch(0).position;
                }
            }
            
            if (gameOver)
            {
                transform.position = Vector3.right * (gameOverBall.transform.position.x + gameOverPlayerFloat) + Vector3.up * -3.5f;
            }
            else
            {
                if (downPressed)
                {
                    curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace);

                    if (curPosition.x < 2.07f && curPosition.x > -2.07f)
                    {
                        transform.position = Vector3.right * curPosition.x + Vector3.up * -3.5f;
                    }
                    else if (curPosition.x > 2.07f)
                    {
                        transform.position = Vector3.right * 2.07f + Vector3.up * -3.5f;
                    }
                    else if (curPosition.x < -2.07f)
                    {
                        transform.position = Vector3.right * -2.07f + Vector3.up * -3.5f;
                    }
                }

                if (upPressed)
                {
                    // The top paddle uses the same ±2.07 clamp as the bottom one, but sits at y
                    // 3.1.
                    upCurPosition = Camera.main.ScreenToWorldPoint(upCurScreenSpace);

                    if (upCurPosition.x < 2.07f && upCurPosition.x > -2.07f)
                    {
                        upPlayer.transform.position = Vector3.right * upCurPosition.x + Vector3.up * 3.1f;
                    }
                    else if (upCurPosition.x > 2.07f)
                    {
                        upPlayer.transform.position = Vector3.right * 2.07f + Vector3.up * 3.1f;
                    }
                    else if (upCurPosition.x < -2.07f)
                    {
                        upPlayer.transform.position = Vector3.right * -2.07f + Vector3.up * 3.1f;
                    }
                }
            }
        }

        // These follow the bottom paddle on every step, including game over. touchPoint stays at a
        // fixed y of -4.34 below it.
        touchPoint.transform.position = Vector3.right * transform.position.x + Vector3.up * -4.34f;

        playerShadow.position = transform.position;

        // Copies each of the two playerBall transforms onto its anchor; both arrays need at least
        // two entries.
        for (int i = 0; i < 2; i++)
        {
            playerBall[i].position = playerBallPos[i].position;
        }
    }

    /// <summary>
    /// Picks a new drift offset in [-0.7, 0.7] every four seconds for as long as the object lives,
    /// and FixedUpdate uses it while gameOver is set.
    /// </summary>
    IEnumerator GameOverPlayerFloatSet()
    {
        WaitForSeconds delay = new WaitForSeconds(4.0f);
        while (true)
        {
            gameOverPlayerFloat = Random.Range(-0.7f, 0.7f);

            yield return delay;
        }
    }

    /// <summary>
    /// Toggles the collider between 4 and 1.3 units wide and shows testPlayer only while wide.
    /// </summary>
    public void Test()
    {
        if(!test)
        {
            _boxCollider.size = new Vector2(4f, 0.25f);
            test = true;
            testPlayer.SetActive(true);
        }
        else
        {
            _boxCollider.size = new Vector2(1.3f, 0.25f);
            test = false;
            testPlayer.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the paddle, items, fever gauge, bar scale and time scale for a new round, then calls
    /// the GameManager setup for the current mode.
    /// </summary>
    public void StartGame()
    {
        // slowItemToggle holds one pair per challenge item: an active even entry means not
        // selected, an active odd entry means selected. Clearing every selection here means the
        // SlowPlay(false) call at the end spends nothing.
        for (int i = 0; i < 3; i++)
        {
            slowItemToggle[i * 2].SetActive(true);
            slowItemToggle[i * 2 + 1].SetActive(false);
        }
        
        topcontentsBox.SetActive(true);

        _gameManager.GameModeSet(_gameManager.gameMode);

        _gameManager.ModeCheck(_gameManager.gameMode);

        // ScreenCheck is passed the mode plus one, while GameModeSet and ModeCheck get the mode
        // itself.
        _gameManager.ScreenCheck(_gameManager.gameMode + 1);

        if (_gameManager.gameMode > 2)
        {
            upPlayer.SetActive(true);
            topLayOut.SetActive(false);
        }
        
        gameOver = false;
        _uiManager.noContinue = false;

        // The ball is parked just above the paddle and hidden, with its launch velocity set to 5
        // units along feverBallShootPos.up, ready for GameOver to reveal it.
        gameOverBall.transform.position = transform.position + Vector3.up * 0.5f;
        gameOverBall.gameObject.SetActive(false);
        gameOverBall.velocity = feverBallShootPos.up * 5;

        _gameManager.speedUpCount = 0;

        feverReadyEffect.SetActive(false);
        feverButton.SetActive(false);

        // LongBar is stopped before barScaleX is reset, so a running grow or shrink loop cannot
        // write a wider scale after this.
        StopCoroutine("LongBar");
        barScaleX = 1;
        transform.localScale = Vector3.right * barScaleX + barScaleY;

        bulletCount = 0;
        shieldCount = 0;

        _gameManager.BigBallOff();

        for (int i = 0; i < _gameManager.bossJellyObject.Length; i++)
        {
            _gameManager.bossJellyObject[i].SetActive(false);
        }
        
        StopShoot();
        StopSupportBar();
        
        touchPadObject.gameObject.SetActive(true);
        touchPad.gameObject.SetActive(true);
        touchPoint.gameObject.SetActive(true);
        water.gameObject.SetActive(true);

        feverGauge = 0;
        water.anchoredPosition = Vector2.up * feverGauge;
        feverReadyEffect.SetActive(false);
        fever = false;
        // Fever coroutines are stopped by name; this works because getFever starts them with
        // string names.
        StopCoroutine("FeverCoroutine");
        StopCoroutine("FeverGaugeDown");

        if (_uiManager.firstTutorial == 0)
        {
            _uiManager.FirstTutorial(0, tutorialMask.position);
        }

        // Clearing slowAble first means SlowPlay(false) only restores normal speed and hides the
        // slow overlay.
        slowAble = false;
        SlowPlay(false);
    }

    /// <summary>
    /// Ends the round: hides the top UI and touch controls, shows gameOverBall so FixedUpdate
    /// starts trailing it, cancels fever and resets the fever gauge.
    /// </summary>
    public void GameOver()
    {
        for (int i = 0; i < _gameManager.topBox.Length; i++)
        {
            _gameManager.topBox[i].SetActive(false);
        }

        topcontentsBox.SetActive(false);
        topLayOut.SetActive(true);
        upPlayer.SetActive(false);
        
        gameOver = true;
        gameOverBall.gameObject.SetActive(true);

        touchPadObject.SetActive(false);
        touchPad.gameObject.SetActive(false);
        touchPoint.gameObject.SetActive(false);
        water.gameObject.SetActive(false);

        // FeverOff stops the fever effects and coroutine, and fever itself is cleared a few lines
        // below.
        FeverOff();
        _gameManager.stageLevel = 0;
        _gameManager.Stop100Ball();

        feverGauge = 0;
        water.anchoredPosition = Vector2.up * feverGauge;
        fever = false;
        StopCoroutine("FeverCoroutine");
        StopCoroutine("FeverGaugeDown");
        // ObscuredPrefs reads the stored stage value with 123 as the default, so with no saved
        // value the test against 125 is false.
        if (_gameManager.gameMode == 2 && ObscuredPrefs.GetInt("CLEAR_STAGE",123) > 125)
        {
            _uiManager.Review();
        }
            
        _gameManager.jellyMaker.position = Vector3.up * -0.9f;

        for (int i = 0; i < _gameManager.topBox.Length; i++)
        {
            _gameManager.topBox[i].SetActive(false);
        }

        // In mode 0 the score reaches DieCheck with 123 subtracted.
        if (_gameManager.gameMode == 0)
        {
            _gameManager.DieCheck(_gameManager.score - 123);
        }

        // Like StartGame, this forces normal time speed, so a round never ends in slow motion.
        slowAble = false;
        SlowPlay(false);
    }

    /// <summary>
    /// Handles pressing and releasing the bottom touch pad. Pressing swaps in the pressed sprite,
    /// greys both touch images and restores normal speed. Releasing reverts them and asks for slow
    /// motion, which SlowPlay grants only when slowAble is set.
    /// </summary>
    public void Press(bool press)
    {
        downPressed = press;

        if (press)
        {
            touchPad.sprite = touchPadSprite[1];

            for (int i = 0; i < 2; i++)
            {
                touchImage[i].color = Color.gray;
            }
            
            SlowPlay(false);
        }
        else
        {
            touchPad.sprite = touchPadSprite[0];

            for (int i = 0; i < 2; i++)
            {
                touchImage[i].color = Color.white;
            }

            SlowPlay(true);
        }
    }

    /// <summary>
    /// Slow motion runs only when slowAble is set, the mode is below 3 and the GameManager is not
    /// in game over. Returning to normal speed happens whether or not slowAble is set, and it
    /// always runs ChallengeItemUse so any selected items are spent.
    /// </summary>
    public void SlowPlay(bool slow)
    {
        if (slowAble)
        {
            if (slow)
            {
                if (_gameManager.gameMode < 3 && !_gameManager.gameOver)
                {
                    // fixedDeltaTime is counted in scaled time, so 0.001 at a scale of 0.05 gives
                    // 0.05 / 0.001 = 50 physics steps per real second, the same rate as 0.02 at a
                    // scale of 1.
                    Time.timeScale = 0.05f;
                    Time.fixedDeltaTime = 0.001f;
                    slowBlack.SetActive(true);
                    if (_gameManager.gameMode == 2)
                    {
                        slowItemBox.SetActive(true);
                    }

                    // For each of the three items, an unset CHALLENGE_ITEM_USE_ flag shows the
                    // free label and a set flag shows the price. SlowItemOnOff uses the same flags
                    // to decide whether selecting an item costs stars.
                    for (int i = 0; i < 3; i++)
                    {
                        if (!ObscuredPrefs.GetBool("CHALLENGE_ITEM_USE_" + i, false))
                        {
                            price[i].SetActive(false);
                            free[i].SetActive(true);
                        }
                        else
                        {
                            price[i].SetActive(true);
                            free[i].SetActive(false);
                        }
                    }
                }
            }
            else
            {
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.02f;
                slowBlack.SetActive(false);
                slowItemBox.SetActive(false);
                ChallengeItemUse();
            }
        }
        else
        {
            if (!slow)
            {
                Time.timeScale = 1f;
                Time.fixedDeltaTime = 0.02f;
                slowBlack.SetActive(false);
                slowItemBox.SetActive(false);
                ChallengeItemUse();
            }
        }
    }

    /// <summary>
    /// For each selected item (odd toggle active), this puts its pair back to the unselected state
    /// and starts the coroutine that applies it. The pairs are checked independently, so two or
    /// three items can start in the same call.
    /// </summary>
    public void ChallengeItemUse()
    {
        if (slowItemToggle[1].activeSelf)
        {
            slowItemToggle[0].SetActive(true);
            slowItemToggle[1].SetActive(false);
            StartCoroutine(ChallengeItemUseCoroutine(0));
        }

        if (slowItemToggle[3].activeSelf)
        {
            slowItemToggle[2].SetActive(true);
            slowItemToggle[3].SetActive(false);
            StartCoroutine(ChallengeItemUseCoroutine(1));
        }

        if (slowItemToggle[5].activeSelf)
        {
            slowItemToggle[4].SetActive(true);
            slowItemToggle[5].SetActive(false);
            StartCoroutine(ChallengeItemUseCoroutine(2));
        }
    }

    /// <summary>
    /// Marks item num as used, which makes later selections of it cost stars. It then waits 0.2 s
    /// of real time, since Time.timeScale may still be slowed, and applies the matching effect:
    /// item 0 uses ItemActive(0), item 1 uses ItemActive(1) and item 2 uses ItemActive(4).
    /// </summary>
    IEnumerator ChallengeItemUseCoroutine(int num)
    {
        ObscuredPrefs.SetBool("CHALLENGE_ITEM_USE_" + num, true);

        yield return new WaitForSecondsRealtime(0.2f);

        _gameManager.StarEndSoundPlay();

        if (!itemUseEffect.activeSelf)
        {
            itemUseEffect.SetActive(true);
        }

        if (num == 0)
        {
            ItemActive(0);
            slowItemToggle[1].SetActive(false);
        }
        else if (num == 1)
        {
            ItemActive(1);
            slowItemToggle[3].SetActive(false);
        }
        else if (num == 2)
        {
            ItemActive(4);
            slowItemToggle[5].SetActive(false);
        }

        // The GameManager is passed 11 together with the item index.
        _gameManager.StarConsumCheck(11,num);
    }

    /// <summary>
    /// Toggles selection of challenge item num while slow motion is open. If the item's use flag is
    /// unset, selecting and deselecting are free. Otherwise selecting costs 15, 25 or 40 stars for
    /// items 0, 1 and 2, and deselecting gives the same amount back through ItemStarUp. Any num
    /// other than 0 to 2 does nothing.
    /// </summary>
    public void SlowItemOnOff(int num)
    {
        if (num == 0)
        {
            if (!ObscuredPrefs.GetBool("CHALLENGE_ITEM_USE_0", false))
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    slowItemToggle[num * 2].SetActive(false);
                    slowItemToggle[num * 2 + 1].SetActive(true);
                    _gameManager.BigBallSoundPlay();
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.SparkSoundPlay();
                }
            }
            else
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    // The star total is compared after subtracting 123. For example, a value of
                    // 150 gives 27, which covers item 0 (15) and item 1 (25) but not item 2 (40),
                    // so item 2 would take the warning path.
                    if ((_gameManager.star - 123) >= 15)
                    {
                        slowItemToggle[num * 2].SetActive(false);
                        slowItemToggle[num * 2 + 1].SetActive(true);
                        _gameManager.ItemStarUp(-15);
                        _gameManager.BigBallSoundPlay();
                    }
                    else
                    {
                        _gameManager.WarningSoundPlay();
                        // Not enough stars: the toggle stays unselected and NoStarCoroutine shows
                        // the shop warning.
                        StartCoroutine(NoStarCoroutine(num));
                    }
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.ItemStarUp(15);
                    _gameManager.SparkSoundPlay();
                }
            }
        }
        else if(num == 1)
        {
            if (!ObscuredPrefs.GetBool("CHALLENGE_ITEM_USE_1", false))
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    slowItemToggle[num * 2].SetActive(false);
                    slowItemToggle[num * 2 + 1].SetActive(true);
                    _gameManager.BigBallSoundPlay();
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.SparkSoundPlay();
                }
            }
            else
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    if ((_gameManager.star - 123) >= 25)
                    {
                        slowItemToggle[num * 2].SetActive(false);
                        slowItemToggle[num * 2 + 1].SetActive(true);
                        _gameManager.ItemStarUp(-25);
                        _gameManager.BigBallSoundPlay();
                    }
                    else
                    {
                        _gameManager.WarningSoundPlay();
                        StartCoroutine(NoStarCoroutine(num));
                    }
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.ItemStarUp(25);
                    _gameManager.SparkSoundPlay();
                }
            }
        }
        else if (num == 2)
        {
            if (!ObscuredPrefs.GetBool("CHALLENGE_ITEM_USE_2", false))
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    slowItemToggle[num * 2].SetActive(false);
                    slowItemToggle[num * 2 + 1].SetActive(true);
                    _gameManager.BigBallSoundPlay();
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.SparkSoundPlay();
                }
            }
            else
            {
                if (slowItemToggle[num * 2].activeSelf)
                {
                    if ((_gameManager.star - 123) >= 40)
                    {
                        slowItemToggle[num * 2].SetActive(false);
                        slowItemToggle[num * 2 + 1].SetActive(true);
                        _gameManager.ItemStarUp(-40);
                        _gameManager.BigBallSoundPlay();
                    }
                    else
                    {
                        _gameManager.WarningSoundPlay();
                        StartCoroutine(NoStarCoroutine(num));
                    }
                }
                else
                {
                    slowItemToggle[num * 2].SetActive(true);
                    slowItemToggle[num * 2 + 1].SetActive(false);
                    _gameManager.ItemStarUp(40);
                    _gameManager.SparkSoundPlay();
                }
            }

            
        }
    }

    /// <summary>
    /// Opens the shop's not-enough-money window and freezes time with timeScale 0. It then flashes
    /// item num's star icon and texts red for half a second. WaitForSecondsRealtime is used because
    /// scaled waits would never finish while time is frozen.
    /// </summary>
    IEnumerator NoStarCoroutine(int num)
    {
        _shopManager.notEnoughMoneyWindow.gameObject.SetActive(true);
        _shopManager.notEnoughMoneyWindow.MoveIn();
        _uiManager.blackImage[8].SetActive(true);
        _uiManager.openWindow = 34;
        
        Time.timeScale = 0f;
        itemStarImgae[num].color = Color.red;
        itemStarText0[num].color = Color.red;
        itemStarText1[num].color = Color.red;
        yield return new WaitForSecondsRealtime(0.5f);
        itemStarImgae[num].color = Color.white;
        itemStarText0[num].color = Color.white;
        itemStarText1[num].color = Color.white;
    }

    /// <summary>
    /// Handles the top paddle's touch pad the same way Press handles the bottom one, but has no
    /// effect on time speed.
    /// </summary>
    public void UpPress(bool press)
    {
        upPressed = press;

        if (press)
        {
            touchPad2.sprite = touchPadSprite[1];

            for (int i = 0; i < 2; i++)
            {
                touchImage2[i].color = Color.gray;
            }
        }
        else
        {
            touchPad2.sprite = touchPadSprite[0];

            for (int i = 0; i < 2; i++)
            {
                touchImage2[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// 200 is the full gauge that FeverGaugeUp stops at.
    /// </summary>
    public void FeverCheck()
    {
        if (feverGauge >= 200)
        {
            Fever();
        }
    }

    /// <summary>
    /// Puts the first inactive GameManager ball back into play just above the paddle, then starts
    /// fever. If every ball is already active, none is moved, but fever still starts.
    /// </summary>
    public void Revive()
    {
        for (int i = 0; i < _gameManager.ball.Length; i++)
        {
            if (!_gameManager.ball[i].activeSelf)
            {
                _gameManager.ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                _gameManager.ball[i].SetActive(true);
                break;
            }
        }

        Fever();
    }

    /// <summary>
    /// Applies item effect num. 0 launches extra balls, 1 adds 40 bullet ticks, 2 enables a laser,
    /// 3 widens the paddle, 4 launches a rainbow ball and 5 adds 40 shield ticks; any other value
    /// does nothing.
    /// </summary>
    public void ItemActive(int num)
    {
        // Each launch loop takes the first inactive ball in the pool, places it 0.5 above the
        // paddle and gives it a speed of 5. When the pool runs out, the remaining loops launch
        // nothing. The shop effect number sets the fan of directions: effect 1 gives four balls, 7
        // gives five, 8 gives six, and any other effect gives three.
        if(num == 0)
        {
            if(_shopManager.effectNum == 1)
            {
                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        // (Vector2.up + Vector2.right * 2) is (2, 1); normalised and scaled by 5
                        // it becomes about (4.47, 2.24), a shallow shot to the right.
                        ball[i].velocity = (Vector2.up + Vector2.right * 2).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 2).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        // (0.5, 1) normalised and scaled by 5 is about (2.24, 4.47), a steep shot
                        // to the right.
                        ball[i].velocity = (Vector2.up + Vector2.right * 0.5f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 0.5f).normalized * 5;
                        break;
                    }
                }
            }
            else if(_shopManager.effectNum == 7)
            {
                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right * 2).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 2).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right * 0.5f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 0.5f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = Vector2.up * 5;
                        break;
                    }
                }
            }
            else if (_shopManager.effectNum == 8)
            {
                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right * 1).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 1).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right * 0.25f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 0.25f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left * 2.5f).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right * 2.5f).normalized * 5;
                        break;
                    }
                }

            }
            else
            {
                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.right).normalized * 5;
                        break;
                    }
                }

                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        ball[i].velocity = (Vector2.up + Vector2.left).normalized * 5;
                        break;
                    }
                }

                // This third ball has no velocity set here, so it keeps whatever velocity its
                // Rigidbody2D already had.
                for (int i = 0; i < ball.Length; i++)
                {
                    if (!ball[i].gameObject.activeSelf)
                    {
                        ball[i].transform.position = transform.position + Vector3.up * 0.5f;
                        ball[i].gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }
        else if(num == 1)
        {
            // ItemGaugeCheck removes one tick every 0.1 s and shooting lasts while ticks remain,
            // so 40 ticks give about 4 s of firing. Stacking past 40 fills the second gauge.
            bulletCount += 40;
        }
        else if(num == 2)
        {
            // Only one laser is enabled per call, the first inactive one from supperLaser with
            // shop effect 4 or from laser otherwise.
            if(_shopManager.effectNum == 4)
            {
                for (int i = 0; i < supperLaser.Length; i++)
                {
                    if (!supperLaser[i].activeSelf)
                    {
                        supperLaser[i].SetActive(true);
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < laser.Length; i++)
                {
                    if (!laser[i].activeSelf)
                    {
                        laser[i].SetActive(true);
                        break;
                    }
                }
            }
        }
        else if(num == 3)
        {
            // Starting LongBar again while one is running runs both loops on the shared barScaleX,
            // so the paddle can grow past 3 before the loops shrink it back to 1.
            StartCoroutine("LongBar");
        }
        else if(num == 4)
        {
            for (int i = 0; i < rainbowBall.Length; i++)
            {
                if (!rainbowBall[i].gameObject.activeSelf)
                {
                    rainbowBall[i].transform.position = transform.position + Vector3.up * 0.5f;
                    rainbowBall[i].gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if(num == 5)
        {
            // Works like the bullet ticks: ItemGaugeCheck counts shieldCount down by one every 0.1
            // s and keeps the shield animator on while ticks remain.
            shieldCount += 40;
        }
    }

    public void StopShoot()
    {
        shooting = false;
        supportShooter[0].SetActive(false);
        supportShooter[1].SetActive(false);
    }

    public void StopSupportBar()
    {
        supportBar[0].SetActive(false);
        supportBar[1].SetActive(false);
    }

    /// <summary>
    /// Every 0.4 s, this fires two pooled bullets from shootPos 0 and 1 while shooting is set, and
    /// two more from shootPos 2 and 3 with shop effect 3, which also shows the support shooters.
    /// Each bullet takes the first inactive pool entry and is skipped if none is free. When not
    /// shooting, it hides the shooters.
    /// </summary>
    IEnumerator ShootCoroutine()
    {
        while (true)
        {
            yield return shootDelay;

            if (shooting)
            {
                if (_shopManager.effectNum == 3)
                {
                    supportShooter[0].SetActive(true);
                    supportShooter[1].SetActive(true);
                }
                else
                {
                    supportShooter[0].SetActive(false);
                    supportShooter[1].SetActive(false);
                }

                _gameManager.BulletSoundPlay();

                for (int i = 0; i < GameManager.bulletPool.Count; i++)
                {
                    if (!GameManager.bulletPool[i].activeSelf)
                    {
                        GameManager.bulletPool[i].transform.position = shootPos[0].position;
                        GameManager.bulletPool[i].SetActive(true);
                        break;
                    }
                }

                for (int i = 0; i < GameManager.bulletPool.Count; i++)
                {
                    if (!GameManager.bulletPool[i].activeSelf)
                    {
                        GameManager.bulletPool[i].transform.position = shootPos[1].position;
                        GameManager.bulletPool[i].SetActive(true);
                        break;
                    }
                }

                if (_shopManager.effectNum == 3)
                {
                    for (int i = 0; i < GameManager.bulletPool.Count; i++)
                    {
                        if (!GameManager.bulletPool[i].activeSelf)
                        {
                            GameManager.bulletPool[i].transform.position = shootPos[2].position;
                            GameManager.bulletPool[i].SetActive(true);
                            break;
                        }
                    }

                    for (int i = 0; i < GameManager.bulletPool.Count; i++)
                    {
                        if (!GameManager.bulletPool[i].activeSelf)
                        {
                            GameManager.bulletPool[i].transform.position = shootPos[3].position;
                            GameManager.bulletPool[i].SetActive(true);
                            break;
                        }
                    }
                }
            }
            else
            {
                StopShoot();
            }
        }
    }

    /// <summary>
    /// Widens the paddle quickly, then shrinks it slowly. Twenty steps of +0.1 take a bar at scale
    /// 1 to 3, with about a frame between steps. Eighty steps of -0.025 every 0.1 s remove those 2
    /// units over about 8 s, and x never drops below 1. The support bars appear only with shop
    /// effect 2 but are hidden at the end in every case.
    /// </summary>
    IEnumerator LongBar()
    {
        if(_shopManager.effectNum == 2)
        {
            supportBar[0].SetActive(true);
            supportBar[1].SetActive(true);
        }

        for (int i = 0; i < 20; i++)
        {
            barScaleX += 0.1f;

            transform.localScale = Vector3.right * barScaleX + barScaleY;

            yield return longDelay;
        }

        for (int i = 0; i < 80; i++)
        {
            barScaleX += -0.025f;

            if (barScaleX < 1)
            {
                barScaleX = 1;
            }

            transform.localScale = Vector3.right * barScaleX + barScaleY;

            yield return shortDelay;
        }

        supportBar[0].SetActive(false);
        supportBar[1].SetActive(false);
    }

    /// <summary>
    /// This does not start fever itself. It passes the name "getFever" to the Android activity's
    /// gameOverAndSF method, and getFever is the method in this class that starts the fever
    /// coroutines.
    /// </summary>
    public void Fever()
    {
        InjectedMethod("getFever");
    }

    /// <summary>
    /// Runs one fever burst. It hides the paddle sprite, turns off its collider, shakes the camera
    /// and plays a looping sound. It then steps through feverBall, launching each inactive ball up
    /// along feverBallShootPos at speed 5. The wait of 0.6 s runs on every step, even when the ball
    /// was already active, so the burst lasts the array length times 0.6 s; 10 balls give 6 s.
    /// </summary>
    IEnumerator FeverCoroutine()
    {
        fever = true;

        if (_uiManager.vibeOn == 1)
        {
            Handheld.Vibrate();
        }

        feverPlayer.SetActive(true);
        feverParticle.SetActive(true);
        _cameraControl.ShakeLoop(true);
        _boxCollider.enabled = false;
        // Stopping the sound loop before starting it keeps a single loop playing if fever starts
        // again while a loop is still running.
        StopCoroutine("FeverSoundOn");
        StartCoroutine("FeverSoundOn");
        _spriteRenderer.enabled = false;
        feverSupportBar[0].SetActive(false);
        feverSupportBar[1].SetActive(false);

        for (int i = 0; i < feverBall.Length; i++)
        {
            if (!feverBall[i].gameObject.activeSelf)
            {
                feverBall[i].transform.position = transform.position + Vector3.up * 0.5f;
                feverBall[i].gameObject.SetActive(true);
                feverBall[i].velocity = feverBallShootPos.up * 5;
            }

            yield return feverDelay;
        }
        
        // Restores the paddle once every ball step has finished. feverParticle stays on here; only
        // FeverOff hides it.
        fever = false;
        StopCoroutine("FeverSoundOn");
        feverPlayer.SetActive(false);
        _cameraControl.ShakeLoop(false);
        _boxCollider.enabled = true;
        _spriteRenderer.enabled = true;
        feverSupportBar[0].SetActive(true);
        feverSupportBar[1].SetActive(true);
    }

    /// <summary>
    /// Plays the fever sound every 0.2 s until a stop by name in FeverCoroutine or FeverOff.
    /// </summary>
    IEnumerator FeverSoundOn()
    {
        while (true)
        {
            _gameManager.FeverSoundPlay();
            yield return feverSoundDelay;
        }
    }

    /// <summary>
    /// Cancels fever at once, for example from GameOver. The fever flag is left for the caller to
    /// clear.
    /// </summary>
    public void FeverOff()
    {
        StopCoroutine("FeverSoundOn");
        feverPlayer.SetActive(false);
        _boxCollider.enabled = true;
        _cameraControl.ShakeLoop(false);
        _spriteRenderer.enabled = true;
        feverParticle.SetActive(false);
        StopCoroutine("FeverCoroutine");
    }

    /// <summary>
    /// Only mode 0 fills the gauge. It adds one point per call up to 200, and stops adding during
    /// fever. At 200 the ready effect and button appear. The water bar's y position equals the
    /// gauge, so a full gauge sits 200 units up.
    /// </summary>
    public void FeverGaugeUp()
    {
        if (_gameManager.gameMode == 0)
        {
            if (!fever && feverGauge < 200)
            {
                feverGauge++;
            }

            if (feverGauge == 200)
            {
                feverReadyEffect.SetActive(true);
                feverButton.SetActive(true);
            }

            water.anchoredPosition = Vector2.up * feverGauge;
        }
    }

    /// <summary>
    /// Hides the fever button, then drains one point every 0.02 s of scaled time, so a full gauge
    /// of 200 empties in about 4 s at normal speed.
    /// </summary>
    IEnumerator FeverGaugeDown()
    {
        feverReadyEffect.SetActive(false);
        feverButton.SetActive(false);

        while (feverGauge > 0)
        {
            feverGauge--;
            water.anchoredPosition = Vector2.up * feverGauge;
            yield return feverDownDelay;
        }
    }

    public void FeverGaugeSet()
    {
        // Sets the gauge to 180, 20 points short of the 200 that triggers the fever button.
        feverGauge = 180;
        water.anchoredPosition = Vector2.up * feverGauge;
    }

    /// <summary>
    /// Every 0.1 s of scaled time, this updates the six item gauges from the paddle scale and the
    /// bullet and shield counters. It also turns those counters into the shooting flag and the
    /// shield animator state. Slow motion stretches these ticks, so the counters drain more slowly
    /// in real time.
    /// </summary>
    IEnumerator ItemGaugeCheck()
    {
        while (true)
        {
            yield return itemGaugeCheckdelay;
            // Paddle width maps to two bars: x from 1 to 3 fills gauge 1, e.g. x 2 gives 0.5, and
            // x beyond 3 from stacked LongBars fills gauge 4.
            itemGauge[1].fillAmount = (transform.localScale.x - 1) / 2;
            itemGauge[4].fillAmount = (transform.localScale.x - 3) / 2;

            if (bulletCount > 0)
            {
                bulletCount--;
                shooting = true;
            }
            else
            {
                shooting = false;
            }

            // fillAmount is limited to 0 to 1, so the counters split over two bars: 60 ticks give
            // gauge 0 at 1.5, shown full, and gauge 3 at 0.5. Below 40 ticks gauge 3 goes negative
            // and shows empty.
            itemGauge[0].fillAmount = bulletCount / 40f;
            itemGauge[3].fillAmount = (bulletCount - 40) / 40f;

            if (shieldCount > 0)
            {
                shieldCount--;
                shield.SetBool("On", true);
            }
            else
            {
                shield.SetBool("On", false);
            }

            itemGauge[2].fillAmount = shieldCount / 40f;
            itemGauge[5].fillAmount = (shieldCount - 40) / 40f;
        }
    }

    /// <summary>
    /// Gets the current Android activity through UnityPlayer and calls its gameOverAndSF method
    /// with str. This relies on the Android Java classes, so it only does anything in an Android
    /// build.
    /// </summary>
    public void InjectedMethod(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("gameOverAndSF", str);
    }

    /// <summary>
    /// Both coroutines are started by string name so that StartGame, GameOver and FeverOff can stop
    /// them by name. The gauge drain runs alongside the ball burst.
    /// </summary>
    public void getFever()
    {
        StartCoroutine("FeverCoroutine");
        StartCoroutine("FeverGaugeDown");
    }
}
