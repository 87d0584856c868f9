using LitJson;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_IOS && !UNITY_EDITOR
#endif

[System.Serializable]
public class StringManager : MonoBehaviour
{
    [SerializeField]
    public GameObject[] title;

    [SerializeField]
    public Text[] cbkStrikng;

    [SerializeField]
    public Font en;

    [SerializeField]
    public Font ko;

    [SerializeField]
    public Font ja;
    [SerializeField]
    public Font zh_s;
    [SerializeField]
    public Font zh_t;
    [SerializeField]
    public Font th;
    [SerializeField]
    public Font ru;
    [SerializeField]
    public Font hi;
    [SerializeField]
    public Font etc;


    public string[] EN;

    public string[] KO;

    public string[] JA;

    public string[] Zh_s;
    public string[] Zh_t;
    public string[] DE;
    public string[] IT;
    public string[] ES;
    public string[] FR;
    public string[] ID;
    public string[] PT;
    public string[] VI;
    public string[] TR;
    public string[] TH;
    public string[] RU;
    public string[] HI;

    public static string[] currentString = new string[300];

    int[] enSize = new int[300];
    float[] enLineSpacing = new float[300];
    bool[] enBestFit = new bool[300];

    Vector2[] enLocalPosition = new Vector2[300];

    public ShopManager _shopManager;

    public GameObject[] languageOff;
    public GameObject purchaseRule;

    void Start()
    {
        for (int i = 0; i < cbkStrikng.Length; i++)
        {
            if (cbkStrikng[i] != null)
            {
                enLocalPosition[i] = cbkStrikng[i].GetComponent<RectTransform>().localPosition;

                enSize[i] = cbkStrikng[i].fontSize;
                enLineSpacing[i] = cbkStrikng[i].lineSpacing;
                enBestFit[i] = cbkStrikng[i].resizeTextForBestFit;
            }
        }

        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("LANGUAGE",16) == 16)
        {
            StringSet();
        }
        else
        {
            LanguageSet(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("LANGUAGE", 16));
        }
    }

    public void StringSet()
    {
        if(Application.systemLanguage.ToString() == "Korean")
        {
            LanguageSet(1);
        }
        else if(Application.systemLanguage.ToString() == "Japanese")
        {
            LanguageSet(2);
        }
        else if (Application.systemLanguage.ToString() == "ChineseSimplified")
        {
            LanguageSet(3);
        }
        else if (Application.systemLanguage.ToString() == "ChineseTraditional")
        {
            LanguageSet(4);
        }
        else if (Application.systemLanguage.ToString() == "German")
        {
            LanguageSet(5);
        }
        else if (Application.systemLanguage.ToString() == "Italian")
        {
            LanguageSet(6);
        }
        else if (Application.systemLanguage.ToString() == "Spanish")
        {
            LanguageSet(7);
        }
        else if (Application.systemLanguage.ToString() == "French")
        {
            LanguageSet(8);
        }
        else if (Application.systemLanguage.ToString() == "Indonesian")
        {
            LanguageSet(9);
        }
        else if (Application.systemLanguage.ToString() == "Portuguese")
        {
            LanguageSet(10);
        }
        else if (Application.systemLanguage.ToString() == "Vietnamese")
        {
            LanguageSet(11);
        }
        else if (Application.systemLanguage.ToString() == "Turkish")
        {
            LanguageSet(12);
        }
        else if (Application.systemLanguage.ToString() == "Thai")
        {
            LanguageSet(13);
        }
        else if (Application.systemLanguage.ToString() == "Russian")
        {
            LanguageSet(14);
        }
        else if(PreciseLocale.GetLanguage() == "hi")
        {
            LanguageSet(15);
        }
        else
        {
            LanguageSet(0);
        }

    }

    void OptionLanguageSet(int num)
    {
        for (int i = 0; i < languageOff.Length; i++)
        {
            languageOff[i].SetActive(true);
        }

        languageOff[num].SetActive(false);
    }

    public void OptionLanguageNumSet(int num)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("LANGUAGE", num);
        LanguageSet(num);
    }

    public void LanguageSet(int num)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("LANGUAGE", num);
        OptionLanguageSet(num);

        title[0].SetActive(true);
        title[1].SetActive(false);

        purchaseRule.gameObject.SetActive(false);

        if (num == 0)
        {
            // English
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (EN[i] != string.Empty)
                    {
                        cbkStrikng[i].text = EN[i].ToString();
                        currentString[i] = EN[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 1)
        {
            // Korean(한국어)
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (KO[i] != string.Empty)
                    {
                        cbkStrikng[i].text = KO[i].ToString();
                        currentString[i] = KO[i];
                    }

                    cbkStrikng[i].font = ko;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i]*0.22f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.22f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i] * 0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }
            }

            purchaseRule.gameObject.SetActive(true);
        }
        else if (num == 2)
        {
            // Japan(日本)
            title[1].SetActive(true);
            title[0].SetActive(false);

            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (JA[i] != string.Empty)
                    {
                        cbkStrikng[i].text = JA[i].ToString();
                        currentString[i] = JA[i];
                    }

                    cbkStrikng[i].font = ja;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.2f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.2f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i]*0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }
            }
        }
        else if (num == 3)
        {
            // Zh_s
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (Zh_s[i] != string.Empty)
                    {
                        cbkStrikng[i].text = Zh_s[i].ToString();
                        currentString[i] = Zh_s[i];
                    }

                    cbkStrikng[i].font = zh_s;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i] * 0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = true;
                }
            }
        }
        else if (num == 4)
        {
            // Zh_t
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (Zh_t[i] != string.Empty)
                    {
                        cbkStrikng[i].text = Zh_t[i].ToString();
                        currentString[i] = Zh_t[i];
                    }

                    cbkStrikng[i].font = zh_t;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i] * 0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = true;
                }
            }
        }
        else if (num == 5)
        {
            // DE
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (DE[i] != string.Empty)
                    {
                        cbkStrikng[i].text = DE[i].ToString();
                        currentString[i] = DE[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }

        }
        else if (num == 6)
        {
            // IT
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (IT[i] != string.Empty)
                    {
                        cbkStrikng[i].text = IT[i].ToString();
                        currentString[i] = IT[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 7)
        {
            // ES
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (ES[i] != string.Empty)
                    {
                        cbkStrikng[i].text = ES[i].ToString();
                        currentString[i] = ES[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 8)
        {
            // FR
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (FR[i] != string.Empty)
                    {
                        cbkStrikng[i].text = FR[i].ToString();
                        currentString[i] = FR[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 9)
        {
            // ID
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (ID[i] != string.Empty)
                    {
                        cbkStrikng[i].text = ID[i].ToString();
                        currentString[i] = ID[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 10)
        {
            // PT
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (PT[i] != string.Empty)
                    {
                        cbkStrikng[i].text = PT[i].ToString();
                        currentString[i] = PT[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 11)
        {
            // VI
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (VI[i] != string.Empty)
                    {
                        cbkStrikng[i].text = VI[i].ToString();
                        currentString[i] = VI[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.1f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 12)
        {
            // TR
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (TR[i] != string.Empty)
                    {
                        cbkStrikng[i].text = TR[i].ToString();
                        currentString[i] = TR[i];
                    }

                    cbkStrikng[i].font = en;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i];

                    cbkStrikng[i].lineSpacing = enLineSpacing[i];
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 13)
        {
            // TH
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (TH[i] != string.Empty)
                    {
                        cbkStrikng[i].text = TH[i].ToString();
                        currentString[i] = TH[i];
                    }

                    cbkStrikng[i].font = th;
                    cbkStrikng[i].fontSize = enSize[i];
                    cbkStrikng[i].resizeTextMaxSize = enSize[i];
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i] * 0.15f));

                    cbkStrikng[i].lineSpacing = 1f;
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }

            }
        }
        else if (num == 14)
        {
            // RU
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (RU[i] != string.Empty)
                    {
                        cbkStrikng[i].text = RU[i].ToString();
                        currentString[i] = RU[i];
                    }

                    cbkStrikng[i].font = ru;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.3f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.3f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up * (int)(enSize[i] * 0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }
            }
        }
        else if (num == 15)
        {
            // HI
            for (int i = 0; i < cbkStrikng.Length; i++)
            {
                if (cbkStrikng[i] != null)
                {
                    if (HI[i] != string.Empty)
                    {
                        cbkStrikng[i].text = HI[i].ToString();
                        currentString[i] = HI[i];
                    }

                    cbkStrikng[i].font = hi;
                    cbkStrikng[i].fontSize = enSize[i] - (int)(enSize[i] * 0.15f);
                    cbkStrikng[i].resizeTextMaxSize = enSize[i] - (int)(enSize[i] * 0.15f);
                    cbkStrikng[i].GetComponent<RectTransform>().localPosition = enLocalPosition[i] + (Vector2.up *(int)( enSize[i] *0.1f));

                    cbkStrikng[i].lineSpacing = 1;
                    cbkStrikng[i].resizeTextForBestFit = enBestFit[i];
                }
            }
        }

        _shopManager.Set();
    }
}
