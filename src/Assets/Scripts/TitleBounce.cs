using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using SRF.UI.Layout;
using System;
using LitJson;
using GUIAnimator;

#if UNITY_IOS && !UNITY_EDITOR
#endif

public class TitleBounce : MonoBehaviour
{ 
    public Image[] titleCircle;

    public Sprite[] ballImage;

    public Color[] circleColor;

    int randomNum;
    int colorNum;

    public void CircleImageChange()
    {
        randomNum = UnityEngine.Random.Range(0, ballImage.Length);
        colorNum = UnityEngine.Random.Range(0, circleColor.Length);
        for (int i = 0; i < titleCircle.Length; i++)
        {
            titleCircle[i].sprite = ballImage[randomNum];
            titleCircle[i].color = circleColor[colorNum];
        }
    }
}
