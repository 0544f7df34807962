/*
 * Runs one play session in the game scene. On start it advances a static level index, picks a
 * random environment, skybox and weather, and shows one of three ramps in turn across sessions
 * using a static counter. Spawning swaps the chosen dummy bike for a player vehicle prefab, camera
 * methods switch between two follow components around the ramp, and a rain fade dims the light.
 * The complete and fail pages turn BikeControl.count into coins kept in PlayerPrefs, then after a
 * delay call the ads and leaderboard services. Pause, scene loading and audio fades rely on Invoke
 * and iTween callbacks named by string, so renaming those methods breaks them.
 */
using UnityEngine;
using UnityEngine.UI;
using GameADs;
using GameDataEditor;
public class GameManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; if more than one GameManager exists, the last one to wake is kept.
	/// </summary>
	public static GameManager Instance;
	/// <summary>
	/// Grouped by character, NO_OF_VEHICLES prefabs each, to match the index built in
	/// Spawn_MyPlayer_withBike.
	/// </summary>
	public GameObject[] PlayerVehicle;
	public GameObject[] DummyBikes;
	public Camera VehicleCam;
	public GameObject Character;
	
	public Canvas Joystick_UI;
	public Canvas PlayArea_UI;
	public GameObject LevelComplete_UI;
	public GameObject Pause_UI;
	public GameObject Conrols_UI;
	public GameObject DoubledReward_Btn;
	/// <summary>
	/// Static, so it keeps its value across scene reloads and is advanced once per Start.
	/// </summary>
	public static int PresentLevel=1;
	public const int NO_OF_VEHICLES=10;
	public GameObject[] Environments;
	public GameObject[] Ramps;
	public GameObject RainParticle,SnowParticle;
	public Light DirectionLight;

	public Material[] Skyy;
	public Text Reward_Text;
	public Text Avail_Cash_Text;
	public Text Title_Text;

	/// <summary>
	/// Static counter that cycles 1, 2, 3 across sessions and then goes back to 0.
	/// </summary>
	public static int Ramp_Count;
	public AudioSource PlayArea_BGS,LevelComp_BGS;

	public int ThemeValue;
	public int rainValue;
	int myCount;
	/// <summary>
	/// Kept after a completed level so DoubledReward can add the same amount a second time.
	/// </summary>
	int RewardCash;

	public Image LoadingBG;
	public GameObject[] LoadingPageStuff;
	/// <summary>
	/// Hides the play UI and both weather effects before any Start runs.
	/// </summary>
	void Awake () {
		Instance=this;
		PlayArea_UI.gameObject.SetActive(false);
		Conrols_UI.SetActive(false);
		RainParticle.SetActive(false);
		SnowParticle.SetActive(false);
	}

	void Start()
	{
#region _SadsService_
		if (AdsManager.Instance)
		{
			AdsManager.Instance.SetStatus(ReachedPage.InGame);
		}
#endregion
		For_Sounds_BG();
		// Incremented before use, so with the initial 1 the first session plays as 2, and 9
		// becomes 10, which wraps to 0.
		PresentLevel ++ ;
		if(PresentLevel>=NO_OF_VEHICLES)
		{
			PresentLevel=0;
		}
		ShowSelected_RampsGround();
	}

	void ShowSelected_RampsGround()
	{
		for (int i = 0; i < Environments.Length; i++) 
		{
			Environments[i].SetActive(false);
		}

		// Integer Random.Range excludes the upper bound, so ThemeValue is 0 to 2 and rainValue is
		// 0 or 1; only theme 0 uses rainValue.
		ThemeValue = Random.Range(0, 3);
		rainValue = Random.Range(0, 2);
		print("rain value "+rainValue);
			switch (ThemeValue) 
			{
			case 0:
					Environments[0].SetActive (true);
				if (rainValue == 0) {
					RenderSettings.skybox = Skyy [0];
				}
				if (rainValue == 1) {
					RenderSettings.skybox = Skyy [1];
				}
					break;
			case 1:
					Environments[1].SetActive (true);
					RenderSettings.skybox = Skyy [0];
					break;
			case 2:
					Environments[2].SetActive (true);
					SnowParticle.SetActive(true);
					RenderSettings.skybox = Skyy [0];
					break;
			}
	

		for (int i = 0; i < Ramps.Length; i++) 
		{
			Ramps[i].SetActive(false);
		}
		// Incremented before the choice: 0 becomes 1 and shows ramp 0, 2 shows ramp 1, and 3 shows
		// ramp 2 and resets to 0, so the next session shows ramp 0 again.
		Ramp_Count++;
		Debug.Log("rampcount::"+Ramp_Count);
		if(Ramp_Count<=1)
		{
			Ramps[0].SetActive(true);
			Debug.Log("rampcount::"+Ramp_Count);
		}
		else if(Ramp_Count==2)
		{
			Ramps[1].SetActive(true);
			Debug.Log("rampcount::"+Ramp_Count);
		}
		else if(Ramp_Count==3)
		{
			Ramps[2].SetActive(true);
			Debug.Log("rampcount::"+Ramp_Count);
			Ramp_Count=0;
		}
	}

	/// <summary>
	/// Spawn_s the player with bike.
	/// </summary>
	public void Spawn_MyPlayer_withBike()
	{
		// Both selections are 1-based; for character 2 and bike 3 this gives (2-1)*10+3 = 13, so
		// prefab index 12 is spawned.
		int value=(StaticVariables.my_charactedSelected-1)*NO_OF_VEHICLES+StaticVariables.my_bikeSelected;
			GameObject spawnedBike = (GameObject)Instantiate(PlayerVehicle[value-1], DummyBikes[StaticVariables.my_bikeSelected-1].transform.position, Quaternion.identity);
		spawnedBike.transform.rotation=DummyBikes[StaticVariables.my_bikeSelected-1].transform.rotation;
		// The dummy is hidden by scaling it to zero and turning off its collider, not by
		// deactivating it.
		DummyBikes[StaticVariables.my_bikeSelected-1].transform.localScale = new Vector3 (0f, 0f, 0f);
		DummyBikes[StaticVariables.my_bikeSelected-1].GetComponent<BoxCollider>().enabled=false;
		VehicleCam.gameObject.SetActive(true);
		Character.SetActive(false);
		Joystick_UI.gameObject.SetActive(false);
		PlayArea_UI.gameObject.SetActive(true);
		Invoke("Show_Controls",3f);
	}

	void Show_Controls()
	{
		Conrols_UI.SetActive(true);
	}

	/// <summary>
	/// Changes the cam at ramp.
	/// </summary>
	public void ChangeCamAtRamp()
	{
		// Detaching the camera from its parent lets SmoothFollow move it freely after CameraFollow
		// is turned off.
		VehicleCam.transform.parent=null;
		VehicleCam.GetComponent<SmoothFollow>().enabled=true;
		VehicleCam.GetComponent<CameraFollow>().enabled=false;
		// The SmoothFollow values are set one second later through SmoothFollow.Instance, at the
		// same moment as the rain check.
		Invoke("SetValuesChangeActive",1f);
		Invoke("RainOn",1f);
	}

	void SetValuesChangeActive()
	{
		SmoothFollow.Instance.distance =2.7f;
		SmoothFollow.Instance.height =2.91f;
		SmoothFollow.Instance.heightDamping =250f;
		SmoothFollow.Instance.rotationDamping =200f;
	}

	/// <summary>
	/// Changes the cam after stunt.
	/// </summary>
	public void ChangeCamAfterAtStunt()
	{
		VehicleCam.GetComponent<SmoothFollow>().enabled=false;
		VehicleCam.GetComponent<CameraFollow>().enabled=true;
		CameraFollow.camviewvalue=3;
	}

	/// <summary>
	/// Levels the complete_ page.
	/// </summary>
	public void LevelComplete_Page()
	{
		For_LC_Sounds();
		// Clearing Is_LevelComplete inside this block stops a second call from paying again, but
		// the sounds and the ad call still run.
		if(StaticVariables.Is_LevelComplete && !StaticVariables.Is_LevelFailed)
		{
			Conrols_UI.SetActive(false);
			LevelComplete_UI.SetActive(true);
			LevelComplete_UI.GetComponent<PageAnimHandler>().Call_TweenIn();
			myCount=BikeControl.count;
			Debug.Log("how much cold::"+myCount);
			// Tiers: 0–5 gives "Fantastic!", 6–7 "Great Stunt!", 8–10 "Awesome!", since 5 and 7
			// match the earlier branch; a count of 6 adds 600 coins. A count above 10 matches no
			// branch and adds nothing.
			if(myCount<=5)
			{
				myCount=myCount*100;
				RewardCash=myCount;
				Reward_Text.text=""+RewardCash;
				Title_Text.text="Fantastic!";
				PlayerPrefs.SetInt(StaticVariables.TotalCoins,PlayerPrefs.GetInt(StaticVariables.TotalCoins)+RewardCash);
			}
			else if(myCount<=7 && myCount>=5)
			{
				myCount=myCount*100;
				RewardCash=myCount;
				Reward_Text.text=""+RewardCash;
				Title_Text.text="Great Stunt!";
				PlayerPrefs.SetInt(StaticVariables.TotalCoins,PlayerPrefs.GetInt(StaticVariables.TotalCoins)+RewardCash);
			}
			else if(myCount<=NO_OF_VEHICLES && myCount>=7)
			{
				myCount=myCount*100;
				RewardCash=myCount;
				Reward_Text.text=""+RewardCash;
				Title_Text.text="Awesome!";
				PlayerPrefs.SetInt(StaticVariables.TotalCoins,PlayerPrefs.GetInt(StaticVariables.TotalCoins)+RewardCash);
			
			}
			StaticVariables.Is_LevelComplete=false;
			UpdateCash();

			// myCount is 0 only when the count was 0, and then the doubled-reward button is
			// hidden.
			if(myCount==0)
			{
				DoubledReward_Btn.SetActive(false);
			}
			
		}
		// Scheduled whether or not the completion branch ran.
		Invoke("Call_LC_Ad_Here",1f);

		Debug.Log("how much cold::"+myCount);
		CheckAch_Unlock();
	}
	public void Call_LC_Ad_Here()
	{
		#region _SadsService_

		if (AdsManager.Instance)
		{
			AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay);

			//Rate & Share Dialog
			AdsManager.Instance.ShowRateDialog(GameManager.PresentLevel);
			
			if (!AdsManager.Instance.IsShared)
			{
				AdsManager.Instance.ShowShareDialog(GameManager.PresentLevel);
			}
		}
		#endregion
		
		#region _Game Service Handler_
		if (PlayGameServicesHandler.Instance)
		{
			// The leaderboard score is the whole coin balance, not this round's reward.
			PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(PlayerPrefs.GetInt(StaticVariables.TotalCoins), null);
		}
		#endregion
	}


	/// <summary>
	/// Levels the fail_ page.
	/// </summary>
	public void LevelFail_Page()
	{
		For_LC_Sounds();
		if(StaticVariables.Is_LevelFailed && !StaticVariables.Is_LevelComplete)
		{
			Joystick_UI.gameObject.SetActive(false);
			PlayArea_UI.gameObject.SetActive(true);
			Conrols_UI.SetActive(false);
			LevelComplete_UI.SetActive(true);
			LevelComplete_UI.GetComponent<PageAnimHandler>().Call_TweenIn();
			myCount=BikeControl.count;
			Debug.Log("how much cold::"+myCount);
			Title_Text.text="Failed!";
			// Any count up to NO_OF_VEHICLES becomes 0 here, so TempCash is 0 and the next line
			// adds nothing.
			if(myCount<=NO_OF_VEHICLES)
			{
				myCount=myCount*0;
				PlayerPrefs.SetInt(StaticVariables.TempCash,myCount);
				Reward_Text.text=""+PlayerPrefs.GetInt(StaticVariables.TempCash,myCount);
			}
			// If the count is above NO_OF_VEHICLES, TempCash keeps whatever value it held before.
			PlayerPrefs.SetInt(StaticVariables.TotalCoins,PlayerPrefs.GetInt(StaticVariables.TotalCoins)+PlayerPrefs.GetInt(StaticVariables.TempCash));
			StaticVariables.Is_LevelFailed=false;
			UpdateCash();
			if(myCount==0)
			{
				// On failure the button stays visible but cannot be pressed.
				DoubledReward_Btn.GetComponent<Button>().interactable=false;
			}
		}
		Invoke("Call_LF_Ad_Here",1f);
	}
	public void Call_LF_Ad_Here()
	{
		#region _SadsService_
		if (AdsManager.Instance)
		{
			AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail, AdsManager.Instance.levelFailAdDelay);

			//Rate & Share Dialog
			AdsManager.Instance.ShowRateDialog(GameManager.PresentLevel);
			AdsManager.Instance.ShowShareDialog(GameManager.PresentLevel);
		}
		#endregion
		
		#region _Game Service Handler_

		if (PlayGameServicesHandler.Instance)
		{
			PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(PlayerPrefs.GetInt(StaticVariables.TotalCoins), null);
		}
		#endregion
	}

	/// <summary>
	/// Checks the ach_ unlock.
	/// </summary>
	public void CheckAch_Unlock()
	{
		char[] unlockedBikes;
		// Each character is read as one bike's unlock flag; positions 2 to 9 give achievements 2
		// to 9, so the string needs at least ten characters.
		unlockedBikes=PlayerPrefs.GetString(StaticVariables.TotalUnlocked_Bike).ToCharArray();
		if(PresentLevel==1)
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(1);
		}
		if(unlockedBikes[2]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(2);
		}
		if(unlockedBikes[3]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(3);
		}
		if(unlockedBikes[4]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(4);
		}
		if(unlockedBikes[5]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(5);
		}
		if(unlockedBikes[6]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(6);
		}
		if(unlockedBikes[7]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(7);
		}
		if(unlockedBikes[8]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(8);
		}
		if(unlockedBikes[9]=='1')
		{
			PlayGameServicesHandler.Instance.UnlockAchievement(9);
		}
	}


	#region PauseMenu
	/// <summary>
	/// Pause Buttons start.
	/// </summary>
	public void Pause_Show()
	{
		Pause_UI.SetActive(true);
		Pause_UI.GetComponent<PageAnimHandler>().Call_TweenIn();
		// The delay lets the pause tween play before timeScale 0 freezes the game, and Pause_Hide
		// cancels it if play resumes first.
		Invoke("DelayAfter",1.5f);
	}
	/// <summary>
	/// Delayss the after.
	/// </summary>
	public void DelayAfter()
	{
		Conrols_UI.SetActive(false);
		AudioListener.volume=0;
		Time.timeScale=0;
	}
	public void Pause_Hide()
	{
		CancelInvoke("DelayAfter");
		Time.timeScale=1;
		Pause_UI.GetComponent<PageAnimHandler>().Call_TweenOut();
		Conrols_UI.SetActive(true);
		// Pause_UI stays active so its tween-out can play.
		Pause_UI.SetActive(true);
		AudioListener.volume=1;
	}
	#endregion


	/// <summary>
	/// Doubleds the reward.
	/// </summary>
	public void DoubledReward()
	{
		Debug.Log("mycount"+PlayerPrefs.GetInt(StaticVariables.TempCash));
		DoubledReward_Btn.SetActive(false);
		// Adds RewardCash once more, which doubles the payout; hiding the button first allows this
		// only once per page.
		PlayerPrefs.SetInt(StaticVariables.TotalCoins,PlayerPrefs.GetInt(StaticVariables.TotalCoins)+RewardCash);
		UpdateCash();
	}
	/// <summary>
	/// Updates the cash.
	/// </summary>
	public void UpdateCash()
	{
		Avail_Cash_Text.text=""+PlayerPrefs.GetInt(StaticVariables.TotalCoins);
	}

	
	public void LoadLoadingPageTo_Game()
	{
		for (int i = 0; i < LoadingPageStuff.Length; i++)
		{
			LoadingPageStuff[i].GetComponent<MoveUIBase>().CallStart();
		}
		// The 0.6 second wait gives the MoveUIBase animations time to play before the loading
		// screen appears.
		Invoke("LoadLevelToGame",0.6f);
	}
	
	void LoadLevelToGame()
	{
		LoadingBG.enabled=true;
		LoadingBG.transform.parent.gameObject.SetActive(true);
		if(StaticVariables.Is_LoadedFromMenu)
		{
			// iTween calls FillAmountValue each frame with a value rising from 0 to 1 over 0.5
			// seconds, after a 0.5 second delay; without Is_LoadedFromMenu no scene is loaded.
			iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FillAmountValue","delay",0.5f));
		}
	}
	
	void FillAmountValue(float currentVal)
	{
		// Loading starts only when the tween reaches 1, and the async operation is given to
		// ProgressBar.Instance.
		if(currentVal>=1f)
		{
			ProgressBar.Instance.AsyncOperationObj=Application.LoadLevelAsync("MenuScene");

					Debug.Log("loadScene: MenuScene");
		}
	}
	
	/// <summary>
	/// Loads the loading page to_ game_ from GameScene.
	/// </summary>
	public void LoadLoadingPageToGame_FromGame()
	{
		for (int i = 0; i < LoadingPageStuff.Length; i++)
		{
			LoadingPageStuff[i].GetComponent<MoveUIBase>().CallStart();
		}
		Invoke("LoadLevelToGame_FromGame",0.6f);
	}
	
	void LoadLevelToGame_FromGame()
	{
		LoadingBG.enabled=true;
		LoadingBG.transform.parent.gameObject.SetActive(true);
		if(StaticVariables.Is_LoadedFromGame)
		{
			// Same flow as the menu path, but gated on Is_LoadedFromGame, and it reloads
			// GameScene.
			iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FillAmountValueGame","delay",0.5f));
		}
	}
	
	void FillAmountValueGame(float currentVal)
	{
		if(currentVal>=1f)
		{
			ProgressBar.Instance.AsyncOperationObj=Application.LoadLevelAsync("GameScene");
			Debug.Log("loadScene: GameScene");
		}
	}

	void For_Sounds_BG()
	{
		// Play-area music fades up to 0.75 after 1 second; LevelComp_BGS is stopped at once, so it
		// stays silent until For_LC_Sounds plays it.
		iTween.AudioTo(PlayArea_BGS.gameObject,iTween.Hash("audiosource",PlayArea_BGS,"volume",0.75f,"time", 2f,"delay",1f));
		iTween.AudioTo(LevelComp_BGS.gameObject,iTween.Hash("audiosource",LevelComp_BGS,"volume",0.75f,"time",2f,"delay",2f));
		LevelComp_BGS.Stop();
	}
	void For_LC_Sounds()
	{
		iTween.AudioTo(PlayArea_BGS.gameObject,iTween.Hash("audiosource",PlayArea_BGS,"volume",0f,"time", 0.75f));
		LevelComp_BGS.Play();
		iTween.AudioTo(LevelComp_BGS.gameObject,iTween.Hash("audiosource",LevelComp_BGS,"volume",0.75f,"time",0.75f));
		// Three seconds after a result page opens, all audio is muted through the listener; only
		// Pause_Hide sets the volume back to 1.
		Invoke("Off_Sound",3f);
	}
	void Off_Sound()
	{
		AudioListener.volume=0;
	}

	public void RainOn()
	{
		DirectionLight=DirectionLight.GetComponent<Light>();
		// Only the rainy version of theme 0: the light fades from 1 to 0 over one second through
		// UpdateVal, then ShowRainEffect turns the rain on.
		if(ThemeValue==0 && rainValue == 1)
		{
		iTween.ValueTo(gameObject,iTween.Hash(
				"from",1f, 
				"to",0,
				"time", 1f,
				"onupdate","UpdateVal",
				"oncomplete", "ShowRainEffect",
				"oncompletetarget", gameObject));
		
		}
	}
	void ShowRainEffect()
	{
		RainParticle.SetActive(true);
	}
	public void UpdateVal(float val)
	{
		DirectionLight.intensity=val;
  	}
}
