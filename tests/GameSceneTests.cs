using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

// Each test loads GameScene as the example does: character 2, bike 3, 100 coins saved.
public class GameSceneTests {
	readonly StringWriter log=new StringWriter();
	readonly GameManager gm;

	public GameSceneTests() {
		System.Console.SetOut(log);
		StaticVariables.my_charactedSelected=2;
		StaticVariables.my_bikeSelected=3;
		StaticVariables.Is_LoadedFromMenu=StaticVariables.Is_LoadedFromGame=true;
		StaticVariables.Is_LevelComplete=StaticVariables.Is_LevelFailed=false;
		PlayerPrefs.SetInt(StaticVariables.TotalCoins, 100);
		PlayerPrefs.SetString(StaticVariables.TotalUnlocked_Bike, "0011000001");
		// Level complete leaves the volume at 0, and a time scale of 0 would keep PlayerLoop
		// frames from advancing game time.
		Time.timeScale=AudioListener.volume=1;
		gm=Program.LoadGameScene();
	}

	static int Coins { get { return PlayerPrefs.GetInt(StaticVariables.TotalCoins); } }

	/// <summary>
	/// Sets what a ride leaves, count bikes cleared and a completed level, then opens the page.
	/// </summary>
	void Complete(int count) {
		BikeControl.count=count;
		StaticVariables.Is_LevelComplete=true;
		gm.LevelComplete_Page();
	}

	void AssertSaid(params string[] lines) {
		foreach (string line in lines) Assert.Contains(line, log.ToString());
	}

	[Fact]
	public void Round_start_sets_up_play_and_moves_level_ramp_and_theme_on() {
		Assert.False(gm.PlayArea_UI.gameObject.activeSelf || gm.Conrols_UI.activeSelf || gm.RainParticle.activeSelf);
		AssertSaid("ads: status InGame");
		Assert.Equal(0.75f, gm.PlayArea_BGS.volume);
		// Each load moves the level on by one, wrapping at NO_OF_VEHICLES, and the new scene's
		// active ramp is the one Ramp_Count named just before it.
		for (int round=0; round<12; round++) {
			int level=GameManager.PresentLevel, ramp=GameManager.Ramp_Count;
			GameManager next=Program.LoadGameScene();
			Assert.Equal((level+1)%GameManager.NO_OF_VEHICLES, GameManager.PresentLevel);
			Assert.Equal(new[] { next.Ramps[ramp] }, next.Ramps.Where(r => r.activeSelf));
			Assert.Equal(new[] { next.Environments[next.ThemeValue] }, next.Environments.Where(e => e.activeSelf));
			Assert.Equal(next.ThemeValue==2, next.SnowParticle.activeSelf);
			Assert.Same(next.Skyy[next.ThemeValue==0 && next.rainValue==1 ? 1 : 0], RenderSettings.skybox);
		}
	}

	[Fact]
	public void Spawn_puts_the_chosen_bike_in_the_dummys_place() {
		gm.Spawn_MyPlayer_withBike();
		// The controls are still hidden 2.9 s after the spawn and are up by 3.1 s.
		PlayerLoop.Play(2.9f);
		Assert.False(gm.Conrols_UI.activeSelf);
		PlayerLoop.Play(0.2f);
		BikeControl bike=Object.FindObjectOfType<BikeControl>();
		Transform dummy=gm.DummyBikes[2].transform;
		// Character 2 with bike 3 spawns a copy of PlayerBike13 in the third dummy's place; that
		// dummy shrinks to scale 0 and its collider goes off.
		Assert.Equal("PlayerBike13(Clone)", bike.gameObject.name);
		Assert.Equal((dummy.position, dummy.rotation), (bike.transform.position, bike.transform.rotation));
		Assert.Equal(new Vector3(0, 0, 0), dummy.localScale);
		Assert.False(dummy.GetComponent<BoxCollider>().enabled || gm.Character.activeSelf || gm.Joystick_UI.gameObject.activeSelf);
		Assert.True(gm.VehicleCam.gameObject.activeSelf && gm.PlayArea_UI.gameObject.activeSelf && gm.Conrols_UI.activeSelf);
	}

	[Fact]
	public void Ramp_camera_trails_the_bike_and_rain_dims_the_light() {
		gm.Spawn_MyPlayer_withBike();
		PlayerLoop.Play(0.1f);
		gm.ThemeValue=0;
		gm.rainValue=1;
		gm.ChangeCamAtRamp();
		Assert.Null(gm.VehicleCam.transform.parent);
		Assert.True(gm.VehicleCam.GetComponent<SmoothFollow>().enabled);
		Assert.False(gm.VehicleCam.GetComponent<CameraFollow>().enabled);
		PlayerLoop.Play(1.5f);
		SmoothFollow follow=SmoothFollow.Instance;
		Assert.Equal((2.7f, 2.91f, 250f, 200f), (follow.distance, follow.height, follow.heightDamping, follow.rotationDamping));
		// The light is about halfway down 1.5 s after the ramp call, and off with rain falling a
		// second later.
		Assert.Equal(0.5f, gm.DirectionLight.intensity, 1);
		Assert.False(gm.RainParticle.activeSelf);
		PlayerLoop.Play(1);
		Assert.Equal(0f, gm.DirectionLight.intensity);
		Assert.True(gm.RainParticle.activeSelf);
		// With 20 ms frames, rotationDamping 200 gives a Lerp factor of 4 and heightDamping 250
		// gives 5, both clamped to 1, so the camera sits exactly on its target.
		Vector3 bike=Object.FindObjectOfType<BikeControl>().transform.position;
		Assert.Equal(bike+new Vector3(0, 2.91f, -2.7f), gm.VehicleCam.transform.position);
	}

	[Fact]
	public void Camera_after_the_stunt_follows_view_3() {
		gm.Spawn_MyPlayer_withBike();
		gm.ChangeCamAtRamp();
		PlayerLoop.Play(2);
		gm.ChangeCamAfterAtStunt();
		PlayerLoop.Play(0.1f);
		CameraFollow view=gm.VehicleCam.GetComponent<CameraFollow>();
		Assert.False(gm.VehicleCam.GetComponent<SmoothFollow>().enabled);
		Assert.True(view.enabled);
		Assert.Equal(3, CameraFollow.camviewvalue);
		Assert.Equal(Object.FindObjectOfType<BikeControl>().transform.position+view.views[3], view.transform.position);
	}

	[Fact]
	public void Level_complete_pays_the_reward_and_reports_it() {
		gm.Conrols_UI.SetActive(true);
		// Six bikes cleared pay 600: the 100 saved become 700, both shown and saved.
		Complete(6);
		Assert.True(gm.LevelComplete_UI.activeSelf && gm.LevelComp_BGS.isPlaying);
		Assert.False(gm.Conrols_UI.activeSelf);
		Assert.Equal(("Great Stunt!", "600", "700"), (gm.Title_Text.text, gm.Reward_Text.text, gm.Avail_Cash_Text.text));
		Assert.Equal(700, Coins);
		PlayerLoop.Play(1.1f);
		Assert.Equal(new Vector3(1, 1, 1), gm.LevelComplete_UI.transform.localScale);
		AssertSaid("ads: status LevelComplete", "ads: rate dialog", "ads: share dialog", "leaderboard score 700");
		// The volume is still up 1.1 s after the page and is down to 0 by 3.1 s.
		Assert.Equal(1f, AudioListener.volume);
		PlayerLoop.Play(2);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Theory]
	[InlineData(0, "Fantastic!", 100, false)]
	[InlineData(8, "Awesome!", 900, true)]
	[InlineData(11, "", 100, true)]
	public void Reward_brackets_pay_once(int count, string title, int coins, bool doubleShown) {
		Complete(count);
		Assert.Equal((title, coins, doubleShown), (gm.Title_Text.text, Coins, gm.DoubledReward_Btn.activeSelf));
		gm.LevelComplete_Page();
		Assert.Equal(coins, Coins);
	}

	[Fact]
	public void Achievements_follow_the_level_and_the_unlocked_bikes() {
		GameManager.PresentLevel=1;
		gm.CheckAch_Unlock();
		GameManager.PresentLevel=2;
		gm.CheckAch_Unlock();
		// Level 1 reports achievements 1, 2, 3 and 9, and level 2 reports the last three; the
		// regex takes the one digit after each "achievement".
		Assert.Equal("1 2 3 9 2 3 9", string.Join(" ", Regex.Matches(log.ToString(), @"achievement (\d)").Select(m => m.Groups[1].Value)));
	}

	[Fact]
	public void Level_failed_pays_nothing_and_reports_it() {
		BikeControl.count=4;
		StaticVariables.Is_LevelFailed=true;
		// A failed ride of 4 bikes pays 0, leaving the 100 saved, and the double button cannot be
		// pressed.
		gm.LevelFail_Page();
		Assert.Equal(("Failed!", "0", "100"), (gm.Title_Text.text, gm.Reward_Text.text, gm.Avail_Cash_Text.text));
		Assert.Equal(100, Coins);
		Assert.False(gm.DoubledReward_Btn.GetComponent<Button>().interactable);
		PlayerLoop.Play(1.1f);
		AssertSaid("ads: status LevelFail", "ads: rate dialog", "ads: share dialog", "leaderboard score 100");
	}

	[Fact]
	public void Doubled_reward_pays_the_round_again() {
		Complete(6);
		// Pays the round's 600 again: 700 plus 600 makes 1300, and the button hides.
		gm.DoubledReward();
		Assert.Equal(1300, Coins);
		Assert.Equal("1300", gm.Avail_Cash_Text.text);
		Assert.False(gm.DoubledReward_Btn.activeSelf);
	}

	[Fact]
	public void Pause_stops_time_and_sound_until_resumed() {
		gm.Conrols_UI.SetActive(true);
		gm.Pause_Show();
		Assert.True(gm.Pause_UI.activeSelf);
		// The page reaches full size before time stops; once timeScale is 0, PlayerLoop frames add
		// no game time, so tweens and timed calls stand still.
		PlayerLoop.Play(1.6f);
		Assert.Equal(new Vector3(1, 1, 1), gm.Pause_UI.transform.localScale);
		Assert.Equal((false, 0f, 0f), (gm.Conrols_UI.activeSelf, AudioListener.volume, Time.timeScale));
		gm.Pause_Hide();
		Assert.Equal((true, 1f, 1f), (gm.Conrols_UI.activeSelf, AudioListener.volume, Time.timeScale));
		PlayerLoop.Play(0.6f);
		Assert.False(gm.Pause_UI.activeSelf);
		// A second pause, hidden after 1 s, must still leave controls, sound and time on a second
		// later.
		gm.Pause_Show();
		PlayerLoop.Play(1);
		gm.Pause_Hide();
		PlayerLoop.Play(1);
		Assert.Equal((true, 1f, 1f), (gm.Conrols_UI.activeSelf, AudioListener.volume, Time.timeScale));
	}

	[Theory]
	[InlineData(true, "MenuScene")]
	[InlineData(false, "GameScene")]
	public void Back_to_the_menu_loads_it_only_when_loaded_from_the_menu(bool fromMenu, string level) {
		StaticVariables.Is_LoadedFromMenu=fromMenu;
		Vector3 place=gm.LoadingPageStuff[0].transform.position;
		gm.LoadLoadingPageTo_Game();
		// The loading items are mid-tween at 0.2 s and back in place by 0.55 s, the image comes on
		// by 0.65 s, and the load follows by 1.75 s.
		PlayerLoop.Play(0.2f);
		Assert.NotEqual(place, gm.LoadingPageStuff[0].transform.position);
		PlayerLoop.Play(0.35f);
		Assert.Equal(place, gm.LoadingPageStuff[0].transform.position);
		Assert.False(gm.LoadingBG.enabled);
		PlayerLoop.Play(0.1f);
		Assert.True(gm.LoadingBG.enabled && gm.LoadingBG.transform.parent.gameObject.activeSelf);
		PlayerLoop.Play(1.1f);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(fromMenu ? 1 : 0, ProgressBar.Instance.bar.fillAmount);
	}

	[Fact]
	public void Play_again_starts_a_new_round_with_level_and_ramp_moved_on() {
		System.Console.SetIn(new StringReader("LoadLoadingPageToGame_FromGame\n"));
		// Main reads commands from the string and stops at its end; Main's own load prints the
		// second round line, and the reload after the command prints the third.
		Program.Main(new[] { "2", "3" });
		var rounds=Regex.Matches(log.ToString(), @"round start: level (\d+),.* Ramp(\d)").Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
		Assert.Equal((rounds[1].Item1+1)%GameManager.NO_OF_VEHICLES, rounds[2].Item1);
		Assert.Equal((rounds[1].Item2+1)%3, rounds[2].Item2);
	}
}
