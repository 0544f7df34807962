// The start: does Unity's part for GameScene. It builds the scene as its scene file would (art is blank),
// plays frames and calls the GameManager method that each typed line names, as a button or game event would.
using System.Linq;
using GameADs;
using UnityEngine;
using UnityEngine.UI;
public static class Program {

	/// <summary>
	/// Service objects that outlive GameScene: they are built on the first load only and spared
	/// when the old scene is dropped.
	/// </summary>
	static GameObject ads, services;

	static GameObject Obj(string name, bool active=true) {
		GameObject g=new GameObject(name);
		g.SetActive(active);
		return g;
	}
	static T Make<T>(string name, bool active=true) where T : Component, new() { return Obj(name, active).AddComponent<T>(); }
	static GameObject[] Many(string name, int count) { return Enumerable.Range(0, count).Select(i => Obj(name+i)).ToArray(); }

	// Loads GameScene: drops the objects of the scene before, but for the persistent services, and plays its first frames.
	public static GameManager LoadGameScene() {
		GameObject.All.RemoveAll(g => g!=ads && g!=services);
		if (!ads) {
			ads=Make<AdsManager>("AdsManager").gameObject;
			services=Make<PlayGameServicesHandler>("PlayGameServicesHandler").gameObject;
		}
		Application.loadedLevelName="GameScene";
		GameManager gm=Make<GameManager>("GameManager");
		// Twenty inactive templates, PlayerBike1 to PlayerBike20, so only the copy spawned from
		// one of them counts as the bike.
		gm.PlayerVehicle=Enumerable.Range(1, 20).Select(i => Make<BikeControl>("PlayerBike"+i, false).gameObject).ToArray();
		gm.DummyBikes=new GameObject[GameManager.NO_OF_VEHICLES];
		// One dummy per level, 4 units apart on x and each turned a little more, so a test can
		// tell whose place the bike took: DummyBike3 stands at (8, 0, 8) with rotation y 0.2.
		for (int i=0; i<GameManager.NO_OF_VEHICLES; i++) {
			gm.DummyBikes[i]=Make<BoxCollider>("DummyBike"+(i+1)).gameObject;
			gm.DummyBikes[i].transform.position=new Vector3(i*4, 0, 8);
			gm.DummyBikes[i].transform.rotation=new Quaternion { y=0.1f*i, w=1 };
		}
		gm.VehicleCam=Make<Camera>("VehicleCam", false);
		gm.VehicleCam.transform.parent=Obj("CameraRig").transform;
		SmoothFollow smooth=gm.VehicleCam.gameObject.AddComponent<SmoothFollow>();
		smooth.enabled=false;
		smooth.distance=6;
		smooth.height=3;
		// CameraFollow's four offsets make camviewvalue 0 to 3 valid.
		gm.VehicleCam.gameObject.AddComponent<CameraFollow>().views=new[] { new Vector3(0, 2, -5), new Vector3(3, 2, 0), new Vector3(0, 6, -2), new Vector3(-4, 3, 4) };
		gm.Character=Obj("Character");
		gm.Joystick_UI=Make<Canvas>("Joystick_UI");
		gm.PlayArea_UI=Make<Canvas>("PlayArea_UI");
		gm.LevelComplete_UI=Make<PageAnimHandler>("LevelComplete_UI", false).gameObject;
		gm.Pause_UI=Make<PageAnimHandler>("Pause_UI", false).gameObject;
		gm.Conrols_UI=Obj("Conrols_UI");
		gm.DoubledReward_Btn=Make<Button>("DoubledReward_Btn").gameObject;
		gm.Environments=Many("Environment", 3);
		gm.Ramps=Many("Ramp", 3);
		gm.RainParticle=Obj("Rain");
		gm.SnowParticle=Obj("Snow");
		gm.DirectionLight=Make<Light>("DirectionLight");
		gm.Skyy=new[] { new Material { name="ClearSky" }, new Material { name="RainSky" } };
		gm.Reward_Text=Make<Text>("Reward_Text");
		gm.Avail_Cash_Text=Make<Text>("Avail_Cash_Text");
		gm.Title_Text=Make<Text>("Title_Text");
		gm.PlayArea_BGS=Make<AudioSource>("PlayArea_BGS");
		gm.LevelComp_BGS=Make<AudioSource>("LevelComp_BGS");
		gm.LoadingBG=Make<Image>("LoadingBG");
		gm.LoadingBG.enabled=false;
		gm.LoadingBG.transform.parent=Obj("LoadingPage", false).transform;
		gm.LoadingBG.gameObject.AddComponent<ProgressBar>().bar=Make<Image>("ProgressBar");
		gm.LoadingPageStuff=Many("LoadingPageStuff", 3);
		// The tween runs from 1 to 0, so each item starts 900 units above its place and ends on
		// it.
		foreach (GameObject stuff in gm.LoadingPageStuff) stuff.AddComponent<MoveUIBase>().startOffset=new Vector3(0, 900, 0);
		// This is 200 frames of 20 ms: new scripts get Awake and Start, and timed calls due within
		// 4 s fire before the round-start line.
		PlayerLoop.Play(4);
		Show("round start", gm);
		return gm;
	}

	static string Active(params GameObject[] objects) { return string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name)); }

	// One line of what the screen shows.
	static void Show(string what, GameManager gm) {
		// Only active objects are searched, so this is the spawned bike, or none before the spawn.
		BikeControl bike=Object.FindObjectOfType<BikeControl>();
		GameObject cam=gm.VehicleCam.gameObject, button=gm.DoubledReward_Btn;
		System.Console.WriteLine(what+": level "+GameManager.PresentLevel+", "+Active(gm.Environments)+" "+RenderSettings.skybox.name+" "+Active(gm.Ramps)
			+" | bike "+(bike ? bike.gameObject.name+" at "+bike.transform.position : "none")
			+" | camera "+(!cam.activeSelf ? "off" : cam.GetComponent<SmoothFollow>().enabled ? "SmoothFollow" : "CameraFollow view "+CameraFollow.camviewvalue)+" at "+cam.transform.position
			+" | up: "+Active(gm.PlayArea_UI.gameObject, gm.Conrols_UI, gm.LevelComplete_UI, gm.Pause_UI, gm.LoadingBG.transform.parent.gameObject)
			+" | title \""+gm.Title_Text.text+"\" reward \""+gm.Reward_Text.text+"\" cash \""+gm.Avail_Cash_Text.text+"\""
			+" | double reward "+(!button.activeSelf ? "hidden" : button.GetComponent<Button>().interactable ? "shown" : "not interactable")
			+" | light "+gm.DirectionLight.intensity+" "+Active(gm.RainParticle, gm.SnowParticle)
			+" | time scale "+Time.timeScale+", volume "+AudioListener.volume);
	}

	// Arguments: the character and bike that the menu chose (1 1 by default) and the saved unlock string.
	public static void Main(string[] args) {
		StaticVariables.my_charactedSelected=args.Length>0 ? int.Parse(args[0]) : 1;
		StaticVariables.my_bikeSelected=args.Length>1 ? int.Parse(args[1]) : 1;
		StaticVariables.Is_LoadedFromMenu=StaticVariables.Is_LoadedFromGame=true;
		PlayerPrefs.SetString(StaticVariables.TotalUnlocked_Bike, args.Length>2 ? args[2] : "1000000000");
		GameManager gm=LoadGameScene();
		for (string line; (line=System.Console.ReadLine())!=null;) {
			string[] words=line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length==0) continue;
			// A count after the method name, as in "LevelComplete_Page 6"; the |= keeps an outcome
			// flag that is already set.
			if (words.Length>1) {
				// What the ride left: the bikes cleared and the round's outcome.
				BikeControl.count=int.Parse(words[1]);
				StaticVariables.Is_LevelComplete|=words[0]=="LevelComplete_Page";
				StaticVariables.Is_LevelFailed|=words[0]=="LevelFail_Page";
			}
			// Calls the named method with a null argument, or none, on every component that has
			// it; an unknown name does nothing.
			gm.gameObject.SendMessage(words[0], null);
			PlayerLoop.Play(4);
			Show(words[0], gm);
			if (Application.loadedLevelName=="MenuScene") return;
			// LoadLevelAsync only records the name, so a pending load means GameScene is rebuilt
			// here; the fresh ProgressBar then becomes Instance with no load pending.
			if (ProgressBar.Instance.AsyncOperationObj!=null) gm=LoadGameScene();
		}
	}
}
