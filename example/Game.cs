// The host: starts the app on the scene, runs Unity's player loop, and takes the typed commands a player's
// touches and the scene's buttons would give, printing what each did. While the app is paused no frame runs:
// a wait is the phone's real time passing in the background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    public static RewardServer rewardServer;
    public Scene scene;
    bool paused;

    // A start of the app. A fresh device has no saved prefs and a store with nothing owed.
    public Game(int seed = 1, bool freshDevice = true)
    {
        EngineHost.Reset();
        if (freshDevice)
        {
            ObscuredPrefs.DeleteAll();
            UnityPlayerActivity.current = new UnityPlayerActivity();
        }
        // A new process: the game's static pools start empty.
        foreach (FieldInfo field in typeof(GameManager).GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            foreach (IList pool in field.GetValue(null) is IList[] pools ? pools : new[] { (IList)field.GetValue(null) })
            {
                pool.Clear();
            }
        }
        UnityEngine.Random.InitState(seed);
        if (rewardServer == null)
        {
            rewardServer = new RewardServer();
            WWW.hostAddresses["rewards.example:33364"] = rewardServer.address;
        }
        scene = new Scene();
        EngineHost.Load();
    }

    // The reward server grants stars to this device's user (the last 12 characters of its id).
    public void GrantRewardStars(int stars)
    {
        string id = SystemInfo.deviceUniqueIdentifier;
        rewardServer.Grant(id.Substring(id.Length - 12), stars);
    }

    // Runs one command and returns what it printed (it is printed as well).
    public string Run(string line)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        finally
        {
            Console.SetOut(console);
        }
        console.Write(output.ToString());
        return output.ToString();
    }

    void Execute(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "wait":
                if (paused)
                {
                    System.Threading.Thread.Sleep((int)(Number(words[1]) * 1000));
                }
                else
                {
                    EngineHost.RunSeconds(Number(words[1]));
                }
                Console.WriteLine("waited " + words[1] + " s");
                break;
            case "key":
                Input.PressKey(KeyCode.Escape);
                EngineHost.RunFrame();
                Console.WriteLine("key escape");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                Console.WriteLine("mouse at " + Input.mousePosition);
                break;
            case "touch":
                Input.touches.Clear();
                for (int i = 1; i + 1 < words.Length; i += 2)
                {
                    Input.touches.Add(new Touch { position = new Vector2(Number(words[i]), Number(words[i + 1])) });
                }
                Console.WriteLine(Input.touchCount + " touches");
                break;
            case "hit":
                EngineHost.Collide(Named(words[1]), Named(words[2]));
                Console.WriteLine(words[1] + " hit " + words[2]);
                break;
            case "enter":
                Named(words[1]).transform.position = Named(words[2]).transform.position;
                EngineHost.Trigger(Named(words[1]), Named(words[2]));
                Console.WriteLine(words[1] + " entered " + words[2]);
                break;
            case "pause":
            case "resume":
                paused = words[0] == "pause";
                SendToAll("OnApplicationPause", paused);
                Console.WriteLine(words[0] == "pause" ? "app paused" : "app resumed");
                break;
            case "quit":
                EngineHost.Quit();
                Console.WriteLine("app closed");
                break;
            case "screen":
                Screen();
                break;
            case "show":
                foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(words[1])))
                {
                    Console.WriteLine(go.name + " at " + (Vector2)go.transform.position);
                }
                break;
            case "get":
                Get(words[1]);
                break;
            case "toggle":
                Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : -1);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static GameObject Named(string name)
    {
        GameObject go = EngineHost.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return go;
    }

    static void SendToAll(string message, object argument)
    {
        foreach (GameObject go in EngineHost.Objects)
        {
            EngineHost.SendAll(go, message, argument);
        }
    }

    // The first component of that type in the scene, active or not, as a button bound in the scene would name it.
    public static Component Find(string typeName)
    {
        foreach (GameObject go in EngineHost.Objects)
        {
            foreach (Component c in EngineHost.Components(go))
            {
                if (c.GetType().Name == typeName)
                {
                    return c;
                }
            }
        }
        throw new ArgumentException("no " + typeName + " in the scene");
    }

    static void Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        if (parts[0] == "VelrovoGoogleIAB" || parts[0] == "VelrovoIABManager" || target == "IAPManager.RecoveryPurchase")
        {
            Console.WriteLine("refused: " + target + " is the store's answer, and only the store gives it");
            return;
        }
        Component component = Find(parts[0]);
        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        ParameterInfo[] parameters = method.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        }
        Console.WriteLine("call " + target + "(" + string.Join(", ", args) + ")");
        method.Invoke(component, values);
    }

    // Type.member: that field or property of the first object of that type.
    static object Member(string target)
    {
        string[] parts = target.Split('.');
        Component component = Find(parts[0]);
        Type type = component.GetType();
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = type.GetField(parts[1], flags);
        return field != null ? field.GetValue(component) : type.GetProperty(parts[1], flags).GetValue(component);
    }

    static void Get(string target)
    {
        object value = Member(target);
        string text = value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>().Select(Shown)) + "]" : Shown(value);
        Console.WriteLine(target + " = " + text);
    }

    // A player's tap on a toggle: it flips and shows its new state.
    static void Tap(string target, int index)
    {
        object value = Member(target);
        var toggle = (Toggle)(index < 0 ? value : ((Array)value).GetValue(index));
        toggle.isOn = !toggle.isOn;
        Console.WriteLine(target + (index < 0 ? "" : " " + index) + " = " + Shown(toggle));
    }

    // A label by its text, an object by whether it is shown, a value as it is.
    static string Shown(object value)
    {
        if (value is Text label)
        {
            return label.text;
        }
        if (value is Toggle toggle)
        {
            return toggle.isOn ? "on" : "off";
        }
        if (value is Component component)
        {
            value = component.gameObject;
        }
        if (value is GameObject go)
        {
            return go.activeSelf ? "on" : "off";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static void Screen()
    {
        var ui = (UIManager)Find("UIManager");
        Console.WriteLine("openWindow " + ui.openWindow + ", timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        foreach (GameObject go in EngineHost.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            if (go.GetComponent<GAui>() != null)
            {
                Console.WriteLine("window " + go.name);
            }
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != "")
            {
                Console.WriteLine("text " + go.name + ": " + text.text);
            }
        }
    }
}
