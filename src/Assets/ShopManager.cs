/*
 * Runs the ball and bar shop. Ownership flags, the selected ball and bar, and the highest bought
 * index are kept in ObscuredPrefs, and lock overlays are hidden to match. Set restores this state.
 * WantBuyBall or WantBuyBar fills a purchase window and remembers the item in wantBuyNum, and Buy
 * then charges stars through GameManager and selects the item. ChoiceBall and ChoiceBar both end
 * in SetCheck, which computes the matched ball-and-bar bonus stored in GameManager.setNum.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;

public class ShopManager : MonoBehaviour
{
	public int ballNum;
	public int barNum;
	public UIManager _uiManager;

	public GameManager _gameManager;
	
	public GameObject[] ballLock;
	public GameObject[] barLock;
	public int[] ballPrice;
	public int[] barPrice;
	public Image[] ballBox;
	public Image[] barBox;
	public GameObject[] description;
	public Color defaultColor;
	public SpriteRenderer ball;
	public Image bar;
	public Sprite[] ballSprite;
	public Sprite[] barSprite;
	public Sprite[] item;
	public GameObject trail;
	
	public GameObject particleTrail;
	
	public SpriteRenderer[] ballObjcet;
	public SpriteRenderer barObject;
	public SpriteRenderer barObject2;
	public Sprite[] gameBar;

	public Text ballName;
	public Text barName;
	public string[] ballNameString;
	public string[] barNameString;

	public AudioSource _audioSource;
	public AudioClip warningSound;
	public AudioClip buySound;
	public AudioClip openSound;

	/// <summary>
	/// Mirrors the selected bar index. StarControl reads it and gives 2 stars per pickup when it
	/// equals 5.
	/// </summary>
	public int effectNum;

	public GameObject[] ballBuyLock;
	public GameObject[] barBuyLock;
	WaitForSeconds warningDelay = new WaitForSeconds (.5f);

	public GAui buyBallWindow;
	public GAui buyBarWindow;
	public Image ballImage;
	public Image barImage;
	public Text buyWindowBallName;
	public Text buyWindowBarName;
	public Text buyWindowBallPrice;
	public Text buyWindowBarPrice;
	/// <summary>
	/// Item index shown in the open purchase window, consumed by Buy.
	/// </summary>
	int wantBuyNum;

	public GameObject buyBlack;
	public GameObject[] buyDescription;
	
	public Image ballStar;
	public Image barStar;
	public Text ballStarCount;
	public Text barStarCount;
	
	public GameObject[] buyBallEffect;
	public GameObject[] buyBarEffect;
	
	public GAui notEnoughMoneyWindow;
	
	public GameObject setEffect;
	public Text setBonusScoreLabel;

	/// <summary>
	/// Hides ball buy-locks from index 0 through the stored highest bought index plus one, and bar
	/// buy-locks the same way. For example, stored 4 clears ballBuyLock 0 to 5, while the i &lt; 17
	/// and i &lt; 6 checks stop at indexes 16 and 5.
	/// </summary>
	public void BuyLockCheck ()
	{
		for (int i = 0; i < ObscuredPrefs.GetInt ("BALL_BUY_LOCK", 0) + 2; i++) {
			if (i < 17) {
				ballBuyLock [i].SetActive (false);
			}
		}
		
		for (int i = 0; i < ObscuredPrefs.GetInt ("BAR_BUY_LOCK", 0) + 2; i++) {
			if (i < 6) {
				barBuyLock [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Marks ball 0 and bar 0 as owned. Both stored selections are read before either Choice call,
	/// so the SetCheck inside ChoiceBall already compares against the saved bar.
	/// </summary>
	public void Set ()
	{
		ObscuredPrefs.SetInt ("BALL_LOCK_" + 0.ToString (), 1);
		ObscuredPrefs.SetInt ("BAR_LOCK_" + 0.ToString (), 1);
		LockBallCheck ();
		LockBarCheck ();
		ballNum = ObscuredPrefs.GetInt ("BALL_NUM", 0);
		barNum = ObscuredPrefs.GetInt ("BAR_NUM", 0);
		ChoiceBall (ballNum);
		ChoiceBar (barNum);
		BuyLockCheck ();
	}

	/// <summary>
	/// Only hides locks for items flagged 1; it never reactivates a lock.
	/// </summary>
	public void LockBallCheck ()
	{
		for (int i = 0; i < ballLock.Length; i++) {
			if (ObscuredPrefs.GetInt ("BALL_LOCK_" + i.ToString (), 0) == 1) {
				ballLock [i].SetActive (false);	
			}
		}
	}
	
	public void LockBarCheck ()
	{
		for (int i = 0; i < barLock.Length; i++) {
			if (ObscuredPrefs.GetInt ("BAR_LOCK_" + i.ToString (), 0) == 1) {
				barLock [i].SetActive (false);	
			}
		}
	}
	
	public void WantBuyBall (int num)
	{
		_uiManager.OpenWindowSet (8);
		_audioSource.PlayOneShot (openSound);
		buyBlack.SetActive (true);
		ballImage.sprite = ballSprite [num];
		// Ball names sit at currentString index num + 19, so ball 2 reads entry 21.
		buyWindowBallName.text = StringManager.currentString [num + 19].ToString ();
		buyWindowBallPrice.text = ballPrice [num].ToString ();
		wantBuyNum = num;
		buyBallWindow.gameObject.SetActive (true);
		buyBallWindow.MoveIn ();
	}
	
	public void WantBuyBar (int num)
	{
		// Hides every bar description before showing the one for num, leaving only that one
		// visible.
		for (int i = 0; i < buyDescription.Length; i++) {
			buyDescription [i].SetActive (false);
		}
		buyDescription [num].SetActive (true);
		
		_uiManager.OpenWindowSet (9);
		_audioSource.PlayOneShot (openSound);
		buyBlack.SetActive (true);
		barImage.sprite = barSprite [num];
		buyWindowBarName.text = StringManager.currentString [num + 36].ToString ();
		buyWindowBarPrice.text = barPrice [num].ToString ();
		wantBuyNum = num;
		buyBarWindow.gameObject.SetActive (true);
		buyBarWindow.MoveIn ();
	}
	
	public void Buy ()
	{
		// Decides by which purchase window is active; whenever the ball window is inactive, the
		// stored index is treated as a bar.
		if (buyBallWindow.gameObject.activeSelf) {
			BuyBall (wantBuyNum);
		} else {
			BuyBar (wantBuyNum);
		}
	}

	public void BuyBall (int num)
	{
		// The purchase needs star minus 123 to be strictly greater than the price, so a price of
		// 100 needs star of at least 224.
		if (_gameManager.star - 123 > ballPrice [num]) {
			_audioSource.PlayOneShot (buySound);
			_gameManager.StarUp (-ballPrice [num]);
			ObscuredPrefs.SetInt ("BALL_LOCK_" + num.ToString (), 1);
			LockBallCheck ();
			ChoiceBall (num);
			buyBallWindow.MoveOut ();
			_uiManager.BlackOut (2);
			_uiManager.OpenWindowSet (6);
			
			buyBallEffect [num].SetActive (true);
			
			// Keeps the highest ball index ever bought, so buying 3 after 6 leaves 6 stored.
			// BuyLockCheck then opens buy-locks up to that index plus one.
			ObscuredPrefs.SetInt ("BALL_BUY_LOCK", Mathf.Max (num, ObscuredPrefs.GetInt ("BALL_BUY_LOCK", 0)));
			BuyLockCheck ();	
			_gameManager.StarConsumCheck (0, num);
		} else {
			_audioSource.PlayOneShot (warningSound);
			StartCoroutine (NoStarCoroutine (true));
		}
		
	}
	
	public void BuyBar (int num)
	{
		if (_gameManager.star - 123 > barPrice [num]) {
			_audioSource.PlayOneShot (buySound);
			_gameManager.StarUp (-barPrice [num]);
			ObscuredPrefs.SetInt ("BAR_LOCK_" + num.ToString (), 1);
			LockBarCheck ();
			ChoiceBar (num);
			buyBarWindow.MoveOut ();
			_uiManager.BlackOut (2);
			_uiManager.OpenWindowSet (6);
			
			buyBarEffect [num].SetActive (true);
			
			ObscuredPrefs.SetInt ("BAR_BUY_LOCK", Mathf.Max (num, ObscuredPrefs.GetInt ("BAR_BUY_LOCK", 0)));
			BuyLockCheck ();
			_gameManager.StarConsumCheck (1, num);
		} else {
			_audioSource.PlayOneShot (warningSound);
			StartCoroutine (NoStarCoroutine (false));
		}
		
	}
	
	/// <summary>
	/// Shows the not-enough-stars window, then flashes the matching star icon and count red for
	/// half a second before setting them white again.
	/// </summary>
	IEnumerator NoStarCoroutine (bool ball)
	{
		notEnoughMoneyWindow.gameObject.SetActive (true);
		notEnoughMoneyWindow.MoveIn ();
		
		_uiManager.blackImage [8].SetActive (true);
		_uiManager.openWindow = 34;
		
		if (ball) {
			
			ballStar.color = Color.red;
			ballStarCount.color = Color.red;
			
			yield return warningDelay;
			
			ballStar.color = Color.white;
			ballStarCount.color = Color.white;
		} else {
			barStar.color = Color.red;
			barStarCount.color = Color.red;
			
			yield return warningDelay;
			
			barStar.color = Color.white;
			barStarCount.color = Color.white;
		}
	}

	public void ChoiceBall (int num)
	{
		ballNum = num;
		ObscuredPrefs.SetInt ("BALL_NUM", num);
		for (int i = 0; i < ballBox.Length; i++) {
			ballBox [i].color = defaultColor;
		}
		ballBox [num].color = Color.white;
		ball.sprite = ballSprite [num];
		
		// Balls 0 to 7 use the plain trail; 8 and up use the particle trail.
		if (num < 8) {
			trail.gameObject.SetActive (true);
			particleTrail.gameObject.SetActive (false);
		} else {
			trail.gameObject.SetActive (false);
			particleTrail.gameObject.SetActive (true);
		}
		
		for (int i = 0; i < ballObjcet.Length; i++) {
			ballObjcet [i].sprite = ballSprite [num];
		}
		
		ballName.text = StringManager.currentString [num + 19];
		// Balls 17, 18 and 19 replace the num + 19 name with entries 285, 288 and 291.
		if (num == 17) {
			ballName.text = StringManager.currentString [285];
		} else if (num == 18) {
			ballName.text = StringManager.currentString [288];
		} else if (num == 19) {
			ballName.text = StringManager.currentString [291];
		}
		
		SetCheck ();
	}

	public void ChoiceBar (int num)
	{
		barNum = num;
		effectNum = num;

		ObscuredPrefs.SetInt ("BAR_NUM", num);
		for (int i = 0; i < barBox.Length; i++) {
			barBox [i].color = defaultColor;
		}
		barBox [num].color = Color.white;
		bar.sprite = barSprite [num];
		barObject.sprite = gameBar [num];
		barObject2.sprite = gameBar [num];
		barName.text = StringManager.currentString [num + 36];
		// Bars 6, 7 and 8 use the same name entries as balls 17, 18 and 19.
		if (num == 6) {
			barName.text = StringManager.currentString [285];
		} else if (num == 7) {
			barName.text = StringManager.currentString [288];
		} else if (num == 8) {
			barName.text = StringManager.currentString [291];
		}
		
		SetCheck ();
		
		for (int i = 0; i < description.Length; i++) {
			description [i].SetActive (false);
		}
		description [num].SetActive (true);

	}
	
	void SetCheck ()
	{
		// A bonus applies only when the ball index equals the bar index plus 11. Ball 14 with bar
		// 3 gives setNum 3 and a +15 % label, and ball 17 with bar 6 also maps to setNum 3.
		if (ballNum - 11 == barNum) {
			_gameManager.setNum = barNum;
			
			if (barNum > 5) {
				_gameManager.setNum = barNum - 3;	
			}
			
			// The matched pair ball 11 with bar 0 keeps setNum 0 and shows no bonus effect.
			if (barNum == 0) {
				setEffect.SetActive (false);	
			} else {
				setEffect.SetActive (true);
				setBonusScoreLabel.text = "+" + (barNum * 5).ToString () + " % ";
				
				if (barNum > 5) {
					setBonusScoreLabel.text = "+" + ((barNum - 3) * 5).ToString () + " % ";
				}
			}
			
		} else {
			_gameManager.setNum = 0;
			setEffect.SetActive (false);
		}
	}
}
