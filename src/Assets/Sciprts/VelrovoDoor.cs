/*
 * Reads a saved or device identifier and shows its last 12 characters as the user id. On request,
 * sends that id and a fixed game id to a reward server. The numeric reply decides which
 * confirmation message appears and whether a reward is granted. It can also open a help site
 * chosen by system language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class VelrovoDoor : MonoBehaviour
{
    private string uuid;
    public string uuid12 = string.Empty;
    public GameManager _gameManager;
    public UIManager _uiManager;
    private string strUUID;
    private string strGameId;
    public Text userIdLabel;
    private WWW www;
    private string numText;
    private int num;
    public GAui zenDeskConfirmWindow;
    public GameObject[] zendeskLabel;
    public Text rewardLabel;

    public void Start()
    {
        // Uses the device unique identifier when no UUID is stored in the obscured prefs.
        uuid = ObscuredPrefs.GetString("UUID", SystemInfo.deviceUniqueIdentifier);

        // Each pass puts the next character from the end at the front, so after 12 passes uuid12
        // holds the last 12 characters in their original order; for "ABCDEFGHIJKLMN" it becomes
        // "CDEFGHIJKLMN".
        for (int i = 0; i < 12; i++)
        {
            uuid12 = uuid12.Insert(0, uuid[uuid.Length - i - 1].ToString());
            strUUID = WWW.EscapeURL(uuid12, Encoding.UTF8);
            strGameId = WWW.EscapeURL("1268", Encoding.UTF8);
        }
        userIdLabel.text = uuid12;
    }

    public void VelrovoDoorCall()
    {
        StartCoroutine(SendPost("http://rewards.example:33364/VelrovoGameData/GameReward.aspx?idx=" + strUUID + "&gameid=" + strGameId));
    }

    public void OpenZendesk()
    {
        if (Application.systemLanguage.ToString() == "Korean")
        {
            Application.OpenURL("https://helpdesk.example/hc/ko");
        }
        else
        {
            Application.OpenURL("https://helpdesk.example/hc/en-us");
        }
    }

    IEnumerator SendPost(string url)
    {
        www = new WWW(url);
        yield return www;
        numText = www.text.ToString();
        // TryParse sets num to 0 when the reply is not a number, so such a reply takes the
        // no-reward branch.
        int.TryParse(numText, out num);
        
        // Both branches open the same window and set openWindow to 21; only a positive count shows
        // the amount in rewardLabel and passes it to StarUp.
        if (num > 0)
        {
            zendeskLabel[1].SetActive(true);
            zendeskLabel[0].SetActive(false);
            zenDeskConfirmWindow.gameObject.SetActive(true);
            zenDeskConfirmWindow.MoveIn();
            _uiManager.blackImage[4].SetActive(true);
            _gameManager.WindowSoundPlay();
            _uiManager.openWindow = 21;
            rewardLabel.text = num.ToString();
            _gameManager.StarUp(num);
        }
        else
        {
            zendeskLabel[0].SetActive(true);
            zendeskLabel[1].SetActive(false);
            zenDeskConfirmWindow.gameObject.SetActive(true);
            zenDeskConfirmWindow.MoveIn();
            _uiManager.blackImage[4].SetActive(true);
            _gameManager.WindowSoundPlay();
            _uiManager.openWindow = 21;
        }
    }
}
