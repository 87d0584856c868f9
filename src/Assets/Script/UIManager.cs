using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIManager : MonoBehaviour {
	public GooglePlayManager _googlePlayManager;
	public AudioSource _audioSource;
	public AudioSource shopAudioSource;
	public AudioSource musicManager;
	public AudioSource diaAudio;
	public AudioClip windowSound;
	public AudioClip closeSound;
	public AudioClip introSound;
	public AudioClip diaSound;
	public GameObject[] blackImage;
	public int openWindow = -1; //-2 quit, -3 tutorial
	public GAui reviveWindow;
	public GAui gameOverWindow;
	public Text gameOverLabel;
	public RectTransform gameOverWindowRect;
	public GameManager _gameManager;
	public PlayerControl _playerControl;
	public GAui startTop;
	public GAui startBottom;
	public GAui pauseWindow;
	public GAui quitWindow;
	public Button pauseButton;
	public GameObject top;
	public GameObject scoreLabel2;
	public Image logoImage;
	public GameObject startLogo;
	public GAui animationTutorial;
	//Button
	public Button optionBackButton;
	public Button creditBackButton;
	public Button feverStartBackButton;
	public Button noQuitButton;
	public Button shopCloseButton;
	public Button reviewCloseButton;
	public Button wantBuyBallBackButton;
	public Button wantBuyBarBackButton;
	public Button noContinueButton;
	public Button homeButton;
	public GameObject gameoverWindowContents;
	public Button skipWaveStartBackButton;
	public Button resumeButton;
	public Button clearBackButton;
	public Button failBackButton;
	public Button levelSelectBackButton;
	public Button errorWindowBackButton;
	public Button modeChoiceBackButton;
	public Button crossCloseButton;
	public Button zenDeskBackButton;
	public Button zenDeskConfirmBackButton;
	public Button starShopBackButton;
	public Button rewardStarWindowBackButton;
	public Button battleModeBackButton;
	public Button purchaseFailBackButton;
	public Button battleLevelBackButton;
	public Button crossImageCloseButton;
	public Button errorWindowBackButton2;
	public Button errorWindowBackButton3;
	public Button animationTutorialBackButton;
	public Button languageBackButton;
	public Button starRewardWindowCloseButton;
	public Button stageRewardWindowCloseButton;
	public Button loginWindowCloseButton;
	public Button notEnoughMoneyWindowCloseButton;
	public Camera _camera;
	public CanvasScaler[] _canvasScaler;

	private bool time;
	public GameObject ballBuyWindow;
	public GameObject barBuyWindow;
	public GameObject ShopCanvas;
	public GameObject winLose;
	public bool noContinue;
	public GameObject shopTrail;
	public GameObject[] bonusScore;
	public GAui gameOverButtonBox;
	private WaitForSeconds shopTrailDelay = new WaitForSeconds(0.5f);
	private WaitForSeconds bonusStartDelay = new WaitForSeconds(0.5f);
	private WaitForSeconds bonusDelay = new WaitForSeconds(0.05f);
	private int bonusNum;
	public int[] bonusNumCount;

	public RectTransform googlePlayServiceTap;
	private Vector3 googleTapMoveValue = new Vector3(0, 30, 0);
	private WaitForSeconds googlePlayServiceTapMoveDelay = new WaitForSeconds(0.01f);
	private bool googlePlayServiceTapOn;

	public RectTransform modeContents;
	public GameObject modeContentsMask;
	public CrossManager _crossManager;
	public GameObject[] crossBanner;
	private WaitForSeconds modeContentsMoveDelay = new WaitForSeconds(0.005f);
	private Vector3 modeContentsMoveValue = new Vector3(58, 0, 0);
	private Vector3 modeContentsResetValue = new Vector3(696, 0, 0);
	private Color alphaControl = new Color(0f, 0f, 0f, 0.02f);
	public bool fadeOut;
	public  int firstTutorial;
	public GameObject[] firstTutorialObject;
	public SpriteRenderer tutorialCircle;
	public Color[] tutorialCircleColor;
	public GameObject tutorialMask;
	private WaitForSeconds firstTutorialDelay = new WaitForSeconds(0.05f);
	public GAui feverWindow;
	private int feverWindowCount;
	public GAui waveWindow;
	public Text waveWindowWaveLabel;
	public Text waveWindowScoreLabel;
	public Text waveWindowStarLabel;
	public int maxWave;
	public int waveScore;
	private int reviewWindowCount;
	public GAui reviewWindow;
	public int rewardNum;
	public Button starButton;
	public Button reviveButton;
	public Button feverButton;
	public Button errorButton;
	public Button errorButton2;
	public Button errorButton3;
	public Button gameOverHomeButton;
	public Button retryButton;
	public Button nextButton;
	public Button clearHomeButton;
	public Button clearRetryButton;
	public Button clearNextButton;
	public Button pauseHomeButton;
	public Button pauseRetryButton;
	public Button failHomeButton;
	public Button failRetryButton;
	public Toggle[] optionToggle;
	private int musicOn;
	private int soundOn;
	public int vibeOn;
	public GameObject soundBox;
	public AudioSource shieldAudio;
	public GameObject viveObject;
	private WaitForSecondsRealtime rewardDelay = new WaitForSecondsRealtime(1f);
	private int rewardStarCount;
	private int countMinute;
	private int countsecond;
	public Text rewardStarCountLabel;
	public GameObject[] rewardStarButton;
	private System.DateTime currentDate;
	private System.DateTime oldDate;
	public Toggle[] agreeToggle;
	public GAui agreeWindow;
	public Button startButton;

	void Start () {
		StartCoroutine ("FadeIn");
		OptionSet ();
		AgreeWindow ();
		firstTutorial = ObscuredPrefs.GetInt ("FIRST_TUTORIAL", 0);
		CheckCountTime();
		StartCoroutine("TimeCount");
		StartCoroutine("SaveNowTime");
		var width = (float)Screen.width;
		var height = (float)Screen.height;
		float ratio = height/width;
		if(ratio>1.7778f){
			for(int i=0;i<_canvasScaler.Length;i++){
				_canvasScaler [i].matchWidthOrHeight = 0.0f;
			}
			_camera.orthographicSize = ((height/width)*90f)/32f;
		}
	}
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (openWindow == -2) {
				openWindow = 0;
				noQuitButton.onClick.Invoke ();
			}
			else if (openWindow == 0) {
				openWindow = -2;
				blackImage [1].SetActive (true);
				quitWindow.gameObject.SetActive (true);
				quitWindow.MoveIn ();
				_audioSource.PlayOneShot (windowSound);
			}
			else if (openWindow == 1) {
				openWindow = -1;
				optionBackButton.onClick.Invoke ();
			}
			else if (openWindow == 2) {
				openWindow = 1;
				creditBackButton.onClick.Invoke ();
			}
			else if (openWindow == 3){
				if (firstTutorial > 4) {
					openWindow = 13;
					pauseButton.onClick.Invoke ();
				}
			}
			else if (openWindow == 4) {
				openWindow = 3;
				feverStartBackButton.onClick.Invoke ();
			}
			else if (openWindow == 5) {
				openWindow = -1;
				animationTutorialBackButton.onClick.Invoke ();
			}
			else if (openWindow == 6) {
				openWindow = 0;
				shopCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 7) {
				reviewCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 8) {
				wantBuyBallBackButton.onClick.Invoke ();
			}
			else if (openWindow == 9) {
				wantBuyBarBackButton.onClick.Invoke ();
			}
			else if (openWindow == 10) {
				noContinueButton.onClick.Invoke ();
			}
			else if (openWindow == 11) {
				//GAME OVER
				if (gameoverWindowContents.activeSelf) {
					homeButton.onClick.Invoke ();
				} 
			}
			else if (openWindow == 12) {
				openWindow = 3;
				skipWaveStartBackButton.onClick.Invoke ();
			}
			else if (openWindow == 13) {
				openWindow = 3;
				resumeButton.onClick.Invoke ();
			}
			else if (openWindow == 14) {
				openWindow = -1;
				clearBackButton.onClick.Invoke ();
			}
			else if (openWindow == 15) {
				openWindow = -1;
				failBackButton.onClick.Invoke ();
			}
			else if (openWindow == 16) {
				openWindow = -1;
				levelSelectBackButton.onClick.Invoke ();
			}
			else if (openWindow == 17) {
				errorWindowBackButton.onClick.Invoke ();
			}
			else if (openWindow == 18) {
				modeChoiceBackButton.onClick.Invoke ();
			}
			else if (openWindow == 19) {
				crossCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 20) {
				zenDeskBackButton.onClick.Invoke ();
			}
			else if (openWindow == 21) {
				zenDeskConfirmBackButton.onClick.Invoke ();
			}
			else if (openWindow == 22) {
				starShopBackButton.onClick.Invoke ();
			}
			else if (openWindow == 23) {
				rewardStarWindowBackButton.onClick.Invoke ();
			}
			else if (openWindow == 24) {
				battleModeBackButton.onClick.Invoke ();
			}
			else if (openWindow == 25) {
				purchaseFailBackButton.onClick.Invoke ();
			}
			else if (openWindow == 26) {
				battleLevelBackButton.onClick.Invoke ();
			}
			else if (openWindow == 27) {
				crossImageCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 28) {
				errorWindowBackButton2.onClick.Invoke ();
			}
			else if (openWindow == 29) {
				errorWindowBackButton3.onClick.Invoke ();
			}
			else if (openWindow == 30) {
				languageBackButton.onClick.Invoke ();
			}
			else if (openWindow == 31) {
				starRewardWindowCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 32) {
				stageRewardWindowCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 33) {
				loginWindowCloseButton.onClick.Invoke ();
			}
			else if (openWindow == 34) {
				notEnoughMoneyWindowCloseButton.onClick.Invoke ();
			}
		}
	}
	public void TutorialClose(){
		if (!_gameManager.gameOver) {
			openWindow = 13;
		} else {
			openWindow = 0;
		}
	}
	public void OpenWindowSet(int num){
		openWindow = num;
		if (num == 0) {
			top.SetActive (false);
			scoreLabel2.SetActive (true);
			_gameManager.ScreenCheck(0);
		} else if(num == 6){
			//파이어 상점
			_gameManager.ScreenCheck(6);
		}else if(num == 1){
			_gameManager.ScreenCheck (7);
		}
	}
	public void RewardWindowSet(){
		if(_gameManager.clearWindow.gameObject.activeSelf){
			openWindow = 14;
		}else if(gameOverWindow.gameObject.activeSelf){
			openWindow = 11;
		}else{
			openWindow = 22;
		}
	}
	public void ShopOpenWindowSet(){
		if(ballBuyWindow.activeSelf){
			openWindow = 8;
		}else if(barBuyWindow.activeSelf){
			openWindow = 9;
		}else if(!ShopCanvas.activeSelf){
			if (_gameManager.gameOver) {
				openWindow = 0;
			} else if(_gameManager.gameMode == 0){
				openWindow = 12;
			} else {
				openWindow = 3;
			}
		}else{
			openWindow = 6;
		}
	}
	public void ModeChoiceBack(){
		modeChoiceBackButton.onClick.Invoke ();
	}
	public void GameOver() {
		if(vibeOn == 1 && noContinue == false ){
			#if UNITY_ANDROID
			Handheld.Vibrate();
			#endif
			#if UNITY_IOS
			Handheld.Vibrate();
			#endif
		}
		if (_gameManager.revive == false) {
			//request revive
			openWindow = 10;
			blackImage [0].SetActive (true);
			reviveWindow.gameObject.SetActive (true);
			reviveWindow.MoveIn ();
		} else {
			//revive
			if (_gameManager.gameMode == 3) {
				gameOverWindowRect.localScale = Vector3.one;
				if (_gameManager.ball[0].transform.position.y < 0) {
					gameOverLabel.text = StringManager.currentString [244];
				} else {
					gameOverLabel.text = StringManager.currentString [245];
					_gameManager.Confetti ();
				}
			} else if (_gameManager.gameMode == 4) {
				_gameManager.Confetti ();
				winLose.SetActive (true);
				gameOverLabel.text = string.Empty;
				if (_gameManager.ball [0].transform.position.y < 0) {
					gameOverWindowRect.localScale = Vector3.one * -1f;
				} else {
					gameOverWindowRect.localScale = Vector3.one;
				}
			} else {
				winLose.SetActive (false);
				gameOverLabel.text = StringManager.currentString [246];
				gameOverWindowRect.localScale = Vector3.one;
			}
			openWindow = 11;
			blackImage [0].SetActive (true);
			gameOverWindow.gameObject.SetActive (true);
			InjectedMethod ("gameOver");
			gameOverWindow.MoveIn ();
			if (_gameManager.gameMode == 0) {
				StartCoroutine (BonusScore (_gameManager.setNum));
			} else {
				gameOverButtonBox.gameObject.SetActive (true);
				gameOverButtonBox.MoveIn ();
				_gameManager.WindowSoundPlay ();
				if (_gameManager.gameMode == 1) {
					_gameManager.Ball100Star (((_gameManager.score) - 123) / 100);
				}
			}
		}
	}
	public void ShopTrailActive(){
		StartCoroutine (ShopTrailActiveCoroutine ());
	}
	IEnumerator ShopTrailActiveCoroutine(){
		shopTrail.SetActive (false);
		yield return shopTrailDelay;
		shopTrail.SetActive (true);
	}
	IEnumerator BonusScore(int num){
		bonusNum = (int)((_gameManager.score-123) * 0.05f * num);
		bonusNumCount [0] = bonusNum / 1000;
		bonusNumCount [1] = ((bonusNum) - (bonusNumCount [0] * 1000)) / 100;
		bonusNumCount [2] = (((bonusNum) - (bonusNumCount [1] * 100)) - (bonusNumCount [0] * 1000)) / 10;
		bonusNumCount [3] = ((bonusNum) - (((bonusNumCount [2] * 10) + (bonusNumCount [1] * 100)) + (bonusNumCount [0] * 1000)));
		if (num > 0) {
			yield return bonusStartDelay;
			bonusNum = (int)((_gameManager.score-123) * 0.05f * num);
			bonusScore [num].SetActive (true);
			for (int i = 0; i < bonusNumCount [0]; i++) {
				_gameManager.BonusScoreUp (1000);
				_gameManager.CountSoundPlay ();
				yield return bonusDelay;
			}
			for (int i = 0; i < bonusNumCount [1]; i++) {
				_gameManager.BonusScoreUp (100);
				_gameManager.CountSoundPlay ();
				yield return bonusDelay;
			}
			for (int i = 0; i < bonusNumCount [2]; i++) {
				_gameManager.BonusScoreUp (10);
				_gameManager.CountSoundPlay ();
				yield return bonusDelay;
			}
			for (int i = 0; i < bonusNumCount [3]; i++) {
				_gameManager.BonusScoreUp (1);
				_gameManager.CountSoundPlay ();
				yield return bonusDelay;
			}
			_gameManager.BestScoreSet ();
		}
		gameOverButtonBox.gameObject.SetActive (true);
		gameOverButtonBox.MoveIn ();
		_gameManager.WindowSoundPlay ();
	}
	public void NoContinue(){
		_gameManager.revive = true;
		noContinue = true;
		GameOver ();
	}
	public void StateOpenWindowSet(){
		if(_gameManager.gameOver){
			if(reviveWindow.gameObject.activeSelf){
				openWindow = 10;
			} else {
				openWindow = 0;
			}
		}else if(feverWindow.gameObject.activeSelf){
			openWindow = 4;
		}
	}
	public void GooglePlayServiceTap(){
		if(googlePlayServiceTapOn == true){
			googlePlayServiceTapOn = false;
			StartCoroutine(GooglePlayServiceTapCoroutine(-1));
		}else{
			googlePlayServiceTapOn = true;
			StartCoroutine(GooglePlayServiceTapCoroutine(1));
		}
		_gameManager.TapSoundPlay ();
	}
	IEnumerator GooglePlayServiceTapCoroutine(int num){
		for(int i=0;i<10;i++){
			googlePlayServiceTap.localPosition = googlePlayServiceTap.localPosition + (googleTapMoveValue*num);
			yield return googlePlayServiceTapMoveDelay; 
		}
	}
	public void ModeContentsMove(int num){
		StartCoroutine(ModeContentsMoveCoroutine(num));
		if(num == 1){
			//배틀모드
			_gameManager.BattleBonusSet();
		}
	}
	IEnumerator ModeContentsMoveCoroutine(int num){
		modeContentsMask.SetActive (true);
		for(int i=0;i<12;i++){
			modeContents.localPosition = modeContents.localPosition + (modeContentsMoveValue*-num);
			yield return modeContentsMoveDelay; 
		}
		modeContentsMask.SetActive (false);
	}
	public void ModeContentsReset(){
		modeContents.localPosition = modeContentsResetValue;
	}
	public void BlackOut(int num){
		if (num == 0 && _gameManager.pauseResume) {
			blackImage [num].SetActive (false);
		} else if (num == 8 && Time.timeScale == 0) {
			blackImage [num].SetActive (false);
		} else if(num == 5 && Time.timeScale == 0){
			blackImage [num].SetActive (false);
		} else if (num == 0) {
			StartCoroutine ("BlackOutCoroutine", num);
		} else {
			StartCoroutine (BlackOutCoroutine(num));
		}
	}
	IEnumerator BlackOutCoroutine(int num){
		yield return new WaitForSecondsRealtime (0.4f);
		blackImage [num].SetActive (false);
		Time.timeScale = 1;
		if (num == 0 && waveWindow.gameObject.activeSelf) {
			blackImage [0].SetActive (true);
			Time.timeScale = 0;
		}
	}
	IEnumerator FadeIn(){
		startLogo.SetActive (true);
		var delay = new WaitForSecondsRealtime (0.01f);
		for(int i=0;i<10;i++){
			logoImage.color += alphaControl;
			yield return delay;
		}
		_audioSource.PlayOneShot (introSound);
		for(int i=10;i<50;i++){
			logoImage.color += alphaControl;
			yield return delay;
		}
		yield return new WaitForSecondsRealtime (0.5f);
		yield return new WaitForSecondsRealtime (0.1f);
		_googlePlayManager.StartGooglePlayActivate ();
		_gameManager._adMobMediation.RequestInterstitial();
		_gameManager._adMobMediation.ReqeustRewarded();
	}
	public void FadeOut(){
		StartCoroutine ("FadeOutCoroutine");
	}
	IEnumerator FadeOutCoroutine(){
		_gameManager.BestScoreSet ();
		var delay = new WaitForSecondsRealtime (0.01f);
		for(int i=0;i<50;i++){
			logoImage.color -= alphaControl;
			yield return delay;
		}
		System.GC.Collect();
		yield return new WaitForSecondsRealtime (0.25f);
		if (!_crossManager.crossOn) {
			_crossManager.crossImage.gameObject.SetActive (false);
			openWindow = 0;
			_gameManager._adMobMediation.RequestSmallBanner();
		} else if (crossBanner[0].activeSelf) {
			openWindow = 19;
		} else if (crossBanner[1].activeSelf) {
			openWindow = 27;
		}else {
			openWindow = 0;
			openWindow = 0;
			_gameManager._adMobMediation.RequestSmallBanner();
		} 
		fadeOut = true;
		logoImage.gameObject.SetActive (false);
		startLogo.SetActive (false);
		musicManager.enabled = true;
		startTop.gameObject.SetActive (true);
		startBottom.gameObject.SetActive (true);
		startTop.MoveIn ();
		startBottom.MoveIn ();
		_playerControl.gameOverBall.gameObject.SetActive (true);
		_gameManager._jellyMaker.MakeJelly ();
		if (Application.systemLanguage.ToString() != "Korean") {
			if(ObscuredPrefs.GetInt ("AGREE", 0)==0){
				startButton.onClick.Invoke ();
				ObscuredPrefs.SetInt("AGREE", 1);
				_gameManager._adMobMediation.RequestSmallBanner();
			}
		}
		_gameManager.AnalyticsOn();
		_gameManager.FirstTimeExperienceCheck (0);
		VelrovoIABManager.Instance.CheckRecoveryPurchase ();
	}
	public void FirstTutorial(int num, Vector2 pos){
		StartCoroutine(FirstTutorialCoroutine(num, pos));
	}
	IEnumerator FirstTutorialCoroutine(int num, Vector2 pos){
		firstTutorial++;
		firstTutorial = 5;
		ObscuredPrefs.SetInt ("FIRST_TUTORIAL", 5);
		if(firstTutorial == 4){
			firstTutorial = 5;
			ObscuredPrefs.SetInt ("FIRST_TUTORIAL", 5);
		}
		yield return firstTutorialDelay;
		openWindow = -3;
		Time.timeScale = 0f;
		tutorialMask.transform.position = pos;
		tutorialMask.SetActive (true);
		firstTutorialObject[num].SetActive (true);
		tutorialCircle.color = tutorialCircleColor [num];
	}
	public void FeverWindow(){
		if (_gameManager.gameMode == 0) {
			maxWave = ObscuredPrefs.GetInt ("MAX_WAVE", 0);
			if(maxWave >= 10){
				waveWindowWaveLabel.text = StringManager.currentString[2] + " " + (maxWave / 2).ToString ();
				waveWindowStarLabel.text = ((maxWave / 2) * 5).ToString ();
				waveScore = ObscuredPrefs.GetInt ("WAVE_SCORE_" + (maxWave / 2).ToString (), 0);
				waveWindowScoreLabel.text = StringManager.currentString[4] + " " + (waveScore-123).ToString ();
				openWindow = 12;
				StopCoroutine ("BlackOutCoroutine");
				blackImage [0].SetActive (true);
				Time.timeScale = 0;
				waveWindow.gameObject.SetActive (true);
				waveWindow.MoveIn ();
				_gameManager.WindowSoundPlay ();
			}else if(maxWave > 5){
				waveWindowWaveLabel.text = StringManager.currentString[2] + " 5";
				waveWindowStarLabel.text = ((maxWave-5) * 5).ToString ();
				waveScore = ObscuredPrefs.GetInt ("WAVE_SCORE_5", 0);
				waveWindowScoreLabel.text = StringManager.currentString[4] + " " + (waveScore-123).ToString ();
				openWindow = 12;
				StopCoroutine ("BlackOutCoroutine");
				blackImage [0].SetActive (true);
				Time.timeScale = 0;
				waveWindow.gameObject.SetActive (true);
				waveWindow.MoveIn ();
				_gameManager.WindowSoundPlay ();
			}
		}
	}
	public void FeverStartWindow(){
		feverWindowCount = ObscuredPrefs.GetInt ("FEVER_COUNT", 0);
		feverWindowCount ++;
		ObscuredPrefs.SetInt ("FEVER_COUNT", feverWindowCount);
		if (feverWindowCount % 4 == 0) {
			openWindow = 4;
			StopCoroutine ("BlackOutCoroutine");
			blackImage [0].SetActive (true);
			Time.timeScale = 0;
			feverWindow.gameObject.SetActive (true);
			feverWindow.MoveIn ();
			_gameManager.WindowSoundPlay ();
		} else {
			BlackOut (0);
		}
	}
	public void Review(){
		reviewWindowCount = ObscuredPrefs.GetInt ("REVIEW_COUNT", 3);
		reviewWindowCount ++;
		ObscuredPrefs.SetInt ("REVIEW_COUNT", reviewWindowCount);
			if (reviewWindowCount == 4) {
				StartCoroutine("ReviewWindowSet");
				blackImage [1].SetActive (true);
				reviewWindow.gameObject.SetActive (true);
				reviewWindow.MoveIn ();
				_gameManager.WindowSoundPlay ();
			}
	}
	IEnumerator ReviewWindowSet(){
		yield return new WaitForSeconds (0.1f);
		openWindow = 7;
	}
	public void ReviewClear(){
		reviewWindowCount = 0;
		ObscuredPrefs.SetInt ("REVIEW_COUNT", reviewWindowCount);
	}
	public void Pause(){
		Time.timeScale = 0;
		blackImage [0].SetActive (true);
		pauseWindow.gameObject.SetActive (true);
		pauseWindow.MoveIn ();
	}
	public void Resume(){
		_gameManager.gameOver = true;
		_playerControl.GameOver ();
		Time.timeScale = 1;
	}
	public void TimePause(){
		Time.timeScale = 0;
	}
	public void DelayResume(){
		Time.timeScale = 1;
	}
	IEnumerator DelayResumeCoroutine(){
		yield return new WaitForSecondsRealtime (1f);
		Time.timeScale = 1;
	}
	public void RewardButtonClick(){
		StartCoroutine (RewardButtonClickCoroutine ());
	}
	IEnumerator RewardButtonClickCoroutine(){
		yield return rewardDelay;
		_gameManager._adMobMediation.RequestInterstitial();
		if(rewardNum == 0){
		}else if(rewardNum == 1){
			reviveButton.onClick.Invoke ();
		}else if(rewardNum == 2){
			feverButton.onClick.Invoke ();
		}else if(rewardNum == 3){
			gameOverHomeButton.onClick.Invoke ();
		}else if(rewardNum == 4){
			retryButton.onClick.Invoke ();
		}else if(rewardNum == 5){
			nextButton.onClick.Invoke ();
		}else if(rewardNum == 6){
			clearHomeButton.onClick.Invoke ();
		}else if(rewardNum == 7){
			clearRetryButton.onClick.Invoke ();
		}else if(rewardNum == 8){
			clearNextButton.onClick.Invoke ();
		}else if(rewardNum == 9){
			pauseHomeButton.onClick.Invoke ();
		}else if(rewardNum == 10){
			pauseRetryButton.onClick.Invoke ();
		}else if(rewardNum == 11){
			starButton.onClick.Invoke ();
		}else if(rewardNum == 12){
			errorButton.onClick.Invoke ();
		}else if(rewardNum == 13){
			failHomeButton.onClick.Invoke ();
		}else if(rewardNum == 14){
			failRetryButton.onClick.Invoke ();
		}else if(rewardNum == 15){
			_gameManager.RewardOpenStage ();
		}else if(rewardNum == 16){
			errorButton2.onClick.Invoke ();
		}else if(rewardNum == 17){
			errorButton3.onClick.Invoke ();
		}
	}
	public void RewardNumSet(int num){
		rewardNum = num;
	}
	private void OptionSet(){
		musicOn = ObscuredPrefs.GetInt ("MUSIC_ON", 1);
		soundOn = ObscuredPrefs.GetInt ("SOUND_ON", 1);
		vibeOn = ObscuredPrefs.GetInt ("VIBE_ON", 1);
		if(musicOn == 1){
			optionToggle [0].isOn = true;
			musicManager.mute = false;
		}else{
			optionToggle [0].isOn = false;
			musicManager.mute = true;
		}
		if(soundOn == 1){
			optionToggle [1].isOn = true;
			_audioSource.mute = false;
			shopAudioSource.mute = false;
			soundBox.SetActive (true);
			shieldAudio.mute = false;
		}else{
			optionToggle [1].isOn = false;
			_audioSource.mute = true;
			shopAudioSource.mute = true;
			soundBox.SetActive (false);
			shieldAudio.mute = true;
		}
		if(vibeOn == 1){
			optionToggle [2].isOn = true;
		}else{
			optionToggle [2].isOn = false;
		}
	}
	public void MusicOnOff(){
		if(ObscuredPrefs.GetInt ("MUSIC_ON", 1) == 1){
			ObscuredPrefs.SetInt ("MUSIC_ON", 0);
		}else{
			diaAudio.Play ();
			ObscuredPrefs.SetInt ("MUSIC_ON", 1);
		}
		OptionSet ();
	}
	public void SoundOnOff(){
		if(ObscuredPrefs.GetInt ("SOUND_ON", 1) == 1){
			ObscuredPrefs.SetInt ("SOUND_ON", 0);
			OptionSet ();
		}else{
			ObscuredPrefs.SetInt ("SOUND_ON", 1);
			OptionSet ();
			diaAudio.Play ();
		}
	}
	public void VibeOnOff(){
		if(ObscuredPrefs.GetInt ("VIBE_ON", 1) == 1){
			ObscuredPrefs.SetInt ("VIBE_ON", 0);
		}else{
			#if UNITY_ANDROID || UNITY_IOS
			Handheld.Vibrate();
			#endif
			ObscuredPrefs.SetInt ("VIBE_ON", 1);
		}
		OptionSet ();
	}
	public void RewardStar(){
		rewardStarCount = 300;
		ObscuredPrefs.SetInt ("REWARD_STAR_COUNT", rewardStarCount);
	}
	IEnumerator TimeCount() {
		while (true) {
			rewardStarCount--;
			if(rewardStarCount < 0){
				rewardStarCount = 0;
				rewardStarButton [0].SetActive (true);
				rewardStarButton [1].SetActive (false);
			}else{
				rewardStarButton [1].SetActive (true);
				rewardStarButton [0].SetActive (false);
			}
			countsecond = (rewardStarCount % 60);
			countMinute = ((rewardStarCount / 60) % 60);
			rewardStarCountLabel.text = countMinute.ToString () + ":" + countsecond.ToString("D2");
			ObscuredPrefs.SetInt ("REWARD_STAR_COUNT", rewardStarCount);
			yield return new WaitForSeconds (1);
		}
	}
	IEnumerator SaveNowTime() {
		while (true) {
			ObscuredPrefs.SetString("sysString",System.DateTime.Now.ToBinary().ToString());
			yield return new WaitForSeconds (1);
		}
	}

	void CheckCountTime(){
		currentDate = System.DateTime.Now;
		long temp = System.Convert.ToInt64(ObscuredPrefs.GetString("sysString", "-8587216042098720441"));
		System.DateTime oldDate = System.DateTime.FromBinary(temp);
		System.TimeSpan result = currentDate.Subtract (oldDate);
		rewardStarCount = ObscuredPrefs.GetInt ("REWARD_STAR_COUNT", 300);
		if(result.Days > 0){
			rewardStarCount = 0;
		}else if(result.Hours > 0 || result.Minutes > 0){
			rewardStarCount = 0;
		}else if(result.Seconds > 0){
			rewardStarCount = rewardStarCount - result.Seconds;
			if(rewardStarCount < 0){
				rewardStarCount = 0;
			}
		}
		ObscuredPrefs.SetInt ("REWARD_STAR_COUNT", rewardStarCount);
	}
	public void PauseButtonClick(){
		pauseButton.onClick.Invoke ();
	}
	void OnApplicationPause(bool pauseStatus){
		CheckCountTime();
		if(pauseStatus && openWindow == 3 && firstTutorial > 4){
			openWindow = -1;
			pauseButton.onClick.Invoke ();
		}
	}
	private void AgreeWindow(){
		if (Application.systemLanguage.ToString() == "Korean") {
			if(ObscuredPrefs.GetInt ("AGREE", 0)==0){
				agreeWindow.gameObject.SetActive (true);
				_audioSource.mute = true;
			}
		}
	}
	public void AgreeCheck(){
		if (agreeToggle [0].isOn && agreeToggle [1].isOn) {
			agreeWindow.MoveOut ();
			_gameManager.CloseSoundPlay ();
			ObscuredPrefs.SetInt ("AGREE", 1);
			startButton.onClick.Invoke ();
			_audioSource.mute = false;
			_gameManager._adMobMediation.RequestSmallBanner();
		}
	}
	public void ReviewURLOpen(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.ballgame");
	}
	public void SendEmail(){
		Application.OpenURL ("mailto:support@studio.example");
	}
	public void OpenFaceBook(){
		Application.OpenURL ("https://www.facebook.com/examplestudiopage");
	}
	public void OpenVelroRen(){
		Application.OpenURL ("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}
	public void OpenPurchaseCancelRule(){
		Application.OpenURL ("http://www.studio.example/refundkr.html");
	}
	public void QuitGame(){
		Application.Quit ();
	}
	public void InjectedMethod(string str) {
		#if UNITY_ANDROID
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity =  unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")    ;
		currentActivity.Call("gameOverAndSF", str);
		#endif
	}
}
