/*
 * Runs one play session of a ball-and-jelly game across five modes. At startup it builds inactive
 * object pools. StartGame resets and launches a round, and callbacks such as ScoreUp,
 * AllClearCheck, GameOverCheck and GameOver then decide the next wave, boss, speed change or end
 * screen. Persistent progress (stars, best score, cleared stages, unlocked items, one-time
 * rewards) is read and written through ObscuredPrefs. Several of these integers, and the in-memory
 * score and star, are stored with 123 added and shown with 123 subtracted. Timed sequences such as
 * countdown dialogs and star showers run as coroutines, many started and stopped by name so later
 * calls can cancel them; the remaining public methods forward analytics events or play one-shot
 * sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameManager : MonoBehaviour
{
    public GooglePlayManager _googlePlayManager;
    public AdMobMediation _adMobMediation;
    public GameObject[] leftJellyPrefab;
    /// <summary>
    /// One list per jelly kind, indexed like leftJellyPrefab. Because the field is static, the
    /// lists are shared across every instance and reachable without a reference. Each Awake adds 40
    /// inactive objects per kind.
    /// </summary>
    public static List<GameObject>[] leftJellyPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    public GameObject[] rightJellyPrefab;
    /// <summary>
    /// Same layout as leftJellyPool. These objects are parented under jellyMoveBox[1] instead of
    /// jellyMoveBox[0].
    /// </summary>
    public static List<GameObject>[] rightJellyPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    public GameObject[] jellyEffectPrefab;
    /// <summary>
    /// Four effect kinds of 10 objects each. jellyEffectPrefab must have at least four entries, or
    /// the creation loop indexes past its end.
    /// </summary>
    public static List<GameObject>[] jellyEffectPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    public GameObject[] ballChangeEffectPrefab;
    /// <summary>
    /// Four kinds of 3 objects each, built from ballChangeEffectPrefab.
    /// </summary>
    public static List<GameObject>[] ballChangeEffectPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    public GameObject[] ballSparkEffectPrefab;
    /// <summary>
    /// Five kinds of 10 objects each, so ballSparkEffectPrefab needs five entries.
    /// </summary>
    public static List<GameObject>[] ballSparkEffectPool = { new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    public GameObject itemPrefab;
    public static List<GameObject> jellyMakerPool = new List<GameObject>();
    /// <summary>
    /// Holds the ItemControl components rather than the GameObjects. Callers reach the object
    /// through .gameObject, as StartGame does when hiding items.
    /// </summary>
    public static List<ItemControl> itemPool = new List<ItemControl>();
    public GameObject bulletPrefab;
    public static List<GameObject> bulletPool = new List<GameObject>();
    public GameObject starPrefab;
    public static List<GameObject> starPool = new List<GameObject>();
    public GameObject puffPrefab;
    public static List<GameObject> puffPool = new List<GameObject>();
    public GameObject bossEffectPrefab;
    public static List<GameObject> bossEffectPool = new List<GameObject>();
    public GameObject[] ball;
    public GameObject[] feverBall;
    public GameObject[] rainbowBall;
    public BallControl[] _ballControl;
    public Rigidbody2D[] ballRigidbody;
    /// <summary>
    /// WaitForSeconds instances are cached in fields and reused on every yield, so repeated
    /// countdowns do not allocate new wait objects. battleStartDelay also paces the ready and start
    /// dialogs in every mode.
    /// </summary>
    WaitForSeconds battleStartDelay = new WaitForSeconds(0.5f);
    WaitForSeconds stageModeDelay = new WaitForSeconds(0.5f);
    WaitForSeconds ball100ModeDelay = new WaitForSeconds(0.25f);
    /// <summary>
    /// Spawn offset above the player, used by Ball100ModeStart for each launched ball.
    /// </summary>
    Vector3 ballPos = Vector3.up * 0.3f;
    /// <summary>
    /// Starts at -1 so the first 100-ball start raises it to 0. Later starts cycle it through 0, 1,
    /// 2, 3 and back to 0.
    /// </summary>
    public int ball100ModeCount = -1;
    public GameObject jellyMakerPrefab;
    public GameObject player;
    public PlayerControl _playerControl;
    public Transform jellyBox;
    public JellyMaker _jellyMaker;
    public UIManager _uiManager;
    public CameraControl _cameraControl;
    public GameObject top;
    public bool revive;
    public Text scoreLabel;
    public Text scoreLabel2;
    public Text stageLevelLabel;
    public GAui scoreGaui;
    /// <summary>
    /// Raw score including the 123 offset. StartGame sets it to 123 so labels show 0, and LevelSet
    /// compares against these raw values.
    /// </summary>
    public int score;
    /// <summary>
    /// Difficulty tier from 1 to 4, recomputed once per second by LevelSet from score.
    /// </summary>
    public int level;
    /// <summary>
    /// Wave counter for the endless and 100-ball modes. StartGame resets it to 0 and StageLevelUp
    /// adds one per cleared board.
    /// </summary>
    public int stageLevel;
    /// <summary>
    /// Star balance including the 123 offset, persisted under STAR. Labels show star - 123, and
    /// SkipWave checks costs against that difference.
    /// </summary>
    public int star;
    public Text[] starLabel;
    public GameObject[] rewardStar;
    public GameObject[] bossStar;
    public Transform[] rewardStarPos;
    public GameObject upImage;
    private int bestScore;
    public Text bestScoreLabel;
    public GameObject bestScoreBox;
    public Transform[] jellyMoveBox;
    public GameObject[] scoreTrail;
    public GameObject finishItDialog;
    public int setNum;
    public Text[] stageLevelNumLabel;
    public GameObject[] bossJellyObject;
    public BossControl[] bossJelly;
    public int gameMode;
    //0 : Endless
    //1 : 100Balls
    //2 : Challange
    //3 : Battle PC
    //4 : Battle 2P
    public StageJellyMaker _stageJellyMaker;
    public AudioSource shopAudio;
    public AudioSource _audioSource;
    public AudioClip popSound;
    public AudioClip ballChangeSound;
    public AudioClip[] itemSound;
    public AudioClip bulletSound;
    public AudioClip gameOverSound;
    public AudioClip reviveSound;
    public AudioClip jellyMakeSound;
    public AudioClip laserSound;
    public AudioClip waterDropSound;
    public AudioClip sparkSound;
    public AudioClip feverSound;
    public AudioClip starStartSound;
    public AudioClip starEndSound;
    public AudioClip bigBallSound;
    public AudioClip windowSound;
    public AudioClip buySound;
    public AudioClip warningSound;
    public AudioClip closeSound;
    public AudioClip countSound;
    public AudioClip puffSound;
    public AudioClip jellyDownSound;
    public AudioClip bossDamageSound;
    public AudioClip clockSound;
    public AudioClip confettiSound;
    public AudioClip readySound;
    public AudioClip startSound;
    public AudioClip winSound;
    public AudioClip tapSound;
    /// <summary>
    /// Set in Awake when FIRST_TIME_DATE matches today. It is cleared, and the key overwritten,
    /// after the first endless-mode game over.
    /// </summary>
    bool firstTime;
    public GoogleAnalyticsV3 googleAnalytics;
    /// <summary>
    /// Set by FeverStart and consumed once by ReadyStartDialogCoroutine, which triggers fever as
    /// the balls launch.
    /// </summary>
    bool feverStart;
    public GameObject mask;
    public GameObject[] readyDialog;
    public GameObject[] startDialog;
    public GameObject[] speedUpDialog;
    public GameObject upPlayer;
    /// <summary>
    /// 0 or 1, chosen per battle round. It selects which ready/start dialog is shown and which end
    /// serves the ball.
    /// </summary>
    int attackNum;
    public AIPlayer _aiPlayer;
    /// <summary>
    /// True for half a real-time second after PauseResume is called.
    /// </summary>
    public bool pauseResume;
    /// <summary>
    /// Reset to 1 by GameOver in battle modes. SpeedUp only changes ball speed once this count
    /// passes 1.
    /// </summary>
    public int speedUpCount;
    public Text[] stageLabel;
    /// <summary>
    /// Zero-based challenge stage index; every label and threshold uses stageLevelNum + 1.
    /// </summary>
    public int stageLevelNum;
    public GAui stageWindow;
    public GAui clearWindow;
    public GAui failWindow;
    public GameObject[] clearConfetti;
    public GameObject[] stageLock;
    public GameObject StageClearStar;
    public GameObject nextButton;
    public GameObject stageChoiceButton;
    public Text clearStarLabel;
    public GameObject[] stage10Lock;
    public GameObject[] battleLevelLock;
    /// <summary>
    /// Extra lock count used by StageSet for battle levels. Loop variables named j elsewhere are
    /// locals that hide this field.
    /// </summary>
    int j;
    int price;
    public int rewardInt;
    public GAui stageRewardWindow;
    /// <summary>
    /// Balls still to be launched in 100-ball mode, counted down from 100.
    /// </summary>
    int leftBall;
    public Text leftBallLabel;
    public Transform feverBallShootPos;
    public Rigidbody2D[] startBall;
    public GameObject[] starEffect;
    public GAui rewardStarWindow;
    public Text rewardStarLabel;
    public AudioSource windowSoundSource;
    public GAui purchaseFailWindow;
    public GameObject[] rewardBox;
    public Text ball100Score;
    public Text ball100Star;
    bool allClear;
    /// <summary>
    /// Remaining-jelly score. It is 4 when any kind-0 or kind-1 jelly is active, plus 1 per active
    /// kind-2 jelly, so exactly 3 means three kind-2 jellies and nothing else remain.
    /// </summary>
    int leftjelly;
    /// <summary>
    /// The same measure as leftjelly, recomputed by FinishItCheck after its delay.
    /// </summary>
    int leftjelly2;
    public GameObject[] topBox;
    public GameObject[] bestBox;
    public GameObject leftBallCanvas;
    public GameObject[] topContectsBox;
    public GameObject topContents;
    public GameObject upButton;
    public Transform jellyMaker;
    public GameObject topGameOverZone;
    public GameObject[] aiJoystic;
    /// <summary>
    /// Tens digit of the current battle level, e.g. 23 gives 2. It sets the reward size and the
    /// achievement reported.
    /// </summary>
    public int battleModeLevelInt;
    public int battleModeNowLevel;
    /// <summary>
    /// Battle ball speed before the 7.5 cap. It holds 5.5 until BattleModeLevelSet first runs.
    /// </summary>
    float battleModeLevel = 5.5f;
    public GameObject[] challangeBonus;
    public GameObject[] challangeBonusStage;
    public GameObject[] battleBonus;
    public GameObject[] battleBonusStage;
    /// <summary>
    /// Seconds shown by LeftTimeDown, counted from 30.
    /// </summary>
    int leftTime;
    public Text leftTimeLabel;
    public Animator leftTimeBox;
    WaitForSeconds leftTimeDownDelay = new WaitForSeconds(1f);
    WaitForSeconds rewardStarDelay = new WaitForSeconds(0.2f);
    WaitForSeconds ball100StarDelay = new WaitForSeconds(0.1f);
    int leftBallCount;
    bool gameOverCheck;
    public bool gameOver;
    /// <summary>
    /// Two round-win counters for a battle match; the match ends when either reaches 2.
    /// </summary>
    public int[] battleScore;
    public Text[] battleScoreLabel;
    public GameObject[] winConfetti;
    /// <summary>
    /// Set when a computer battle ends with the ball above y = 0.
    /// </summary>
    public bool win;
    public GameObject battleNextButton;
    public Text battleRewardStar;
    public GameObject battleStarGetBox;
    public GameObject shareDialog;
    public GAui waveWindow;
    public ShopManager _shopManager;
    public Image skipStar;
    public Text skipStarLabel;
    WaitForSeconds finishItDelay = new WaitForSeconds(2f);
    WaitForSeconds levelCheckDelay = new WaitForSeconds(1f);
    WaitForSeconds warningDelay = new WaitForSeconds(0.5f);
    /// <summary>
    /// Runs before gameplay. It persists the stage-block default, flags a same-day session, caps
    /// the frame rate, builds every pool, starts the level monitor and applies saved locks and star
    /// counts to the UI.
    /// </summary>
    private void Awake()
    {
        // Writes back the current value, or 1 when missing, so the key always exists for StageSet
        // and StageModeClear to read.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("OPEN_LOCK_STAGE", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("OPEN_LOCK_STAGE", 1));
        // When no FIRST_TIME_DATE is saved, the default equals today's string, so the test passes
        // on a fresh install. It also passes on any later launch the same day. GameOver replaces
        // the value with "null", after which it no longer matches.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FIRST_TIME_DATE", System.DateTime.Today.ToString()) == System.DateTime.Today.ToString())
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FIRST_TIME_DATE", System.DateTime.Today.ToString());
            firstTime = true;
        }
        Debug.Log(System.DateTime.Today);
        // Requests at most 60 frames per second.
        Application.targetFrameRate = 60;
        // Left jellies are created before right ones. Each _stageJellyMaker.stageJelly list
        // therefore holds the 40 left objects of a kind first, then the 40 right ones.
        CreateLeftJelly();
        CreateRightJelly();
        CreateJellyEffect();
        CreateBallChangeEffect();
        CreateBallSparkEffect();
        CreateItem();
        CreateBullet();
        CreateStar();
        CreatePuff();
        CreateBossEffect();
        // Started by name and left running for the life of this component; it re-evaluates level
        // every second.
        StartCoroutine("LevelSet");
        StageSet();
        // A missing key defaults to 123, so a new player sees 0 stars.
        star = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("STAR", 123);
        for (int i = 0; i < starLabel.Length; i++)
        {
            starLabel[i].text = (star - 123).ToString();
        }
        for (int i = 0; i < stageLevelNumLabel.Length; i++)
        {
            // Labels are numbered from 1. From index 99 on (label "100" and above) the font size
            // drops to 84.
            stageLevelNumLabel[i].text = (i + 1).ToString();
            if (i > 98)
            {
                stageLevelNumLabel[i].fontSize = 84;
            }
        }
    }
    /// <summary>
    /// Raises CLEAR_STAGE by one and reapplies locks, so each call unlocks one more challenge stage
    /// button.
    /// </summary>
    public void OpenAllStage()
    {
        int stageLimit = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CLEAR_STAGE", 123);
        stageLimit += 1;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CLEAR_STAGE", stageLimit);
        StageSet();
    }
    /// <summary>
    /// Deletes every ObscuredPrefs key. Fields already loaded, such as star, keep their values
    /// until reloaded.
    /// </summary>
    public void Reset()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
    }
    /// <summary>
    /// Starts an analytics session, logs whether this run counts as a new or returning user based
    /// on firstTime, and records the main screen.
    /// </summary>
    public void AnalyticsOn()
    {
        Instantiate(googleAnalytics);
        googleAnalytics.StartSession();
        if (firstTime)
        {
            googleAnalytics.LogEvent("NewUserExperience", "NewUserJoin", "NewUserJoin", 1);
        }
        else
        {
            googleAnalytics.LogEvent("Join", "ExistingUserJoin", "ExistingUserJoin", 1);
        }
        ScreenCheck(0);
    }
    void OnApplicationQuit()
    {
        googleAnalytics.StopSession();
    }
    public void FirstTimeExperienceCheck(int num)
    {
    }
    public void ClearStageCheck(int stage)
    {
    }
    /// <summary>
    /// Maps a mode number to a GameMode event. Numbers outside 0–4 log nothing.
    /// </summary>
    public void ModeCheck(int num)
    {
        switch (num)
        {
            case 0:
                googleAnalytics.LogEvent("GameMode", "EndlessMode", "EndlessMode", 1);
                break;
            case 1:
                googleAnalytics.LogEvent("GameMode", "100BallMode", "100BallMode", 1);
                break;
            case 2:
                googleAnalytics.LogEvent("GameMode", "ChallengeMode", "ChallengeMode", 1);
                break;
            case 3:
                googleAnalytics.LogEvent("GameMode", "BattleMode_COM", "BattleMode_COM", 1);
                break;
            case 4:
                googleAnalytics.LogEvent("GameMode", "BattleMode_2P", "BattleMode_2P", 1);
                break;
        }
    }
    /// <summary>
    /// Logs the death point in one bucket. The tests use strict greater-than, so exactly 3000 logs
    /// as "2500&lt;x&lt;3000" and exactly 100 as "x&lt;100".
    /// </summary>
    public void DieCheck(int num)
    {
        if (num > 3000)
        {
            googleAnalytics.LogEvent("DiePoint", "3000<x", "3000<x", 1);
        }
        else if (num > 2500)
        {
            googleAnalytics.LogEvent("DiePoint", "2500<x<3000", "2500<x<3000", 1);
        }
        else if (num > 2000)
        {
            googleAnalytics.LogEvent("DiePoint", "2000<x<2500", "2000<x<2500", 1);
        }
        else if (num > 1500)
        {
            googleAnalytics.LogEvent("DiePoint", "1500<x<2000", "1500<x<2000", 1);
        }
        else if (num > 1000)
        {
            googleAnalytics.LogEvent("DiePoint", "1000<x<1500", "1000<x<1500", 1);
        }
        else if (num > 500)
        {
            googleAnalytics.LogEvent("DiePoint", "500<x<1000", "500<x<1000", 1);
        }
        else if (num > 300)
        {
            googleAnalytics.LogEvent("DiePoint", "300<x<500", "300<x<500", 1);
        }
        else if (num > 100)
        {
            googleAnalytics.LogEvent("DiePoint", "100<x<300", "100<x<300", 1);
        }
        else
        {
            googleAnalytics.LogEvent("DiePoint", "x<100", "x<100", 1);
        }
    }
    /// <summary>
    /// Maps a screen number 0–7 to a screen name. Other values log nothing.
    /// </summary>
    public void ScreenCheck(int num)
    {
        switch (num)
        {
            case 0:
                googleAnalytics.LogScreen("Main");
                break;
            case 1:
                googleAnalytics.LogScreen("EndlessMode");
                break;
            case 2:
                googleAnalytics.LogScreen("100BallMode");
                break;
            case 3:
                googleAnalytics.LogScreen("ChallengeMode");
                break;
            case 4:
                googleAnalytics.LogScreen("BattleMode_COM");
                break;
            case 5:
                googleAnalytics.LogScreen("BattleMode_2P");
                break;
            case 6:
                googleAnalytics.LogScreen("Shop");
                break;
            case 7:
                googleAnalytics.LogScreen("Option");
                break;
        }
    }
    /// <summary>
    /// Routes the skip choice to StarConsumCheck tag 2 (skipped) or tag 3 (not skipped).
    /// </summary>
    public void SkipWaveCheck(bool skip)
    {
        if (skip)
        {
            StarConsumCheck(2, 0);
        }
        else
        {
            StarConsumCheck(3, 0);
        }
    }
    /// <summary>
    /// tag selects the event; num is appended for tags 0, 1 and 4 and chooses the item for tag 11.
    /// Other tags ignore num, and unknown tags log nothing. Example: tag 0 with num 5 logs action
    /// "Ball_5Buy" with label "Ball_5_Buy".
    /// </summary>
    public void StarConsumCheck(int tag, int num)
    {
        if (tag == 0)
        {
            googleAnalytics.LogEvent("StarConsum", "Ball_" + num + "Buy", "Ball_" + num + "_Buy", 1);
        }
        else if (tag == 1)
        {
            googleAnalytics.LogEvent("StarConsum", "Bar_" + num + "Buy", "Bar_" + num + "_Buy", 1);
        }
        else if (tag == 2)
        {
            googleAnalytics.LogEvent("SkipWave", "Skip", "Skip", 1);
        }
        else if (tag == 3)
        {
            googleAnalytics.LogEvent("SkipWave", "No_Skip", "No_Skip", 1);
        }
        else if (tag == 4)
        {
            googleAnalytics.LogEvent("Challenge_Stage", "Stage_" + num, "Stage_" + num, 1);
        }
        else if (tag == 5)
        {
            googleAnalytics.LogEvent("ADS_On_Point", "EndlessMode", "EndlessMode", 1);
        }
        else if (tag == 6)
        {
            googleAnalytics.LogEvent("ADS_On_Point", "100BallMode", "100BallMode", 1);
        }
        else if (tag == 7)
        {
            googleAnalytics.LogEvent("ADS_On_Point", "ChallengeMode", "ChallengeMode", 1);
        }
        else if (tag == 8)
        {
            googleAnalytics.LogEvent("ADS_On_Point", "BattleMode_COM", "BattleMode_COM", 1);
        }
        else if (tag == 9)
        {
            googleAnalytics.LogEvent("ADS_On_Point", "BattleMode_2P", "BattleMode_2P", 1);
        }
        else if (tag == 10)
        {
            googleAnalytics.LogEvent("Video_Ads_Point", "Star_50", "Star_50", 1);
        }
        else if (tag == 11)
        {
            if (num == 0)
            {
                googleAnalytics.LogEvent("StarConsum", "ChallengeModeItemUse", "3Balls", 1);
            }
            else if (num == 1)
            {
                googleAnalytics.LogEvent("StarConsum", "ChallengeModeItemUse", "Bullets", 1);
            }
            else if (num == 2)
            {
                googleAnalytics.LogEvent("StarConsum", "ChallengeModeItemUse", "RainbowBall", 1);
            }
        }
    }
    /// <summary>
    /// Fills each left pool with 40 inactive jellies under jellyMoveBox[0]. It also registers each
    /// JellyControl in _stageJellyMaker.stageJelly[kind], so those three lists must already exist.
    /// AllClearCheck, FinishItCheck and SkipWave hard-code 40 per kind and kinds 0–2, so they
    /// depend on these counts.
    /// </summary>
    void CreateLeftJelly()
    {
        for (int j = 0; j < leftJellyPool.Length; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                GameObject jellyObj = Instantiate(leftJellyPrefab[j]);
                jellyObj.name = "LeftJelly_" + j + "_" + i;
                // Parenting under the move box lets the whole left group be moved through one
                // transform.
                jellyObj.transform.SetParent(jellyMoveBox[0]);
                jellyObj.SetActive(false);
                leftJellyPool[j].Add(jellyObj);
                // GetComponent assumes every left prefab carries a JellyControl; otherwise null is
                // added to the stage list.
                _stageJellyMaker.stageJelly[j].Add(jellyObj.GetComponent<JellyControl>());
            }
        }
    }
    /// <summary>
    /// Mirrors CreateLeftJelly for the right side under jellyMoveBox[1]. It appends to the same
    /// stageJelly lists after the left entries.
    /// </summary>
    void CreateRightJelly()
    {
        for (int j = 0; j < rightJellyPool.Length; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                GameObject jellyObj = Instantiate(rightJellyPrefab[j]);
                jellyObj.name = "RightJelly_" + j + "_" + i;
                jellyObj.transform.SetParent(jellyMoveBox[1]);
                jellyObj.SetActive(false);
                rightJellyPool[j].Add(jellyObj);
                _stageJellyMaker.stageJelly[j].Add(jellyObj.GetComponent<JellyControl>());
            }
        }
    }
    /// <summary>
    /// Builds 10 inactive effects per kind under jellyBox; the pool array length (4) drives the
    /// prefab index.
    /// </summary>
    void CreateJellyEffect()
    {
        for (int j = 0; j < jellyEffectPool.Length; j++)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject jellyEffectObj = Instantiate(jellyEffectPrefab[j]);
                jellyEffectObj.name = "JellyEffect_" + j + "_" + i;
                jellyEffectObj.transform.SetParent(jellyBox);
                jellyEffectObj.SetActive(false);
                jellyEffectPool[j].Add(jellyEffectObj);
            }
        }
    }
    /// <summary>
    /// Builds 3 inactive ball-change effects per kind for four kinds.
    /// </summary>
    void CreateBallChangeEffect()
    {
        for (int j = 0; j < ballChangeEffectPool.Length; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject effectObj = Instantiate(ballChangeEffectPrefab[j]);
                effectObj.name = "BallChangeEffect_" + j + "_" + i;
                effectObj.transform.SetParent(jellyBox);
                effectObj.SetActive(false);
                ballChangeEffectPool[j].Add(effectObj);
            }
        }
    }
    /// <summary>
    /// Builds 10 inactive spark effects per kind for five kinds.
    /// </summary>
    void CreateBallSparkEffect()
    {
        for (int j = 0; j < ballSparkEffectPool.Length; j++)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject effectObj = Instantiate(ballSparkEffectPrefab[j]);
                effectObj.name = "BallSparkEffect_" + j + "_" + i;
                effectObj.transform.SetParent(jellyBox);
                effectObj.SetActive(false);
                ballSparkEffectPool[j].Add(effectObj);
            }
        }
    }
    /// <summary>
    /// Builds 10 inactive jelly makers into jellyMakerPool, left at the scene root.
    /// </summary>
    void CreateJellyMaker()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject jellyMakerObj = Instantiate(jellyMakerPrefab);
            jellyMakerObj.name = "jellyMaker" + i;
            jellyMakerObj.SetActive(false);
            jellyMakerPool.Add(jellyMakerObj);
        }
    }
    /// <summary>
    /// Builds 10 inactive items and keeps only their ItemControl components.
    /// </summary>
    void CreateItem()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject itemObj = Instantiate(itemPrefab);
            itemObj.name = "Item_" + i;
            itemObj.SetActive(false);
            itemPool.Add(itemObj.GetComponent<ItemControl>());
        }
    }
    /// <summary>
    /// Builds 30 inactive bullets.
    /// </summary>
    void CreateBullet()
    {
        for (int i = 0; i < 30; i++)
        {
            GameObject bulletObj = Instantiate(bulletPrefab);
            bulletObj.name = "Bullet_" + i;
            bulletObj.SetActive(false);
            bulletPool.Add(bulletObj);
        }
    }
    /// <summary>
    /// Builds 30 inactive stars. Ball100StarCoroutine draws from this pool, so a reward larger than
    /// 30 only shows as many stars as are free at each tick.
    /// </summary>
    void CreateStar()
    {
        for (int i = 0; i < 30; i++)
        {
            GameObject starObj = Instantiate(starPrefab);
            starObj.name = "Star_" + i;
            starObj.SetActive(false);
            starPool.Add(starObj);
        }
    }
    /// <summary>
    /// Builds 3 inactive puff objects.
    /// </summary>
    void CreatePuff()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject puffObj = Instantiate(puffPrefab);
            puffObj.name = "Puff_" + i;
            puffObj.SetActive(false);
            puffPool.Add(puffObj);
        }
    }
    /// <summary>
    /// Builds 10 inactive boss effects.
    /// </summary>
    void CreateBossEffect()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject bossEffectObj = Instantiate(bossEffectPrefab);
            bossEffectObj.name = "BossEffect_" + i;
            bossEffectObj.SetActive(false);
            bossEffectPool.Add(bossEffectObj);
        }
    }

    /// <summary>
    /// Advances the wave after a cleared board and shows the up marker except on wave 1. It resets
    /// the remaining-jelly counters and cancels any finish-it sequence. It also stores the raw
    /// score, offset included, as that wave's best and raises MAX_WAVE when exceeded.
    /// </summary>
    public void StageLevelUp()
    {
        stageLevel++;
        stageLevelLabel.text = StringManager.currentString[2] + " " + stageLevel;
        if (stageLevel != 1)
        {
            upImage.SetActive(true);
        }
        leftjelly = 0;
        leftjelly2 = 0;
        BigBallOff();

        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("WAVE_SCORE_" + stageLevel, 0) < score)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("WAVE_SCORE_" + stageLevel, score);
        }
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MAX_WAVE", 0) < stageLevel)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MAX_WAVE", stageLevel);
        }
    }
    /// <summary>
    /// Cancels a pending FinishItCheck and returns every active ball to normal size. StopCoroutine
    /// by name only works because FinishItCheck is always started by name.
    /// </summary>
    public void BigBallOff()
    {
        StopCoroutine("FinishItCheck");
        finishItDialog.SetActive(false);
        for (int i = 0; i < _ballControl.Length; i++)
        {
            if (_ballControl[i].gameObject.activeSelf)
            {
                _ballControl[i].BigBallOn(false);
            }
        }
    }
    /// <summary>
    /// Hides every pooled jelly on both sides, which makes them free for reuse.
    /// </summary>
    public void JellyClear()
    {
        for (int j = 0; j < rightJellyPool.Length; j++)
        {
            for (int i = 0; i < rightJellyPool[j].Count; i++)
            {
                rightJellyPool[j][i].SetActive(false);
            }
        }
        for (int j = 0; j < leftJellyPool.Length; j++)
        {
            for (int i = 0; i < rightJellyPool[j].Count; i++)
            {
                leftJellyPool[j][i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets all round state for the current gameMode, then starts that mode's opening sequence.
    /// GameModeSet must run first because ball speeds and HUD layout come from there.
    /// </summary>
    public void StartGame()
    {
        mask.SetActive(true);
        feverStart = false;
        for (int i = 0; i < topBox.Length; i++)
        {
            topBox[i].SetActive(false);
        }
        // Indexed by mode, so topBox needs one entry per gameMode value.
        topBox[gameMode].SetActive(true);
        _playerControl.StartGame();
        // Interstitial, rewarded and banner ads are requested at the start of every round.
        _adMobMediation.RequestInterstitial();
        _adMobMediation.ReqeustRewarded();
        _adMobMediation.RequestSmallBanner();
        gameOver = false;
        _uiManager.openWindow = 3;
        top.SetActive(true);
        upImage.SetActive(false);
        bestScoreBox.SetActive(true);
        // 123 is the stored zero, so both labels start at 0.
        score = 123;
        scoreLabel.text = (score - 123).ToString();
        scoreLabel2.text = (score - 123).ToString();
        level = 1;
        stageLevel = 0;
        stageLevelLabel.text = StringManager.currentString[2] + " 0";
        JellyClear();
        for (int i = 0; i < bulletPool.Count; i++)
        {
            bulletPool[i].SetActive(false);
        }
        for (int i = 0; i < itemPool.Count; i++)
        {
            itemPool[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < ball.Length; i++)
        {
            ball[i].SetActive(false);
        }
        for (int i = 0; i < feverBall.Length; i++)
        {
            feverBall[i].SetActive(false);
        }
        for (int i = 0; i < rainbowBall.Length; i++)
        {
            rainbowBall[i].SetActive(false);
        }
        _playerControl.FeverOff();
        _playerControl.StopShoot();

        // Only endless mode resets the three ball colours to ball number 0. Endless starts with
        // revive false; every other mode starts with it true.
        if (gameMode == 0)
        {
            _ballControl[0].ballNum = 0;
            _ballControl[1].ballNum = 0;
            _ballControl[2].ballNum = 0;
            _ballControl[0].ColorSet();
            _ballControl[1].ColorSet();
            _ballControl[2].ColorSet();
            revive = false;
        }
        else
        {
            revive = true;
        }
        // Stops every opening sequence by name before starting a new one, so restarting
        // mid-countdown cannot leave two sequences running.
        StopCoroutine("BattleModeStart");
        StopCoroutine("Ball100ModeStart");
        StopCoroutine("LeftTimeDown");
        StopCoroutine("StageModeStart");
        StopCoroutine("ReadyStartDialogCoroutine");
        readyDialog[0].SetActive(false);
        readyDialog[1].SetActive(false);
        _playerControl.slowAble = false;
        // Vector2.up * y yields (0, y), which recentres the player horizontally and keeps its
        // height.
        player.transform.position = Vector2.up * player.transform.position.y;
        if (gameMode == 0)
        {
            StartCoroutine("ReadyStartDialogCoroutine");
        }
        else if (gameMode == 1)
        {
            // The 100-ball mode launches from leftBall and runs the 30-second timer alongside.
            leftBall = 100;
            ball100ModeCount++;
            if (ball100ModeCount == 4)
            {
                ball100ModeCount = 0;
            }
            StartCoroutine("Ball100ModeStart");
            StartCoroutine("LeftTimeDown");

        }
        else if (gameMode == 2)
        {
            StartCoroutine("StageModeStart");
        }
        else if (gameMode > 2)
        {
            // Battle modes clear both round counters and labels before the first serve.
            for (int i = 0; i < battleScore.Length; i++)
            {
                battleScore[i] = 0;
            }
            for (int i = 0; i < battleScoreLabel.Length; i++)
            {
                battleScoreLabel[i].text = battleScore[i].ToString();
            }
            StartCoroutine("BattleModeStart");
        }
        _uiManager.FeverWindow();
    }
    /// <summary>
    /// Runs one battle round. It picks the serving side at random, shows its countdown and then
    /// serves ball[0]: the ball appears 2.5 s after start (0.5 s wait, 1.5 s ready, 0.5 s start).
    /// </summary>
    IEnumerator BattleModeStart()
    {
        // The integer overload of Random.Range excludes the maximum, so attackNum is 0 or 1.
        attackNum = Random.Range(0, 2);
        if (attackNum == 0)
        {
            _aiPlayer.TargetSet(false);
        }
        else
        {
            _aiPlayer.TargetSet(true);
        }
        yield return battleStartDelay;
        readyDialog[attackNum].SetActive(true);
        ReadySoundPlay();
        yield return battleStartDelay;
        yield return battleStartDelay;
        yield return battleStartDelay;
        readyDialog[attackNum].SetActive(false);
        startDialog[attackNum].SetActive(true);
        StartSoundPlay();
        yield return battleStartDelay;
        startDialog[attackNum].SetActive(false);
        // After the countdown the AI target is set to true whichever side serves.
        _aiPlayer.TargetSet(true);
        if (attackNum == 0)
        {
            ball[0].transform.position = player.transform.position + Vector3.up * 0.5f;
            ball[0].SetActive(true);
        }
        else
        {
            // The upper side serves from 1.2 units below upPlayer, moving straight down at 5 units
            // per second.
            ball[0].transform.position = upPlayer.transform.position - Vector3.up * 1.2f;
            ball[0].SetActive(true);
            ballRigidbody[0].velocity = Vector2.down * 5;
        }
        _playerControl.slowAble = true;
    }
    public void FeverStart()
    {
        feverStart = true;
    }
    /// <summary>
    /// Endless-mode countdown with the same 2.5 s timing. It then places three balls at the player,
    /// starts fever if FeverStart asked for it, and enables slow motion.
    /// </summary>
    IEnumerator ReadyStartDialogCoroutine()
    {
        yield return battleStartDelay;
        readyDialog[0].SetActive(true);
        ReadySoundPlay();
        yield return battleStartDelay;
        yield return battleStartDelay;
        yield return battleStartDelay;
        readyDialog[0].SetActive(false);
        startDialog[0].SetActive(true);
        StartSoundPlay();
        yield return battleStartDelay;
        startDialog[0].SetActive(false);
        ball[0].transform.position = player.transform.position + Vector3.up * 0.5f;
        ball[0].SetActive(true);
        ball[1].transform.position = player.transform.position + Vector3.up * 0.5f;
        ball[1].SetActive(true);
        ball[2].transform.position = player.transform.position + Vector3.up * 0.5f;
        ball[2].SetActive(true);
        // StartBallControl gives two of the balls diagonal velocities 0.1 s later.
        StartCoroutine("StartBallControl");
        ItemSoundPlay(0);
        if (feverStart)
        {
            _playerControl.Fever();
            feverStart = false;
        }
        _playerControl.slowAble = true;
    }
    /// <summary>
    /// Toggles slow motion according to _playerControl.slowAble. pauseResume stays true for the 0.5
    /// real seconds the coroutine waits.
    /// </summary>
    public void PauseResume()
    {
        pauseResume = true;
        StartCoroutine("PauseResumeCoroutine");
    }
    IEnumerator PauseResumeCoroutine()
    {
        if (_playerControl.slowAble == true)
        {
            // WaitForSecondsRealtime is needed here: at timeScale 0.05 a scaled 0.5 s wait would
            // last 10 real seconds.
            Time.timeScale = 0.05f;
            // With timeScale 0.05 and a fixed step of 0.001, physics still runs 0.05 / 0.001 = 50
            // steps per real second, the same as 1 / 0.02 at normal speed.
            Time.fixedDeltaTime = 0.001f;
            yield return new WaitForSecondsRealtime(0.5f);
            pauseResume = false;
        }
        else
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            yield return new WaitForSecondsRealtime(0.5f);
            pauseResume = false;
        }
    }
    /// <summary>
    /// Counts speed-up requests. From the second one on, every ball's speed becomes base + (count -
    /// 1) * 0.5, and the dialogs are shown.
    /// </summary>
    public void SpeedUp()
    {
        speedUpCount++;
        if (speedUpCount > 1)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                // The base is 6 in 2-player battle, otherwise battleModeLevel capped at 7.5.
                // Example: battleModeLevel 7.15 and count 3 give 7.15 + 1.0 = 8.15; the cap
                // applies only to the base.
                _ballControl[i].speed = (gameMode == 4 ? 6f : Mathf.Min(battleModeLevel, 7.5f)) + (speedUpCount - 1) * 0.5f;
            }
            BigBallSoundPlay();
            for (int i = 0; i < speedUpDialog.Length; i++)
            {
                speedUpDialog[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// -1 advances to the next stage (the Next button path). Any other value selects that stage
    /// directly and logs it under tag 4. Labels show the one-based number.
    /// </summary>
    public void StageLevelSet(int num)
    {
        if (num == -1)
        {
            stageLevelNum++;
        }
        else
        {
            StarConsumCheck(4, num);
            stageLevelNum = num;
        }
        for (int i = 0; i < stageLabel.Length; i++)
        {
            // In Korean the number comes before the stage word; other languages put the word
            // first.
            if (Application.systemLanguage.ToString() != "Korean")
            {
                stageLabel[i].text = StringManager.currentString[3] + " " + (stageLevelNum + 1);
            }
            else
            {
                stageLabel[i].text = (stageLevelNum + 1) + StringManager.currentString[3];
            }
        }
    }
    /// <summary>
    /// Challenge-mode opening. It halts the normal jelly maker, shows the stage window for 1 s and
    /// builds the stage's jellies. It then runs the ready/start countdown, sets ball speed by stage
    /// tier and launches ball[0] from the player.
    /// </summary>
    IEnumerator StageModeStart()
    {
        _jellyMaker.StopAll();
        yield return stageModeDelay;
        WindowSoundPlay();
        stageWindow.gameObject.SetActive(true);
        stageWindow.MoveIn();
        yield return stageModeDelay;
        yield return stageModeDelay;
        stageWindow.MoveOut();
        CloseSoundPlay();
        yield return stageModeDelay;
        BigBallSoundPlay();
        _stageJellyMaker.MakeStageJelly(stageLevelNum);

        yield return stageModeDelay;
        readyDialog[0].SetActive(true);
        ReadySoundPlay();
        yield return battleStartDelay;
        yield return battleStartDelay;
        yield return battleStartDelay;
        readyDialog[0].SetActive(false);
        startDialog[0].SetActive(true);
        StartSoundPlay();
        yield return battleStartDelay;
        startDialog[0].SetActive(false);
        _playerControl.slowAble = true;
        // Speed tiers follow the one-based stage: above 250 gives 6.5, above 200 gives 6.25, and
        // so on down to 5.25 for stages 1–50. Example: stage 151 gets 6.
        if (stageLevelNum + 1 > 250)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6.5f;
            }
        }
        else if (stageLevelNum + 1 > 200)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6.25f;
            }
        }
        else if (stageLevelNum + 1 > 150)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6f;
            }
        }
        else if (stageLevelNum + 1 > 100)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 5.75f;
            }
        }
        else if (stageLevelNum + 1 > 50)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 5.5f;
            }
        }
        else
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 5.25f;
            }
        }
        ItemSoundPlay(0);
        // Forces ball 0 back to colour 0 before it is shown.
        _ballControl[0].ballNum = 0;
        _ballControl[0].ColorSet();
        ball[0].transform.position = player.transform.position + Vector3.up * 0.5f;
        ball[0].SetActive(true);
    }
    /// <summary>
    /// Shows the clear window and reports the stage to achievements. It grants any one-time
    /// milestone reward, records the first clear with its star bonus and decides whether Next or
    /// stage choice is offered.
    /// </summary>
    public void StageModeClear()
    {
        _uiManager.openWindow = 14;
        _uiManager.blackImage[0].SetActive(true);
        _googlePlayManager.ChallengeAchievementSet((stageLevelNum + 1));
        ClearStageCheck(stageLevelNum);
        clearWindow.gameObject.SetActive(true);
        clearWindow.MoveIn();
        WindowSoundPlay();
        Confetti();
        // Every 20th stage up to 300 has a one-time flag CHALLENGE_REWARD_k, where k = stage / 20
        // - 1. A positive argument to RewardStar grants that many stars; a negative one unlocks a
        // shop item. Example: stage 60 checks CHALLENGE_REWARD_2 and grants 100.
        if ((stageLevelNum + 1) == 20)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_0", 0) == 0)
            {
                RewardStar(50);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_0", 1);
            }
        }
        else if ((stageLevelNum + 1) == 40)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_1", 0) == 0)
            {
                RewardStar(-1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_1", 1);
            }
        }
        else if ((stageLevelNum + 1) == 60)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_2", 0) == 0)
            {
                RewardStar(100);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_2", 1);
            }
        }
        else if ((stageLevelNum + 1) == 80)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_3", 0) == 0)
            {
                RewardStar(150);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_3", 1);
            }
        }
        else if ((stageLevelNum + 1) == 100)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_4", 0) == 0)
            {
                RewardStar(-2);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_4", 1);
            }
        }
        else if ((stageLevelNum + 1) == 120)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_5", 0) == 0)
            {
                RewardStar(200);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_5", 1);
            }
        }
        else if ((stageLevelNum + 1) == 140)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_6", 0) == 0)
            {
                RewardStar(250);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_6", 1);
            }
        }
        else if ((stageLevelNum + 1) == 160)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_7", 0) == 0)
            {
                RewardStar(-3);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_7", 1);
            }
        }
        else if ((stageLevelNum + 1) == 180)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_8", 0) == 0)
            {
                RewardStar(300);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_8", 1);
            }
        }
        else if ((stageLevelNum + 1) == 200)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_9", 0) == 0)
            {
                RewardStar(350);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_9", 1);
            }
        }
        else if ((stageLevelNum + 1) == 220)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_10", 0) == 0)
            {
                RewardStar(-4);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_10", 1);
            }
        }
        else if ((stageLevelNum + 1) == 240)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_11", 0) == 0)
            {
                RewardStar(400);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_11", 1);
            }
        }
        else if ((stageLevelNum + 1) == 260)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_12", 0) == 0)
            {
                RewardStar(450);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_12", 1);
            }
        }
        else if ((stageLevelNum + 1) == 280)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_13", 0) == 0)
            {
                RewardStar(-5);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_13", 1);
            }
        }
        else if ((stageLevelNum + 1) == 300)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_14", 0) == 0)
            {
                RewardStar(-6);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CHALLENGE_REWARD_14", 1);
            }
        }
        // CLEAR_STAGE holds 123 plus the highest one-based stage cleared. Clearing stage 12 (index
        // 11) writes 135, so the branch runs only on a stage's first clear.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CLEAR_STAGE", 123) < stageLevelNum + 124)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CLEAR_STAGE", stageLevelNum + 124);
            StageSet();
            // First-clear star bonus rises 5 per 50-stage tier, from 10 up to 35. Ball100Star only
            // plays the star pickup animation; the balance is not changed here.
            if (stageLevelNum + 1 > 250)
            {
                clearStarLabel.text = "x 35";
                Ball100Star(35);
            }
            else if (stageLevelNum + 1 > 200)
            {
                clearStarLabel.text = "x 30";
                Ball100Star(30);
            }
            else if (stageLevelNum + 1 > 150)
            {
                clearStarLabel.text = "x 25";
                Ball100Star(25);
            }
            else if (stageLevelNum + 1 > 100)
            {
                clearStarLabel.text = "x 20";
                Ball100Star(20);
            }
            else if (stageLevelNum + 1 > 50)
            {
                clearStarLabel.text = "x 15";
                Ball100Star(15);
            }
            else
            {
                clearStarLabel.text = "x 10";
                Ball100Star(10);
            }
            StageClearStar.SetActive(true);
        }
        else
        {
            StageClearStar.SetActive(false);
        }
        // Next is offered only inside the unlocked blocks of ten. With OPEN_LOCK_STAGE 1, clearing
        // stage 10 or later shows stage choice instead.
        if (stageLevelNum + 1 >= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("OPEN_LOCK_STAGE", 1) * 10)
        {
            nextButton.SetActive(false);
            stageChoiceButton.SetActive(true);
        }
        else
        {
            nextButton.SetActive(true);
            stageChoiceButton.SetActive(false);
        }
    }
    public void Confetti()
    {
        StartCoroutine("ConfettiCoroutine");
    }
    /// <summary>
    /// Shows one confetti object every 0.5 s, each with its own sound.
    /// </summary>
    IEnumerator ConfettiCoroutine()
    {
        for (int i = 0; i < clearConfetti.Length; i++)
        {
            yield return stageModeDelay;
            clearConfetti[i].SetActive(true);
            ConfettiSoundPlay();
        }
    }
    /// <summary>
    /// Opens the challenge fail window. GameOver calls it for mode 2 only.
    /// </summary>
    public void StageModeFail()
    {
        _uiManager.openWindow = 15;
        _uiManager.blackImage[0].SetActive(true);
        failWindow.gameObject.SetActive(true);
        failWindow.MoveIn();
        WindowSoundPlay();
    }
    /// <summary>
    /// Hides lock overlays according to saved progress; pools are not touched, so it can run
    /// whenever progress changes.
    /// </summary>
    void StageSet()
    {
        // Loop count is CLEAR_STAGE - 122. The default 123 opens stageLock[0] only. A value of 128
        // (stage 5 cleared) opens indices 0–5, which includes the next stage. Indices of 300 and
        // above and null entries are skipped.
        for (int i = 0; i < CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CLEAR_STAGE", 123) - 122; i++)
        {
            if (i < 300)
            {
                if (stageLock[i] != null)
                {
                    stageLock[i].SetActive(false);
                }
            }
        }
        // Opens one block-of-ten lock per OPEN_LOCK_STAGE; these entries are not bounds-checked
        // like stageLock.
        for (int i = 0; i < CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("OPEN_LOCK_STAGE", 1); i++)
        {
            if (stage10Lock[i] != null)
            {
                stage10Lock[i].SetActive(false);
            }
        }
        // When the saved battle level is a multiple of 10, two extra locks open instead of one.
        // Example: 20 opens entries 0–21, and 17 opens 0–17.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_CLAER_LEVEL", 1) % 10 == 0)
        {
            j = 2;
        }
        else
        {
            j = 1;
        }
        for (int i = 0; i < CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_CLAER_LEVEL", 1) + j; i++)
        {
            if (battleLevelLock[i] != null)
            {
                battleLevelLock[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Offers block num only when exactly (num - 1) * 10 stages are cleared. Example: block 2 needs
    /// CLEAR_STAGE - 123 == 10. Otherwise a warning sound plays.
    /// </summary>
    public void OpenStage(int num)
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CLEAR_STAGE", 123) - 123 == ((num - 1) * 10))
        {
            _uiManager.RewardNumSet(15);
            _uiManager.blackImage[7].SetActive(true);
            _uiManager.openWindow = 32;
            WindowSoundPlay();
            stageRewardWindow.gameObject.SetActive(true);
            stageRewardWindow.MoveIn();
            // rewardInt carries the block number to RewardOpenStage once the reward window is
            // accepted.
            rewardInt = num;
        }
        else
        {
            shopAudio.PlayOneShot(warningSound);
        }

    }
    /// <summary>
    /// Saves the block chosen in OpenStage as the unlocked block count and refreshes the locks.
    /// </summary>
    public void RewardOpenStage()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("OPEN_LOCK_STAGE", rewardInt);
        StageSet();
    }
    public void Stop100Ball()
    {
        StopCoroutine("Ball100ModeStart");
    }
    /// <summary>
    /// Launches up to 100 balls at 0.25 s intervals, about 25 s in all, inside the 30 s of
    /// LeftTimeDown.
    /// </summary>
    IEnumerator Ball100ModeStart()
    {
        _playerControl.slowAble = true;
        for (int i = 0; i < 100; i++)
        {
            for (int j = 0; j < ballRigidbody.Length; j++)
            {
                // The first inactive rigidbody is reused. If all are active, this tick launches
                // nothing but leftBall still decreases.
                if (!ballRigidbody[j].gameObject.activeSelf)
                {
                    ballRigidbody[j].transform.position = _playerControl.transform.position + ballPos;
                    ballRigidbody[j].gameObject.SetActive(true);
                    // Direction comes from feverBallShootPos.up at speed 7, so rotating that
                    // transform aims the stream.
                    ballRigidbody[j].velocity = feverBallShootPos.up * 7;
                    break;
                }
            }
            ItemSoundPlay(0);
            leftBall--;
            leftBallLabel.text = leftBall.ToString();
            yield return ball100ModeDelay;
        }
    }
    /// <summary>
    /// Endless mode only. After 0.1 s it resets ball colours and sends startBall[0] up-right and
    /// startBall[1] up-left at speed 5. Each axis gets about 3.54, since (1, 1) normalised and
    /// scaled by 5 is (3.54, 3.54).
    /// </summary>
    IEnumerator StartBallControl()
    {
        yield return startBallControlDelay;
        if (gameMode == 0)
        {
            _ballControl[0].ballNum = 0;
            _ballControl[1].ballNum = 0;
            _ballControl[2].ballNum = 0;
            _ballControl[0].ColorSet();
            _ballControl[1].ColorSet();
            _ballControl[2].ColorSet();
            startBall[0].velocity = (Vector2.up + Vector2.right).normalized * 5;
            startBall[1].velocity = (Vector2.up + Vector2.left).normalized * 5;
        }
    }
    /// <summary>
    /// Declared after its first use; C# field order has no effect on initialisation here.
    /// </summary>
    WaitForSeconds startBallControlDelay = new WaitForSeconds(0.1f);
    /// <summary>
    /// Lets play continue after a game over and marks that the revive has been used by setting
    /// revive true.
    /// </summary>
    public void Revive()
    {
        gameOver = false;
        revive = true;
        bestScoreBox.SetActive(false);
        ReviveSoundPlay();
    }
    /// <summary>
    /// Adds num stars (negative spends), refreshes every label, persists the raw value and plays
    /// the first idle star effect. When all effects are busy, none plays.
    /// </summary>
    public void StarUp(int num)
    {
        star = star + num;
        for (int i = 0; i < starLabel.Length; i++)
        {
            starLabel[i].text = (star - 123).ToString();
        }
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("STAR", star);
        for (int i = 0; i < starEffect.Length; i++)
        {
            if (!starEffect[i].activeSelf)
            {
                starEffect[i].SetActive(true);
                break;
            }
        }
    }
    /// <summary>
    /// Same balance update as StarUp but with no effect shown.
    /// </summary>
    public void ItemStarUp(int num)
    {
        star = star + num;
        for (int i = 0; i < starLabel.Length; i++)
        {
            starLabel[i].text = (star - 123).ToString();
        }
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("STAR", star);
    }
    /// <summary>
    /// num &gt; 0 grants that many stars through StarUp. num == 0 opens the purchase-fail window.
    /// num &lt; 0 unlocks a shop item chosen by the code and refreshes shop locks. Each path first
    /// hides all reward boxes, then shows one.
    /// </summary>
    public void RewardStar(int num)
    {
        for (int i = 0; i < rewardBox.Length; i++)
        {
            rewardBox[i].SetActive(false);
        }
        if (num < 0)
        {
            // -num indexes rewardBox, so codes down to -6 need at least seven entries.
            rewardBox[(num * -1)].SetActive(true);
            if (num == -1)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BALL_LOCK_17", 1);
            }
            else if (num == -2)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BAR_LOCK_6", 1);
            }
            else if (num == -3)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BALL_LOCK_18", 1);
            }
            else if (num == -4)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BAR_LOCK_7", 1);
            }
            else if (num == -5)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BALL_LOCK_19", 1);
            }
            else if (num == -6)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BAR_LOCK_8", 1);
            }
            windowSoundSource.Play();
            rewardStarWindow.gameObject.SetActive(true);
            rewardStarWindow.MoveIn();
            // For unlocks the label shows the negative code itself, e.g. "-2".
            rewardStarLabel.text = num.ToString();
            _uiManager.blackImage[6].SetActive(true);
            _uiManager.openWindow = 23;
            _shopManager.LockBallCheck();
            _shopManager.LockBarCheck();
        }
        else if (num == 0)
        {
            rewardBox[0].SetActive(true);
            windowSoundSource.Play();
            purchaseFailWindow.gameObject.SetActive(true);
            purchaseFailWindow.MoveIn();
            _uiManager.blackImage[6].SetActive(true);
            _uiManager.openWindow = 25;
        }
        else
        {
            rewardBox[0].SetActive(true);
            windowSoundSource.Play();
            rewardStarWindow.gameObject.SetActive(true);
            rewardStarWindow.MoveIn();
            rewardStarLabel.text = num.ToString();
            _uiManager.blackImage[6].SetActive(true);
            _uiManager.openWindow = 23;
            StarUp(num);
        }
    }
    /// <summary>
    /// Spawns num reward stars at rewardStarPos[0], one every 0.2 s, each reusing the first
    /// inactive object. A tick with none free spawns nothing.
    /// </summary>
    IEnumerator RewardStarCoroutine(int num)
    {
        for (int j = 0; j < num; j++)
        {
            for (int i = 0; i < rewardStar.Length; i++)
            {
                if (!rewardStar[i].activeSelf)
                {
                    StarStartSoundPlay();
                    rewardStar[i].transform.position = rewardStarPos[0].position;
                    rewardStar[i].SetActive(true);
                    break;
                }
            }
            yield return rewardStarDelay;
        }
    }
    public void Ball100Star(int num)
    {
        StartCoroutine(Ball100StarCoroutine(num));
    }
    /// <summary>
    /// Same pattern using the shared starPool at rewardStarPos[1] every 0.1 s. It only shows stars
    /// and does not change the balance.
    /// </summary>
    IEnumerator Ball100StarCoroutine(int num)
    {
        for (int j = 0; j < num; j++)
        {
            for (int i = 0; i < starPool.Count; i++)
            {
                if (!starPool[i].activeSelf)
                {
                    StarStartSoundPlay();
                    starPool[i].transform.position = rewardStarPos[1].position;
                    starPool[i].SetActive(true);
                    break;
                }
            }
            yield return ball100StarDelay;
        }
    }
    public void BossStar(Vector2 pos, int num)
    {
        StartCoroutine(BossStarCoroutine(pos, num));
    }
    /// <summary>
    /// Spawns num boss stars at pos every 0.2 s from the bossStar array.
    /// </summary>
    IEnumerator BossStarCoroutine(Vector2 pos, int num)
    {
        for (int j = 0; j < num; j++)
        {
            for (int i = 0; i < bossStar.Length; i++)
            {
                if (!bossStar[i].activeSelf)
                {
                    StarStartSoundPlay();
                    bossStar[i].transform.position = pos;
                    bossStar[i].SetActive(true);
                    break;
                }
            }
            yield return rewardStarDelay;
        }
    }

    /// <summary>
    /// Adds one point unless the game is over, replays the score animation, refreshes all labels
    /// and fills the fever gauge. In endless mode outside fever it also sends out one score trail.
    /// </summary>
    public void ScoreUp()
    {
        if (!gameOver)
        {
            score++;
            scoreGaui.Reset();
            scoreGaui.MoveIn();
            scoreLabel.text = (score - 123).ToString();
            scoreLabel2.text = (score - 123).ToString();
            ball100Score.text = (score - 123).ToString();
            // Integer division: a displayed score of 250 shows "2".
            ball100Star.text = ((score - 123) / 100).ToString();
            _playerControl.FeverGaugeUp();
            if (gameMode == 0 && !_playerControl.fever)
            {
                for (int i = 0; i < scoreTrail.Length; i++)
                {
                    if (!scoreTrail[i].activeSelf)
                    {
                        scoreTrail[i].SetActive(true);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlike ScoreUp, this also applies after a game over and does not touch the fever gauge or
    /// trails.
    /// </summary>
    public void BonusScoreUp(int num)
    {
        score = score + num;
        scoreGaui.Reset();
        scoreGaui.MoveIn();
        scoreLabel.text = (score - 123).ToString();
        scoreLabel2.text = (score - 123).ToString();
        ball100Score.text = (score - 123).ToString();
        ball100Star.text = ((score - 123) / 100).ToString();
    }
    /// <summary>
    /// Called after jellies change. It decides whether the board is empty and what follows: the
    /// next wave, a boss wave, a stage clear or a refill. It also starts the finish-it timer when
    /// three kind-2 jellies remain.
    /// </summary>
    public void AllClearCheck()
    {
        allClear = true;
        leftjelly = 0;
        // break leaves only the inner loop, but the value is simply set to 4 again, so the result
        // is the same.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                if (rightJellyPool[j][i].activeSelf)
                {
                    allClear = false;
                    leftjelly = 4;
                    break;
                }
            }
        }
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                if (leftJellyPool[j][i].activeSelf)
                {
                    allClear = false;
                    leftjelly = 4;
                    break;
                }
            }
        }
        // Kind 2 is counted one by one on each side. Example: no kind-0/1 jellies and two kind-2
        // jellies left on each side give leftjelly 4.
        for (int i = 0; i < 40; i++)
        {
            if (rightJellyPool[2][i].activeSelf)
            {
                allClear = false;
                leftjelly += 1;
            }
        }
        for (int i = 0; i < 40; i++)
        {
            if (leftJellyPool[2][i].activeSelf)
            {
                allClear = false;
                leftjelly += 1;
            }
        }
        // Active bosses block a clear but do not change leftjelly. bossJellyObject is indexed by
        // bossJelly.Length, so both arrays must match.
        for (int i = 0; i < bossJelly.Length; i++)
        {
            if (bossJellyObject[i].gameObject.activeSelf)
            {
                allClear = false;
            }
        }
        if (allClear)
        {
            if (!gameOver)
            {
                if (gameMode == 0)
                {
                    StageLevelUp();
                    // Endless boss waves at 10, 20, 30, 40, 50 and 60 activate one to three
                    // bosses. Waves 10–30 use star 1 and damage 3, waves 40–60 use star 5 and
                    // damage 2; BossDown is called on the jelly maker first. Other waves make
                    // ordinary jellies.
                    if (stageLevel == 10)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[1].star = 1;
                        bossJelly[1].damage = 3;
                        bossJellyObject[1].SetActive(true);
                    }
                    else if (stageLevel == 20)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[0].star = 1;
                        bossJelly[2].star = 1;
                        bossJelly[0].damage = 3;
                        bossJelly[2].damage = 3;
                        bossJellyObject[0].SetActive(true);
                        bossJellyObject[2].SetActive(true);
                    }
                    else if (stageLevel == 30)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[0].star = 1;
                        bossJelly[1].star = 1;
                        bossJelly[2].star = 1;
                        bossJelly[0].damage = 3;
                        bossJelly[1].damage = 3;
                        bossJelly[2].damage = 3;
                        bossJellyObject[0].SetActive(true);
                        bossJellyObject[1].SetActive(true);
                        bossJellyObject[2].SetActive(true);
                    }
                    else if (stageLevel == 40)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[1].star = 5;
                        bossJelly[1].damage = 2;
                        bossJellyObject[1].SetActive(true);
                    }
                    else if (stageLevel == 50)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[0].star = 5;
                        bossJelly[2].star = 5;
                        bossJelly[0].damage = 2;
                        bossJelly[2].damage = 2;
                        bossJellyObject[0].SetActive(true);
                        bossJellyObject[2].SetActive(true);
                    }
                    else if (stageLevel == 60)
                    {
                        _jellyMaker.BossDown();
                        bossJelly[0].star = 5;
                        bossJelly[1].star = 5;
                        bossJelly[2].star = 5;
                        bossJelly[0].damage = 2;
                        bossJelly[1].damage = 2;
                        bossJelly[2].damage = 2;
                        bossJellyObject[0].SetActive(true);
                        bossJellyObject[1].SetActive(true);
                        bossJellyObject[2].SetActive(true);
                    }
                    else
                    {
                        _jellyMaker.MakeJelly();
                    }
                }
                else if (gameMode == 1)
                {
                    StageLevelUp();
                    _jellyMaker.MakeJelly();
                }
                else if (gameMode == 2)
                {
                    // In challenge mode an empty board means the stage is won. Balls are hidden
                    // and gameOver is set, so later ScoreUp calls are ignored.
                    for (int i = 0; i < ball.Length; i++)
                    {
                        if (ball[i].activeSelf)
                        {
                            ball[i].SetActive(false);
                        }
                    }
                    StageModeClear();
                    gameOver = true;
                }
                else if (gameMode > 2)
                {
                    // Battle modes only refill the board, with no wave counter.
                    _jellyMaker.MakeJelly();
                }
            }
            else
            {
                // After a game over the board still refills, without progression.
                _jellyMaker.MakeJelly();
            }
        }
        // Runs on every check, cleared or not, but only in modes 0–2 and while play continues.
        if (leftjelly == 3)
        {
            if (!gameOver && gameMode < 3)
            {
                StartCoroutine("FinishItCheck");
            }
        }
    }
    /// <summary>
    /// Derives ball and AI speed from a battle level. Example: 23 gives levelInt 2, ball speed 6 +
    /// 1.0 + 0.15 = 7.15 and AI speed 0.036 + 0.02 + 0.003 = 0.059. Level 31 gives 7.55, so balls
    /// are held to 7.5.
    /// </summary>
    public void BattleModeLevelSet(int num)
    {
        battleModeNowLevel = num;
        battleModeLevelInt = num / 10;
        battleModeLevel = 6f + battleModeLevelInt * 0.5f + (num % 10) * 0.05f;
        _aiPlayer.speed = 0.036f + battleModeLevelInt * 0.01f + 0.001f * (num % 10);
        Debug.Log("Level" + battleModeLevelInt);
        Debug.Log("Speed" + battleModeLevel);
        Debug.Log("BarSpeed" + _aiPlayer.speed);
        if (battleModeLevel > 7.5f)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 7.5f;
            }
        }
        else
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = battleModeLevel;
            }
        }
    }
    /// <summary>
    /// Levels ending in 9 jump by two, so 9 goes to 11 and 19 to 21, and levels ending in 0 are
    /// skipped.
    /// </summary>
    public void BattleModeLevelUp()
    {
        if (battleModeNowLevel % 10 == 9)
        {
            BattleModeLevelSet(battleModeNowLevel + 2);
            Debug.Log("2");
        }
        else
        {
            BattleModeLevelSet(battleModeNowLevel + 1);
            Debug.Log("1");
        }
    }
    /// <summary>
    /// Shows, for each of the four battle milestones, either the unclaimed bonus marker or its
    /// claimed state, based on BATTLE_REWARD_0..3.
    /// </summary>
    public void BattleBonusSet()
    {
        for (int i = 0; i < 4; i++)
        {
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_REWARD_" + i, 0) == 0)
            {
                battleBonus[i].SetActive(true);
                battleBonusStage[i].SetActive(false);
            }
            else
            {
                battleBonus[i].SetActive(false);
                battleBonusStage[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Configures HUD, jelly-maker height, AI controls and base ball speed for a mode before
    /// StartGame. topContectsBox is indexed by num, so it needs an entry per mode.
    /// </summary>
    public void GameModeSet(int num)
    {
        topContents.SetActive(true);
        upButton.SetActive(false);
        topGameOverZone.SetActive(false);
        gameMode = num;
        // The default jelly-maker height is -0.9; battle modes move it to -0.8.
        jellyMaker.position = Vector3.up * -0.9f;
        aiJoystic[0].SetActive(true);
        aiJoystic[1].SetActive(false);
        for (int i = 0; i < topContectsBox.Length; i++)
        {
            topContectsBox[i].SetActive(false);
        }
        topContectsBox[num].SetActive(true);
        for (int i = 0; i < bestBox.Length; i++)
        {
            bestBox[i].SetActive(false);
        }
        // Only modes 0 and 1 have a best-score box.
        if (num < 2)
        {
            bestBox[num].SetActive(true);
        }
        if (num == 0)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 5f;
            }
            leftBallCanvas.SetActive(false);
        }
        else if (num == 1)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6f;
            }
            leftBallCanvas.SetActive(true);
        }
        else if (num == 2)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6.3f;
            }
            leftBallCanvas.SetActive(false);
            // The 15 flags match the CHALLENGE_REWARD_0..14 keys set in StageModeClear.
            for (int i = 0; i < 15; i++)
            {
                if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CHALLENGE_REWARD_" + i, 0) == 0)
                {
                    challangeBonus[i].SetActive(true);
                    challangeBonusStage[i].SetActive(false);
                }
                else
                {
                    challangeBonus[i].SetActive(false);
                    challangeBonusStage[i].SetActive(true);
                }
            }
        }
        else if (num == 3)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                // The computer battle starts at the saved battle speed, capped at 7.5; the
                // 2-player battle uses a fixed 6.
                _ballControl[i].speed = Mathf.Min(battleModeLevel, 7.5f);
            }
            leftBallCanvas.SetActive(false);
            topContents.SetActive(false);
            upButton.SetActive(true);
            jellyMaker.position = Vector3.up * -0.8f;
            topGameOverZone.SetActive(true);
            aiJoystic[0].SetActive(false);
            aiJoystic[1].SetActive(true);
        }
        else if (num == 4)
        {
            for (int i = 0; i < _ballControl.Length; i++)
            {
                _ballControl[i].speed = 6f;
            }
            leftBallCanvas.SetActive(false);
            topContents.SetActive(false);
            upButton.SetActive(true);
            jellyMaker.position = Vector3.up * -0.8f;
            topGameOverZone.SetActive(true);
        }
    }
    /// <summary>
    /// Shows 30 down to 00, one value per second, then ends the game after 31 ticks whatever balls
    /// remain.
    /// </summary>
    IEnumerator LeftTimeDown()
    {
        leftTime = 30;
        for (int i = 0; i < 31; i++)
        {
            leftTimeLabel.text = leftTime.ToString("D2");
            leftTime--;
            // The check comes after the decrement, so the warning fires on ticks showing 05
            // through 00, six times.
            if (leftTime < 5)
            {
                leftTimeBox.SetTrigger("Count");
                ClockSoundPlay();
            }
            yield return leftTimeDownDelay;
        }
        GameOver();
    }
    /// <summary>
    /// Waits 2 s, recounts the remaining jellies the same way AllClearCheck does, and if three or
    /// fewer remain, enlarges every active ball. BigBallOff cancels the wait when the wave ends
    /// first.
    /// </summary>
    IEnumerator FinishItCheck()
    {
        leftjelly2 = 0;
        yield return finishItDelay;
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                if (rightJellyPool[j][i].activeSelf)
                {
                    leftjelly2 = 4;
                    break;
                }
            }
        }
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 40; i++)
            {
                if (leftJellyPool[j][i].activeSelf)
                {
                    leftjelly2 = 4;
                    break;
                }
            }
        }
        for (int i = 0; i < 40; i++)
        {
            if (rightJellyPool[2][i].activeSelf)
            {
                leftjelly2 += 1;
            }
        }
        for (int i = 0; i < 40; i++)
        {
            if (leftJellyPool[2][i].activeSelf)
            {
                leftjelly2 += 1;
            }
        }
        if (leftjelly2 <= 3)
        {
            finishItDialog.SetActive(true);
            BigBallSoundPlay();
            for (int i = 0; i < _ballControl.Length; i++)
            {
                if (_ballControl[i].gameObject.activeSelf)
                {
                    _ballControl[i].BigBallOn(true);
                }
            }
            // After enlarging, a single remaining ball also triggers item 0 through LeftBallCheck.
            LeftBallCheck();
        }
    }
    /// <summary>
    /// Counts active balls, stopping early once two are found, and activates item 0 only when
    /// exactly one is in play.
    /// </summary>
    void LeftBallCheck()
    {
        leftBallCount = 0;
        for (int i = 0; i < _ballControl.Length; i++)
        {
            if (_ballControl[i].gameObject.activeSelf)
            {
                leftBallCount++;
            }
            if (leftBallCount > 1)
            {
                break;
            }
        }
        if (leftBallCount == 1)
        {
            _playerControl.ItemActive(0);
        }
    }
    /// <summary>
    /// Every second, sets level from the raw score: above 677 (shown 554) gives 4, above 277 (shown
    /// 154) gives 3, any shown points give 2, otherwise 1. It always gives 1 once the game is over.
    /// </summary>
    IEnumerator LevelSet()
    {
        while (true)
        {
            if (!gameOver)
            {
                if (score > 677)
                {
                    level = 4;
                }
                else if (score > 277)
                {
                    level = 3;
                }
                else if (score - 123 > 0)
                {
                    level = 2;

                }
                else
                {
                    level = 1;
                }
            }
            else
            {
                level = 1;
            }
            yield return levelCheckDelay;
        }
    }
    /// <summary>
    /// Ends the game only when no normal, fever or rainbow ball is active. Later groups are checked
    /// only while none has been found.
    /// </summary>
    public void GameOverCheck()
    {
        gameOverCheck = true;
        for (int i = 0; i < ball.Length; i++)
        {
            if (ball[i].activeSelf)
            {
                gameOverCheck = false;
                break;
            }
        }
        if (gameOverCheck)
        {
            for (int i = 0; i < feverBall.Length; i++)
            {
                if (feverBall[i].activeSelf)
                {
                    gameOverCheck = false;
                    break;
                }
            }
        }
        if (gameOverCheck)
        {
            for (int i = 0; i < rainbowBall.Length; i++)
            {
                if (rainbowBall[i].activeSelf)
                {
                    gameOverCheck = false;
                    break;
                }
            }
        }
        if (gameOverCheck)
        {
            GameOver();
        }
    }
    /// <summary>
    /// Ignored if the game is already over. It stops the countdown, 100-ball and ready sequences,
    /// then branches: challenge fail, one battle round point, or a normal end with best-score and
    /// first-play bookkeeping.
    /// </summary>
    public void GameOver()
    {
        if (!gameOver)
        {
            _playerControl.SlowPlay(false);
            battleNextButton.SetActive(false);
            battleStarGetBox.SetActive(false);
            FirstTimeExperienceCheck(gameMode + 2);
            StopCoroutine("Ball100ModeStart");
            StopCoroutine("ReadyStartDialogCoroutine");
            StopCoroutine("LeftTimeDown");
            readyDialog[0].SetActive(false);
            readyDialog[1].SetActive(false);
            if (gameMode == 2)
            {
                _cameraControl.DieShake();
                gameOver = true;
                StageModeFail();
                GameOverSoundPlay();
                if (_uiManager.vibeOn == 1)
                {
                    Handheld.Vibrate();
                }
            }
            else if (gameMode > 2)
            {
                // Each battle round restarts at base speed, undoing SpeedUp.
                speedUpCount = 1;
                for (int i = 0; i < _ballControl.Length; i++)
                {
                    _ballControl[i].speed = gameMode == 4 ? 6f : Mathf.Min(battleModeLevel, 7.5f);
                }

                // A ball that ended below y = 0 scores for index 0, otherwise for index 1. Turning
                // the label off and on again re-runs its enable-time behaviour.
                if (ball[0].transform.position.y < 0)
                {
                    battleScore[0]++;
                    winConfetti[0].SetActive(true);
                    battleScoreLabel[0].gameObject.SetActive(false);
                    battleScoreLabel[0].gameObject.SetActive(true);
                }
                else
                {
                    battleScore[1]++;
                    winConfetti[1].SetActive(true);
                    battleScoreLabel[1].gameObject.SetActive(false);
                    battleScoreLabel[1].gameObject.SetActive(true);
                }
                for (int i = 0; i < battleScoreLabel.Length; i++)
                {
                    battleScoreLabel[i].text = battleScore[i].ToString();
                }
                // Best of three: the match ends when either side reaches 2 round wins; otherwise
                // the next round starts.
                if (battleScore[0] == 2 || battleScore[1] == 2)
                {
                    _cameraControl.DieShake();
                    bestScoreBox.SetActive(true);
                    gameOver = true;
                    _uiManager.GameOver();
                    GameOverSoundPlay();
                    if (gameMode == 3)
                    {
                        // Only the computer battle awards progress. The player wins when the ball
                        // finished above y = 0.
                        if (ball[0].transform.position.y > 0)
                        {
                            win = true;
                            if (battleModeNowLevel < 39)
                            {
                                battleStarGetBox.SetActive(true);
                                // Reward is (levelInt + 2) * 10 / 2. Example: level 25 gives
                                // levelInt 2 and 20 stars.
                                battleRewardStar.text = "x " + ((battleModeLevelInt + 2) * 10 / 2);
                                Ball100Star((battleModeLevelInt + 2) * 10 / 2);
                                battleNextButton.SetActive(true);
                                // Saves the next level as reached, only when it is higher than the
                                // stored one.
                                if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_CLAER_LEVEL", 1) < battleModeNowLevel + 1)
                                {
                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BATTLE_CLAER_LEVEL", battleModeNowLevel + 1);

                                }
                                // Levels 9, 19 and 29 carry one-time bonuses of 250, 500 and 750
                                // stars.
                                if (battleModeNowLevel == 9)
                                {
                                    if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_REWARD_0", 0) == 0)
                                    {
                                        RewardStar(250);
                                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BATTLE_REWARD_0", 1);
                                    }
                                }
                                else if (battleModeNowLevel == 19)
                                {
                                    if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_REWARD_1", 0) == 0)
                                    {
                                        RewardStar(500);
                                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BATTLE_REWARD_1", 1);
                                    }
                                }
                                else if (battleModeNowLevel == 29)
                                {
                                    if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_REWARD_2", 0) == 0)
                                    {
                                        RewardStar(750);
                                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BATTLE_REWARD_2", 1);
                                    }
                                }
                            }
                            else if (battleModeNowLevel == 39)
                            {
                                battleStarGetBox.SetActive(true);
                                battleRewardStar.text = "x " + ((battleModeLevelInt + 2) * 10 / 2);
                                Ball100Star((battleModeLevelInt + 2) * 10 / 2);
                                if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BATTLE_REWARD_3", 0) == 0)
                                {
                                    RewardStar(1000);
                                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BATTLE_REWARD_3", 1);
                                }
                            }
                            StageSet();
                            _googlePlayManager.BattleAchievementSet(battleModeLevelInt);
                        }
                        else
                        {
                            StageSet();
                            _googlePlayManager.BattleAchievementSet(battleModeLevelInt);
                            win = false;
                        }
                    }
                }
                else
                {
                    // Round decided but match continues, so the next serve starts.
                    WinSoundPlay();
                    StartCoroutine("BattleModeStart");
                }
            }
            else
            {
                if (gameMode == 0)
                {
                    // Endless mode records the best score and offers the share bonus until
                    // claimed. On the first play it logs a new-user event and overwrites
                    // FIRST_TIME_DATE with "null".
                    BestScoreSet();
                    if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("SHARE", false) == false)
                    {
                        shareDialog.SetActive(true);
                    }
                    if (firstTime)
                    {
                        firstTime = false;
                        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FIRST_TIME_DATE", "null");
                        googleAnalytics.LogEvent("NewUserExperience", "NewUserPlayOnce", "NewUserPlayOnce", 1);
                    }
                }
                _cameraControl.DieShake();
                bestScoreBox.SetActive(true);
                gameOver = true;
                _uiManager.GameOver();
                GameOverSoundPlay();
            }
        }
    }
    /// <summary>
    /// Acts only while the share dialog is visible. One second later it grants 50 stars once and
    /// saves SHARE so the dialog is not offered again.
    /// </summary>
    public void ShareOn()
    {
        if (shareDialog.activeSelf)
        {
            StartCoroutine(ShareOnCoroutine());
        }
    }
    IEnumerator ShareOnCoroutine()
    {
        yield return new WaitForSeconds(1);
        shareDialog.SetActive(false);
        RewardStar(50);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("SHARE", true);
    }
    /// <summary>
    /// Loads BEST_SCORE (default 123, i.e. 0 shown) and replaces it with the current score only in
    /// endless mode when higher. It hides the box while the best is 0 and reports the shown value
    /// to leaderboards and achievements.
    /// </summary>
    public void BestScoreSet()
    {
        bestScoreBox.SetActive(true);
        bestScore = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BEST_SCORE", 123);
        if (gameMode == 0)
        {
            if (score > bestScore)
            {
                bestScore = score;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BEST_SCORE", bestScore);
            }
        }
        bestScoreLabel.text = (bestScore - 123).ToString();
        if (bestScore - 123 == 0)
        {
            bestScoreBox.SetActive(false);
        }
        _googlePlayManager.HighScoreReport(bestScore - 123);
        _googlePlayManager.EndelssAchievementSet(bestScore - 123);
    }
    /// <summary>
    /// Spends stars to jump ahead in endless mode. The target wave and cost depend on
    /// _uiManager.maxWave. On success the board is cleared and refilled, score is set to the stored
    /// wave score, and the countdown runs. Without enough stars, a warning and the not-enough-stars
    /// window appear.
    /// </summary>
    public void SkipWave()
    {
        if (_uiManager.maxWave < 10)
        {
            // Below wave 10 the cost is (maxWave - 5) * 5 and play resumes at wave 5. Example:
            // maxWave 8 costs 15 stars.
            if (star - 123 >= (_uiManager.maxWave - 5) * 5)
            {
                waveWindow.MoveOut();
                _uiManager.DelayResume();
                _uiManager.openWindow = 3;
                _playerControl.Press(true);
                // Setting one below the target and calling ScoreUp adds the final point and
                // refreshes every label in one step, as long as the game is not over.
                score = _uiManager.waveScore - 1;
                stageLevel = 5;
                ScoreUp();
                StarUp(-(_uiManager.maxWave - 5) * 5);
                stageLevelLabel.text = StringManager.currentString[2] + " " + stageLevel;
                // Only kinds 0 and 1 are hidden here; kind-2 jellies left on the board stay
                // active.
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (rightJellyPool[j][i].activeSelf)
                        {
                            rightJellyPool[j][i].SetActive(false);
                        }
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (leftJellyPool[j][i].activeSelf)
                        {
                            leftJellyPool[j][i].SetActive(false);
                        }
                    }
                }
                _jellyMaker.MakeJelly();
                StartCoroutine("SkipWaveCoroutine");
                _uiManager.FeverStartWindow();
            }
            else
            {
                shopAudio.PlayOneShot(warningSound);
                StartCoroutine(NoStarCoroutine());
                _shopManager.notEnoughMoneyWindow.gameObject.SetActive(true);
                _shopManager.notEnoughMoneyWindow.MoveIn();
                _uiManager.blackImage[8].SetActive(true);
                _uiManager.openWindow = 34;
            }
        }
        else
        {
            // From wave 10 on, integer halves are used: maxWave 15 costs 7 * 5 = 35 stars and
            // resumes at wave 7.
            if (star - 123 >= (_uiManager.maxWave / 2) * 5)
            {
                waveWindow.MoveOut();
                _uiManager.DelayResume();
                _uiManager.openWindow = 3;
                _playerControl.Press(true);
                score = _uiManager.waveScore - 1;
                stageLevel = _uiManager.maxWave / 2;
                ScoreUp();
                StarUp(-(_uiManager.maxWave / 2) * 5);
                stageLevelLabel.text = StringManager.currentString[2] + " " + stageLevel;
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (rightJellyPool[j][i].activeSelf)
                        {
                            rightJellyPool[j][i].SetActive(false);
                        }
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        if (leftJellyPool[j][i].activeSelf)
                        {
                            leftJellyPool[j][i].SetActive(false);
                        }
                    }
                }
                _jellyMaker.MakeJelly();
                StartCoroutine("SkipWaveCoroutine");
                _uiManager.FeverStartWindow();
            }
            else
            {
                shopAudio.PlayOneShot(warningSound);
                StartCoroutine(NoStarCoroutine());
                _shopManager.notEnoughMoneyWindow.gameObject.SetActive(true);
                _shopManager.notEnoughMoneyWindow.MoveIn();
                _uiManager.blackImage[8].SetActive(true);
                _uiManager.openWindow = 34;
            }
        }
    }
    /// <summary>
    /// Flashes the skip price red for 0.5 s, then restores white.
    /// </summary>
    IEnumerator NoStarCoroutine()
    {
        skipStar.color = Color.red;
        skipStarLabel.color = Color.red;
        yield return warningDelay;
        skipStar.color = Color.white;
        skipStarLabel.color = Color.white;
    }
    /// <summary>
    /// Runs only the ready/start dialogs and sounds. Balls are not launched here.
    /// </summary>
    IEnumerator SkipWaveCoroutine()
    {
        yield return battleStartDelay;
        readyDialog[0].SetActive(true);
        ReadySoundPlay();
        yield return battleStartDelay;
        yield return battleStartDelay;
        yield return battleStartDelay;
        readyDialog[0].SetActive(false);
        startDialog[0].SetActive(true);
        StartSoundPlay();
        yield return battleStartDelay;
        startDialog[0].SetActive(false);
    }
    /// <summary>
    /// Every sound method plays through the shared _audioSource with PlayOneShot, so clips overlap
    /// rather than cutting each other off.
    /// </summary>
    public void PopSoundPlay()
    {
        _audioSource.PlayOneShot(popSound);
    }
    public void BallChangeSoundPlay()
    {
        _audioSource.PlayOneShot(ballChangeSound);
    }
    /// <summary>
    /// num indexes itemSound directly, so it must be within that array.
    /// </summary>
    public void ItemSoundPlay(int num)
    {
        _audioSource.PlayOneShot(itemSound[num]);
    }
    public void BulletSoundPlay()
    {
        _audioSource.PlayOneShot(bulletSound);
    }
    public void GameOverSoundPlay()
    {
        _audioSource.PlayOneShot(gameOverSound);
    }
    public void ReviveSoundPlay()
    {
        _audioSource.PlayOneShot(reviveSound);
    }
    public void JellyMakeSoundPlay()
    {
        _audioSource.PlayOneShot(jellyMakeSound);
    }
    public void LaserSoundPlay()
    {
        _audioSource.PlayOneShot(laserSound);
    }
    public void WaterDropSoundPlay()
    {
        _audioSource.PlayOneShot(waterDropSound);
    }
    public void SparkSoundPlay()
    {
        _audioSource.PlayOneShot(sparkSound);
    }
    public void FeverSoundPlay()
    {
        _audioSource.PlayOneShot(feverSound);
    }
    public void StarStartSoundPlay()
    {
        _audioSource.PlayOneShot(starStartSound);
    }
    public void StarEndSoundPlay()
    {
        _audioSource.PlayOneShot(starEndSound);
    }
    public void BigBallSoundPlay()
    {
        _audioSource.PlayOneShot(bigBallSound);
    }
    public void WindowSoundPlay()
    {
        _audioSource.PlayOneShot(windowSound);
    }
    public void BuySoundPlay()
    {
        _audioSource.PlayOneShot(buySound);
    }
    public void WarningSoundPlay()
    {
        _audioSource.PlayOneShot(warningSound);
    }
    public void CloseSoundPlay()
    {
        _audioSource.PlayOneShot(closeSound);
    }
    public void CountSoundPlay()
    {
        _audioSource.PlayOneShot(countSound);
    }
    public void PuffSoundPlay()
    {
        _audioSource.PlayOneShot(puffSound);
    }
    public void JellyDownSoundPlay()
    {
        _audioSource.PlayOneShot(jellyDownSound);
    }
    public void BossDamageSoundPlay()
    {
        _audioSource.PlayOneShot(bossDamageSound);
    }
    public void ClockSoundPlay()
    {
        _audioSource.PlayOneShot(clockSound);
    }
    public void ConfettiSoundPlay()
    {
        _audioSource.PlayOneShot(confettiSound);
    }
    public void ReadySoundPlay()
    {
        _audioSource.PlayOneShot(readySound);
    }
    public void StartSoundPlay()
    {
        _audioSource.PlayOneShot(startSound);
    }
    public void WinSoundPlay()
    {
        _audioSource.PlayOneShot(winSound);
    }
    public void TapSoundPlay()
    {
        _audioSource.PlayOneShot(tapSound);
    }
}
