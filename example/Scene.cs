// The host's part of the game's one scene, as Unity's scene file and inspector would give it: one object per
// manager with its tag, the objects that must be the same joined, prefabs for the pools, and the scene data in
// its plainest form. Every other field the code reads gets a blank placeholder (Fill).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GameManager gameManager;
    public UIManager uiManager;
    public ShopManager shopManager;
    public PlayerControl playerControl;
    public JellyMaker jellyMaker;
    public StageJellyMaker stageJellyMaker;
    public StringManager stringManager;
    public IAPManager iapManager;
    public VelrovoDoor velrovoDoor;
    public AIPlayer aiPlayer;
    public TitleBounce titleBounce;

    static readonly Color[] palette = { new Color(1f, 0.3f, 0.3f), new Color(1f, 0.85f, 0.2f), new Color(0.3f, 0.85f, 0.3f), new Color(0.3f, 0.5f, 1f) };
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        { "blackImage", 9 }, { "stageLock", 300 }, { "stageLevelNumLabel", 300 }, { "stage10Lock", 30 },
        { "battleLevelLock", 42 }, { "challangeBonus", 15 }, { "challangeBonusStage", 15 }, { "battleBonus", 4 },
        { "battleBonusStage", 4 }, { "rewardBox", 7 }, { "topBox", 5 }, { "topContectsBox", 5 }, { "itemSound", 6 },
        { "bonusScore", 6 }, { "bonusNumCount", 4 }, { "firstTutorialObject", 4 }, { "tutorialCircleColor", 4 },
        { "optionToggle", 3 }, { "PlayerControl.price", 3 }, { "IAPManager.price", 4 }, { "free", 3 }, { "slowItemToggle", 6 },
        { "itemStarImgae", 3 }, { "itemStarText0", 3 }, { "itemStarText1", 3 }, { "itemGauge", 6 },
        { "ballLock", 20 }, { "ballPrice", 20 }, { "ballBox", 20 }, { "ballSprite", 20 }, { "buyBallEffect", 20 },
        { "barLock", 9 }, { "barPrice", 9 }, { "barBox", 9 }, { "barSprite", 9 }, { "buyBarEffect", 9 },
        { "description", 9 }, { "gameBar", 9 }, { "buyDescription", 9 }, { "ballBuyLock", 17 }, { "barBuyLock", 6 },
        { "cbkStrikng", 292 }, { "languageOff", 16 }, { "ballImage", 20 }, { "itemSprite", 6 }, { "JellyMaker.makePos", 4 },
        { "jellyMoveBoxTransform", 3 }, { "circleColor", 4 }, { "bossStar", 5 }, { "ballSplash", 3 }
    };
    static readonly HashSet<string> shownAtStart = new HashSet<string>
    {
        "gameoverWindowContents", "stageLock", "stage10Lock", "battleLevelLock", "ballLock", "barLock", "ballBuyLock", "barBuyLock"
    };
    // Labels that sit in windows the title does not show (the stage list, the localized captions).
    static readonly HashSet<string> inClosedWindows = new HashSet<string> { "stageLevelNumLabel", "cbkStrikng" };
    readonly Dictionary<Type, Component> managers = new Dictionary<Type, Component>();
    readonly Queue<Component> unfilled = new Queue<Component>();

    public Scene()
    {
        gameManager = Manager<GameManager>("GameManager", "GameManager");
        uiManager = Manager<UIManager>("UIManager", "UIManager");
        shopManager = Manager<ShopManager>("ShopManager", "ShopManager");
        stageJellyMaker = Manager<StageJellyMaker>("StageJellyMaker", "StageJellyMaker");
        playerControl = Manager<PlayerControl>("Player", "Player");
        jellyMaker = Manager<JellyMaker>("JellyMaker");
        stringManager = Manager<StringManager>("StringManager");
        iapManager = Manager<IAPManager>("IAPManager");
        velrovoDoor = Manager<VelrovoDoor>("VelrovoDoor");
        titleBounce = Manager<TitleBounce>("TitleBounce");
        Manager<VelrovoIABManager>("VelrovoIABManager");
        Camera camera = Manager<Camera>("Main Camera", "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CameraControl>();
        managers[typeof(CameraControl)] = camera.GetComponent<CameraControl>();

        BuildPlayers();
        BuildBalls();
        BuildJellies();
        BuildPrefabs();
        BuildZones();
        BuildData();

        Fill(gameManager);
        while (unfilled.Count > 0)
        {
            Fill(unfilled.Dequeue());
        }
        gameManager.gameOver = true;
        uiManager.logoImage.color = new Color(1, 1, 1, 0);
        uiManager.musicManager.enabled = false;
        uiManager.ballBuyWindow = shopManager.buyBallWindow.gameObject;
        uiManager.barBuyWindow = shopManager.buyBarWindow.gameObject;
        gameManager.waveWindow = uiManager.waveWindow;
    }

    T Manager<T>(string name, string tag = "Untagged") where T : Component
    {
        T component = Make<T>(name, true);
        component.tag = tag;
        managers[typeof(T)] = component;
        unfilled.Enqueue(component);
        return component;
    }

    static T Make<T>(string name, bool active, Transform parent = null) where T : Component
    {
        return (T)Make(typeof(T), name, active, parent);
    }

    static Component Make(Type type, string name, bool active, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (type.Namespace == "UnityEngine.UI" || type == typeof(GAui))
        {
            go.AddComponent<RectTransform>();
        }
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return type == typeof(Transform) ? go.transform : go.AddComponent(type);
    }

    static GameObject Child(GameObject parent, string name, float x, float y, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    void BuildPlayers()
    {
        playerControl.transform.position = new Vector3(0, -3.5f);
        playerControl._boxCollider = playerControl.gameObject.AddComponent<BoxCollider2D>();
        playerControl._boxCollider.size = new Vector2(1.3f, 0.25f);
        playerControl._spriteRenderer = shopManager.barObject = playerControl.gameObject.AddComponent<SpriteRenderer>();
        float[] shootX = { -0.3f, 0.3f, -0.6f, 0.6f };
        playerControl.shootPos = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            playerControl.shootPos[i] = Child(playerControl.gameObject, "ShootPos_" + i, shootX[i], 0.125f).transform;
        }
        gameManager.feverBallShootPos = playerControl.feverBallShootPos = Child(playerControl.gameObject, "FeverBallShootPos", 0, 0.125f).transform;
        GameObject upPlayer = Make<BoxCollider2D>("UpPlayer", false).gameObject;
        upPlayer.tag = "Player";
        shopManager.barObject2 = upPlayer.AddComponent<SpriteRenderer>();
        upPlayer.transform.position = new Vector3(0, 3.1f);
        aiPlayer = Make<AIPlayer>("AIJoystick", false);
        aiPlayer.upPlayer = upPlayer;
        gameManager.aiJoystic = new[] { new GameObject("Joystick"), aiPlayer.gameObject };
        gameManager._aiPlayer = aiPlayer;
        gameManager.upPlayer = playerControl.upPlayer = upPlayer;
        gameManager.player = playerControl.gameObject;
        gameManager.jellyMaker = jellyMaker.transform;
        playerControl.laser = Lasers("Laser", 2);
        playerControl.supperLaser = Lasers("SuperLaser", 2);
    }

    GameObject[] Lasers(string name, int count)
    {
        var lasers = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            LaserControl laser = Make<LaserControl>(name + "_" + i, false);
            laser.player = playerControl.transform;
            laser.laser = Child(laser.gameObject, name + "Beam_" + i, 0, 4f, false);
            laser.laser.tag = "Laser";
            laser.destroyer = laser.laser.AddComponent<BoxCollider2D>();
            lasers[i] = laser.gameObject;
            unfilled.Enqueue(laser);
        }
        return lasers;
    }

    BallControl Ball(string name, bool rainbow, bool fever)
    {
        BallControl ball = Make<BallControl>(name, false);
        ball.tag = "Ball";
        ball.rainbow = rainbow;
        ball.fever = fever;
        ball.ballColor = palette;
        ball._rigidbody = ball.gameObject.AddComponent<Rigidbody2D>();
        ball._spriteRenderer = ball.gameObject.AddComponent<SpriteRenderer>();
        ball.gameObject.AddComponent<BoxCollider2D>();
        return ball;
    }

    BallControl[] Balls(string name, int count, bool rainbow, bool fever)
    {
        var balls = new BallControl[count];
        for (int i = 0; i < count; i++)
        {
            balls[i] = Ball(name + "_" + i, rainbow, fever);
        }
        return balls;
    }

    void BuildBalls()
    {
        BallControl[] balls = Balls("Ball", 10, false, false);
        gameManager._ballControl = balls;
        gameManager.ball = balls.Select(b => b.gameObject).ToArray();
        shopManager.ballObjcet = balls.Select(b => b._spriteRenderer).ToArray();
        gameManager.ballRigidbody = playerControl.ball = balls.Select(b => b._rigidbody).ToArray();
        gameManager.startBall = new[] { gameManager.ballRigidbody[0], gameManager.ballRigidbody[1] };
        aiPlayer.ball = gameManager.ball[0].transform;
        BallControl[] feverBalls = Balls("FeverBall", 5, false, true);
        gameManager.feverBall = feverBalls.Select(b => b.gameObject).ToArray();
        playerControl.feverBall = feverBalls.Select(b => b._rigidbody).ToArray();
        BallControl[] rainbowBalls = Balls("RainbowBall", 3, true, false);
        gameManager.rainbowBall = rainbowBalls.Select(b => b.gameObject).ToArray();
        playerControl.rainbowBall = rainbowBalls.Select(b => b._rigidbody).ToArray();
        playerControl.gameOverBall = Ball("TitleBall", false, false)._rigidbody;
    }

    void BuildJellies()
    {
        var moveBoxes = new Transform[3];
        string[] boxNames = { "LeftJellyBox", "RightJellyBox", "BossBox" };
        for (int i = 0; i < 3; i++)
        {
            moveBoxes[i] = new GameObject(boxNames[i]).transform;
        }
        moveBoxes[2].localPosition = new Vector3(5.5f, 0);
        gameManager.jellyMoveBox = jellyMaker.jellyMoveBoxTransform = moveBoxes;
        jellyMaker.jellyMoveBox = new[] { moveBoxes[0].gameObject, moveBoxes[1].gameObject };
        jellyMaker.jellyMoveBoxAnimator = new[] { moveBoxes[0].gameObject.AddComponent<Animator>(), moveBoxes[1].gameObject.AddComponent<Animator>() };
        jellyMaker.makePos = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            jellyMaker.makePos[i] = Make<Transform>("JellyMaker.makePos[" + i + "]", true);
            jellyMaker.makePos[i].position = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, 1f + i * 0.5f);
        }
        jellyMaker.jellyBox = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            JellyMakeHelper helper = Make<JellyMakeHelper>("JellyBox_" + i, false);
            helper.first = new[] { Child(helper.gameObject, "First", 0, 0).transform };
            helper.second = new[] { Child(helper.gameObject, "Second", 0, 0).transform };
            helper.third = new[] { Child(helper.gameObject, "Third_0", -0.4f, 0).transform, Child(helper.gameObject, "Third_1", 0.4f, 0).transform };
            helper.fourth = new[] { Child(helper.gameObject, "Fourth", 0, 0).transform };
            jellyMaker.jellyBox[i] = helper.gameObject;
            unfilled.Enqueue(helper);
        }
        gameManager.bossJellyObject = new GameObject[3];
        gameManager.bossJelly = new BossControl[3];
        for (int i = 0; i < 3; i++)
        {
            BossControl boss = Make<BossControl>("Boss_" + i, false, moveBoxes[2]);
            boss.tag = "Boss";
            boss.transform.localPosition = new Vector3(-6.7f + i * 1.2f, 2.5f);
            boss.gameObject.AddComponent<BoxCollider2D>();
            gameManager.bossJellyObject[i] = boss.gameObject;
            gameManager.bossJelly[i] = boss;
        }
        gameManager.leftJellyPrefab = new GameObject[3];
        gameManager.rightJellyPrefab = new GameObject[3];
        for (int size = 0; size < 3; size++)
        {
            gameManager.leftJellyPrefab[size] = JellyPrefab(size, false);
            gameManager.rightJellyPrefab[size] = JellyPrefab(size, true);
        }
    }

    GameObject JellyPrefab(int size, bool right)
    {
        JellyControl jelly = Make<JellyControl>("Jelly", false);
        GameObject go = jelly.gameObject;
        go.tag = "Jelly";
        go.AddComponent<BoxCollider2D>();
        jelly.jellyCode = size;
        jelly.right = right;
        jelly._spriteRenderer = go.AddComponent<SpriteRenderer>();
        jelly._animator = go.AddComponent<Animator>();
        jelly.jellyColor = palette;
        jelly.starColor = palette;
        jelly.makePos = new[] { Child(go, "MakePos_0", -0.3f, 0).transform, Child(go, "MakePos_1", 0.3f, 0).transform };
        jelly.star = Child(go, "Star", 0, 0, false).AddComponent<SpriteRenderer>();
        jelly.item = Child(go, "Item", 0, 0, false).AddComponent<SpriteRenderer>();
        jelly.jellyOutLine = Child(go, "OutLine", 0, 0, false);
        jelly.jellyOutLine2 = Child(go, "OutLine2", 0, 0, false).AddComponent<SpriteRenderer>();
        jelly.itemSprite = Sprites("ItemSprite", 6);
        return EngineHost.Prefab(go);
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite { name = name + "_" + i };
        }
        return sprites;
    }

    static GameObject Effect(string name, float seconds)
    {
        RealTimeEffectManager effect = Make<RealTimeEffectManager>(name, false);
        effect._leftTime = seconds;
        return EngineHost.Prefab(effect.gameObject);
    }

    static GameObject[] Effects(string name, int count)
    {
        var effects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            effects[i] = Effect(name, 0.5f);
        }
        return effects;
    }

    static StarControl Star(string name, bool active)
    {
        StarControl star = Make<StarControl>(name, active);
        star._rigidbody = star.gameObject.AddComponent<Rigidbody2D>();
        star._spriteRenderer = star.gameObject.AddComponent<SpriteRenderer>();
        return star;
    }

    void BuildPrefabs()
    {
        gameManager.jellyEffectPrefab = Effects("JellyEffect", 4);
        gameManager.ballChangeEffectPrefab = Effects("BallChangeEffect", 4);
        gameManager.ballSparkEffectPrefab = Effects("BallSparkEffect", 5);
        gameManager.puffPrefab = Effect("Puff", 0.5f);
        gameManager.bossEffectPrefab = Effect("BossEffect", 0.5f);
        GameObject bullet = Effect("Bullet", 2f);
        bullet.tag = "Bullet";
        bullet.AddComponent<BoxCollider2D>();
        gameManager.bulletPrefab = bullet;
        ItemControl item = Make<ItemControl>("Item", false);
        item.tag = "Item";
        item.gameObject.AddComponent<BoxCollider2D>();
        item._rigidbody = item.gameObject.AddComponent<Rigidbody2D>();
        item._spriteRenderer = item.gameObject.AddComponent<SpriteRenderer>();
        item.itemSprite = Sprites("ItemSprite", 6);
        item.speed = 2f;
        gameManager.itemPrefab = EngineHost.Prefab(item.gameObject);
        gameManager.starPrefab = EngineHost.Prefab(Star("Star", false).gameObject);
        gameManager.bossStar = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            gameManager.bossStar[i] = Star("BossStar_" + i, false).gameObject;
        }
    }

    void BuildZones()
    {
        GameOverZone water = Make<GameOverZone>("Water", true);
        water.transform.position = new Vector3(0, -4.6f);
        water.gameObject.AddComponent<BoxCollider2D>();
        unfilled.Enqueue(water);
        GameOverZone top = Make<GameOverZone>("TopZone", false);
        top.up = true;
        top.transform.position = new Vector3(0, 4.6f);
        top.gameObject.AddComponent<BoxCollider2D>();
        unfilled.Enqueue(top);
        gameManager.topGameOverZone = top.gameObject;
        GameObject destroyer = Make<BoxCollider2D>("JellyDestroyer", true).gameObject;
        destroyer.tag = "JellyDestroyer";
        destroyer.AddComponent<JellyDestroyer>();
    }

    void BuildData()
    {
        stageJellyMaker.firstJellyPos = Grid("FirstJellyPos", 35, 2.5f);
        stageJellyMaker.secondJellyPos = Grid("SecondJellyPos", 40, 1.5f);
        stageJellyMaker.thirdJellyPos = Grid("ThirdJellyPos", 40, 0.5f);
        stageJellyMaker.stageNum0 = new StageNum[300];
        stageJellyMaker.stageNum1 = new StageNum[300];
        stageJellyMaker.stageNum2 = new StageNum[300];
        stageJellyMaker.stageNum3 = new StageNum[300];
        for (int i = 0; i < 300; i++)
        {
            stageJellyMaker.stageNum0[i] = new StageNum { jellyNum = new[] { 75 + i % 20 } };
            stageJellyMaker.stageNum1[i] = new StageNum { jellyNum = new[] { 95 + i % 20 } };
            stageJellyMaker.stageNum2[i] = new StageNum { jellyNum = i % 2 == 0 ? new int[0] : new[] { 40 + i % 30 } };
            stageJellyMaker.stageNum3[i] = new StageNum { jellyNum = new int[0] };
        }
        shopManager.ballPrice = new int[20];
        shopManager.barPrice = new int[9];
        for (int i = 0; i < 20; i++)
        {
            shopManager.ballPrice[i] = i * 50;
        }
        for (int i = 0; i < 9; i++)
        {
            shopManager.barPrice[i] = i * 100;
        }
        shopManager.defaultColor = Color.gray;
        iapManager.cbking_iap = new ShopData[4];
        string[] storePrices = { "$2.00", "$3.00", "$5.00", "$10.00" };
        for (int i = 0; i < 4; i++)
        {
            iapManager.cbking_iap[i] = Make<ShopData>("cbking_iap_0" + (i + 1), true);
            iapManager.cbking_iap[i].itemId = "cbking_iap_0" + (i + 1);
            UnityPlayerActivity.current.storePrices["cbking_iap_0" + (i + 1)] = storePrices[i];
        }
        Texts();
    }

    static Transform[] Grid(string name, int count, float top)
    {
        var positions = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            positions[i] = Make<Transform>(name + "[" + i + "]", true);
            positions[i].position = new Vector3(-2f + (i % 8) * 0.55f, top - (i / 8) * 0.4f);
        }
        return positions;
    }

    void Texts()
    {
        var en = new Dictionary<int, string> { { 2, "WAVE" }, { 3, "STAGE" }, { 4, "SCORE" }, { 244, "YOU LOSE" }, { 245, "YOU WIN" }, { 246, "GAME OVER" }, { 285, "Gold" }, { 288, "Platinum" }, { 291, "Diamond" } };
        var ko = new Dictionary<int, string> { { 2, "웨이브" }, { 3, "단계" }, { 4, "점수" }, { 244, "패배" }, { 245, "승리" }, { 246, "게임 오버" }, { 285, "골드" }, { 288, "플래티넘" }, { 291, "다이아몬드" } };
        for (int i = 19; i <= 44; i++)
        {
            en[i] = i < 36 ? "Ball " + (i - 18) : "Bar " + (i - 35);
            ko[i] = i < 36 ? "공 " + (i - 18) : "막대 " + (i - 35);
        }
        foreach (FieldInfo field in typeof(StringManager).GetFields())
        {
            if (field.FieldType == typeof(string[]))
            {
                var table = new string[292];
                for (int i = 0; i < table.Length; i++)
                {
                    Dictionary<int, string> texts = field.Name == "EN" ? en : field.Name == "KO" ? ko : null;
                    table[i] = texts != null && texts.TryGetValue(i, out string text) ? text : string.Empty;
                }
                field.SetValue(stringManager, table);
            }
        }
    }

    // Blank placeholders for every public field still unset; a field of a manager's type joins that manager.
    void Fill(Component component)
    {
        Type type = component.GetType();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.DeclaringType.Namespace != null || field.FieldType == typeof(string))
            {
                continue;
            }
            string key = type.Name + "." + field.Name;
            object value = field.GetValue(component);
            if (field.FieldType.IsArray)
            {
                Type element = field.FieldType.GetElementType();
                var array = value as Array;
                if (array == null)
                {
                    array = Array.CreateInstance(element, lengths.TryGetValue(key, out int n) || lengths.TryGetValue(field.Name, out n) ? n : 2);
                    field.SetValue(component, array);
                }
                Transform window = inClosedWindows.Contains(field.Name) ? Make<Transform>(key, false) : null;
                for (int i = 0; i < array.Length; i++)
                {
                    if (element == typeof(Color))
                    {
                        array.SetValue(palette[i % palette.Length], i);
                    }
                    else if (element == typeof(string) && array.GetValue(i) == null)
                    {
                        array.SetValue(string.Empty, i);
                    }
                    else if (!element.IsValueType && array.GetValue(i) == null)
                    {
                        array.SetValue(Placeholder(element, key + "[" + i + "]", field.Name), i);
                        if (window != null)
                        {
                            ((Component)array.GetValue(i)).transform.SetParent(window);
                        }
                    }
                }
            }
            else if (!field.FieldType.IsValueType && (value == null || value is UnityEngine.Object o && !o))
            {
                field.SetValue(component, Placeholder(field.FieldType, key, field.Name));
            }
        }
    }

    object Placeholder(Type type, string name, string field)
    {
        if (type == typeof(GameObject))
        {
            var go = new GameObject(name);
            go.SetActive(shownAtStart.Contains(field));
            return go;
        }
        if (managers.TryGetValue(type, out Component manager))
        {
            return manager;
        }
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Namespace == null && type != typeof(GAui))
        {
            Component created = Make(type, type.Name, true);
            managers[type] = created;
            unfilled.Enqueue(created);
            return created;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Make(type, name, type != typeof(GAui));
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }
}
