// Stand-ins for the outside plug-ins and services the game talks to: PreciseLocale (the system language),
// GoogleAnalyticsV3 (analytics), AdMobMediation (ads) and GooglePlayManager (Google Play Games sign-in,
// leaderboard and achievements), and the namespaces that only `using`s name (LitJson, SRF.UI.Layout,
// HyperCasualGameStudios, UnityEngine.Rendering, UnityEngine.SceneManagement). Hits, requests and reports
// are kept where the host can read them; sign-in is refused, as there is no service here.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace LitJson
{
}

namespace SRF.UI.Layout
{
}

namespace HyperCasualGameStudios
{
}

namespace UnityEngine.Rendering
{
}

namespace UnityEngine.SceneManagement
{
}

public static class PreciseLocale
{
    public static string GetLanguage()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public List<string> hits = new List<string>();

    public void StartSession()
    {
        hits.Add("session start");
    }

    public void StopSession()
    {
        hits.Add("session stop");
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        hits.Add("event " + category + "/" + action + "/" + label + "/" + value);
    }

    public void LogScreen(string title)
    {
        hits.Add("screen " + title);
    }

    public void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        hits.Add("transaction " + transactionId + "/" + affiliation + "/" + revenue + " " + currencyCode);
    }
}

public class AdMobMediation : MonoBehaviour
{
    public List<string> requests = new List<string>();

    public void RequestInterstitial()
    {
        requests.Add("interstitial");
    }

    public void ReqeustRewarded()
    {
        requests.Add("rewarded");
    }

    public void RequestSmallBanner()
    {
        requests.Add("banner");
    }
}

public class GooglePlayManager : MonoBehaviour
{
    public UIManager _uiManager;
    public List<string> reports = new List<string>();

    public void StartGooglePlayActivate()
    {
        Debug.Log("Google Play sign-in refused: no service here");
        _uiManager.FadeOut();
    }

    public void HighScoreReport(int score)
    {
        reports.Add("high score " + score);
    }

    public void EndelssAchievementSet(int score)
    {
        reports.Add("endless " + score);
    }

    public void ChallengeAchievementSet(int stage)
    {
        reports.Add("challenge " + stage);
    }

    public void BattleAchievementSet(int level)
    {
        reports.Add("battle " + level);
    }
}
