public class StaticVariables {

	// What the menu hands to GameScene; both selections are 1-based.
	public static int my_charactedSelected=1;
	public static int my_bikeSelected=1;
	public static bool Is_LevelComplete, Is_LevelFailed;
	public static bool Is_LoadedFromMenu, Is_LoadedFromGame;

	// PlayerPrefs keys.
	public const string TotalCoins="TotalCoins";
	public const string TempCash="TempCash";
	public const string TotalUnlocked_Bike="TotalUnlocked_Bike";
}
