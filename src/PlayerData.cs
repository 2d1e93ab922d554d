/*
 * Stores player progress, settings, inventory, mission flags and character data in Unity
 * PlayerPrefs. Most values are kept as strings encrypted with TEA under a per-install key. Each
 * getter checks HasKey, then decrypts and parses the value, and returns a fixed default when the
 * key is absent. Each setter encrypts the value's string form and calls PlayerPrefs.Save straight
 * away. Coins and gems also store a chain of MD5 hashes that is checked on every read. InitSaves
 * must run before anything else: it sets the key and, on a first run or an older save version,
 * re-encrypts the stored keys from an old key to the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerData {
	/// <summary>
	/// Each event is raised by the matching setter after it has saved. Only the sound volume,
	/// currency, gem, resurrect, both ahead counters and energy setters raise events; every other
	/// setter changes storage without notifying anyone.
	/// </summary>
	public static event Action<float> OnSoundVolumeChanged;
	public static event Action<int> OnCurrencyChanged;
	public static event Action<int> OnGemChanged;
	public static event Action<int> OnUtilsAhead1000Changed;
	public static event Action<int> OnUtilsAhead2500Changed;
	public static event Action<int> OnUtilsResurrectChanged;
	public static event Action<int> OnEnergyChanged;	
	//Get DaiLy
	public static int dailyRewardIndex
	{
		get
		{
			// A fresh install has no key here, so the index starts at 0.
			if(PlayerPrefs.HasKey("DailyRewardIndex"))
			{
				// As in every getter in this class, a stored string that does not decrypt to a
				// valid number makes int.Parse throw a FormatException instead of falling back to
				// the default.
				return int.Parse(Decrypt(PlayerPrefs.GetString("DailyRewardIndex")));
			}
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("DailyRewardIndex", Encrypt(value.ToString()));
			// Saving on every assignment writes the change to disk at once, so it survives a crash
			// right after the set. Code that assigns several properties in a row causes one disk
			// write per assignment.
			PlayerPrefs.Save();
		}
	}
	
	//Get Is All Characher Awarded
	public static bool isAllCharacterAwarded
	{
		get
		{
			if(PlayerPrefs.HasKey("IsAllCharacterAwarded"))
			{
				// bool.Parse accepts the "True"/"False" text that bool.ToString produced in the
				// setter.
				return bool.Parse(Decrypt(PlayerPrefs.GetString("IsAllCharacterAwarded")));
			}

			return false;
		}
		set
		{
			PlayerPrefs.SetString("IsAllCharacterAwarded", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
		
	public static int highestScore {
		get {
			if (PlayerPrefs.HasKey("highestScore")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("highestScore")));
			
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("highestScore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int pendToPostHighestScore {
		get {
			if (PlayerPrefs.HasKey("pendToPostHighestScore")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("pendToPostHighestScore")));
			
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("pendToPostHighestScore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int longestRun {
		get {
			if (PlayerPrefs.HasKey("longestRun")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("longestRun")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("longestRun", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int lastRun {
		get {
			if (PlayerPrefs.HasKey("lastRun")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("lastRun")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("lastRun", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int mostCoins {
		get {
			if (PlayerPrefs.HasKey("mostCoins")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("mostCoins")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("mostCoins", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Callers that write totalGames++ run a full get then set, so the value is decrypted, parsed,
	/// re-encrypted and saved for a single increment.
	/// </summary>
	public static int totalGames {
		get {
			if (PlayerPrefs.HasKey("totalGames")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalGames")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("totalGames", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int totalDistance {
		get {
			if (PlayerPrefs.HasKey("totalDistance")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalDistance")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("totalDistance", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int totalCoins {
		get {
			if (PlayerPrefs.HasKey("totalCoins")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalCoins")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("totalCoins", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Currency has three stored states: hashed (cCoins present), legacy (only availableCoins
	/// present) and empty. A missing key in any state yields 0.
	/// </summary>
	public static int currency {
		get {
			int ac = 0;
			
			// With no cCoins hash, the coins were never written by the setter below. The legacy
			// availableCoins key, if present, is read once and migrated.
			if (!PlayerPrefs.HasKey("cCoins")) {
				if (PlayerPrefs.HasKey("availableCoins")) {
					// These logs print the raw stored string, its decrypted form and the save
					// version to the Unity console on every legacy read.
					Debug.Log("currency "+PlayerPrefs.GetString("availableCoins"));
					Debug.Log("currency "+Decrypt(PlayerPrefs.GetString("availableCoins")));
					Debug.Log("HasKey savedVersion"+PlayerPrefs.HasKey("saveVersion"));
					if(PlayerPrefs.HasKey("saveVersion"))
					{
						Debug.Log("Saved version "+PlayerPrefs.GetString("saveVersion"));
					}
					ac = int.Parse(Decrypt(PlayerPrefs.GetString("availableCoins")));
					// Values above 500,000,000 are replaced rather than clamped to the limit:
					// 600,000,000 becomes 500, while 500,000,000 itself is kept.
					if(ac > 500000000)
						ac = 500;
					// Assigning through the setter writes aCoins, cCoins and eeset and raises
					// OnCurrencyChanged, so the next read takes the hashed branch. availableCoins
					// stays in storage but is no longer read once cCoins exists.
					currency = ac;
				}
			} else {
				// If cCoins exists but aCoins does not, ac stays 0 and 0 is returned.
				if (PlayerPrefs.HasKey("aCoins")) {
					string ac_str = Decrypt (PlayerPrefs.GetString ("aCoins"));
					ac = int.Parse (ac_str);
					// Two checks must both pass: cCoins against the decrypted coin text, and eeset
					// against the cCoins string. Both were produced by GameController.GetMd5Hash
					// in the setter. The hashes are of plain text, so re-encrypting aCoins under a
					// new key leaves them valid.
					if (GameController.VerifyMd5Hash (ac_str, PlayerPrefs.GetString ("cCoins")) && GameController.VerifyMd5Hash (PlayerPrefs.GetString ("cCoins"), PlayerPrefs.GetString ("eeset"))) {
						// Set value correctly
					} else {
						// On a mismatch the value is zeroed, but the next statement sets a
						// property on a null GameObject. That throws a NullReferenceException out
						// of the getter, so the caller never receives the zero.
						ac = 0;
						GameObject null_obj = null;
						null_obj.name = string.Empty;	// Crash the game
					}
				} else {
				}
			}
			return ac;
		}
		set {
			// The same replacement as the legacy read: 500,000,001 is stored as 500.
			int ac = value;
			if(ac > 500000000)
				ac = 500;
			
			PlayerPrefs.SetString("aCoins", Encrypt(ac.ToString()));
			// cCoins must be written before eeset, because eeset is hashed from the cCoins string
			// read back from PlayerPrefs.
			PlayerPrefs.SetString("cCoins", GameController.GetMd5Hash(ac.ToString()));
			PlayerPrefs.SetString("eeset", GameController.GetMd5Hash(PlayerPrefs.GetString("cCoins")));
			PlayerPrefs.Save();
			
			// Listeners receive the stored value after replacement, which can differ from what was
			// assigned.
			if (OnCurrencyChanged != null) {
				OnCurrencyChanged(ac);
			}
		}
	}	
	
	/// <summary>
	/// totalGems is a plain encrypted counter with no hash check, unlike gems below.
	/// </summary>
	public static int totalGems {
		get {
			if (PlayerPrefs.HasKey("totalGems")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalGems")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("totalGems", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int gems {
		get {
			int gem = 0;
			
			// Same three-state scheme as currency, using cGems, aGems, eeset_gem and the legacy
			// availableGems key.
			if (!PlayerPrefs.HasKey("cGems")) {
				if (PlayerPrefs.HasKey("availableGems")) {
					gem = int.Parse(Decrypt(PlayerPrefs.GetString("availableGems")));
					if(gem > 500000000)
						gem = 500;
					// Migrates the legacy value through the setter, which writes the hash chain
					// and raises OnGemChanged during a read.
					gems = gem;
				}
			} else {
				if (PlayerPrefs.HasKey("aGems")) {
					string gem_str = Decrypt(PlayerPrefs.GetString("aGems"));
					gem = int.Parse(gem_str);
					// cGems is checked against the decrypted text and eeset_gem against cGems.
					// Both must match.
					if (GameController.VerifyMd5Hash (gem_str, PlayerPrefs.GetString ("cGems")) && GameController.VerifyMd5Hash (PlayerPrefs.GetString ("cGems"), PlayerPrefs.GetString ("eeset_gem"))) {
						// Set value correctly
					} else {
						// On a mismatch the null GameObject access throws before the zero can be
						// returned.
						gem = 0;
						GameObject null_obj = null;
						null_obj.name = string.Empty;	// Crash the game
					}
				} else {
				}
			}
			return gem;
		}
		set {
			int gem = value;
			
			if(gem > 500000000)
				gem = 500;
				
			PlayerPrefs.SetString("aGems", Encrypt(gem.ToString()));
			PlayerPrefs.SetString("cGems", GameController.GetMd5Hash(gem.ToString()));
			// Like eeset for coins, eeset_gem hashes the cGems string just written, so the order
			// of these writes matters.
			PlayerPrefs.SetString("eeset_gem", GameController.GetMd5Hash(PlayerPrefs.GetString("cGems")));
			PlayerPrefs.Save();
			if(OnGemChanged != null)
			{
				OnGemChanged(gem);
			}
		}
	}
	
	public static int highestMultiplier {
		get {
			if (PlayerPrefs.HasKey("highestMultiplier")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("highestMultiplier")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("highestMultiplier", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static float settingsSensitivity {
		get {
			if (PlayerPrefs.HasKey("settingsSensitivity")) {
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSensitivity")));
			}
			// Sensitivity and both volumes default to 1.0 when never set.
			return 1.0f;
		}
		set {
			PlayerPrefs.SetString("settingsSensitivity", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static float settingsSoundVolume {
		get {
			if (PlayerPrefs.HasKey("settingsSoundVolume")) {
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSoundVolume")));
			}
			return 1.0f;
		}
		set {
			PlayerPrefs.SetString("settingsSoundVolume", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			
			// Only the sound volume notifies listeners; the music volume setter below raises no
			// event.
			if (OnSoundVolumeChanged != null) {
				OnSoundVolumeChanged(value);
			}
		}
	}
	
	public static float settingsMusicVolume {
		get {
			if (PlayerPrefs.HasKey("settingsMusicVolume")) {
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsMusicVolume")));
			}
			return 1.0f;
		}
		set {
			PlayerPrefs.SetString("settingsMusicVolume", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int currentRoadTutorialProgress {
		get {
			if (PlayerPrefs.HasKey("currentRoadTutorialProgress")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("currentRoadTutorialProgress")));
			}
			// The default is -1 rather than 0, so callers can tell an unsaved state from a stored
			// 0.
			return -1;
		}
		set {
			PlayerPrefs.SetString("currentRoadTutorialProgress", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupMagnet {
		get {
			if (PlayerPrefs.HasKey("powerupMagnet")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupMagnet")));
			}
			// Powerup values default to 1 rather than 0 when absent.
			return 1;
		}
		set {
			PlayerPrefs.SetString("powerupMagnet", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupMegaCoin {
		get {
			if (PlayerPrefs.HasKey("powerupMegaCoin")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupMegaCoin")));
			}
			return 1;
		}
		set {
			PlayerPrefs.SetString("powerupMegaCoin", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupInvisibility {
		get {
			if (PlayerPrefs.HasKey("powerupInvisibility")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupInvisibility")));
			}
			return 1;
		}
		set {
			PlayerPrefs.SetString("powerupInvisibility", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupBoost {
		get {
			if (PlayerPrefs.HasKey("powerupBoost")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupBoost")));
			}
			return 1;
		}
		set {
			PlayerPrefs.SetString("powerupBoost", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupCoinValues {
		get {
			if (PlayerPrefs.HasKey("powerupCoinValues")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupCoinValues")));
			}
			return 1;
		}
		set {
			PlayerPrefs.SetString("powerupCoinValues", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int utilsResurrect {
		get {
			if (PlayerPrefs.HasKey("utilsResurrect")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsResurrect")));
			}
			// The utility counters default to 0, and each setter raises its own event with the raw
			// assigned value.
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsResurrect", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			if (OnUtilsResurrectChanged != null) {
				OnUtilsResurrectChanged(value);
			}
		}
	}
	
	public static int utilsAhead1000 {
		get {
			if (PlayerPrefs.HasKey("utilsAhead1000")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead1000")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsAhead1000", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			
			if (OnUtilsAhead1000Changed != null) {
				OnUtilsAhead1000Changed(value);
			}
		}
	}
	
	public static int utilsAhead2500 {
		get {
			if (PlayerPrefs.HasKey("utilsAhead2500")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead2500")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsAhead2500", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			
			if (OnUtilsAhead2500Changed != null) {
				OnUtilsAhead2500Changed(value);
			}
		}
	}
	
	/// <summary>
	/// Reads the named character's helmet level (0 if absent), adds one below 5 and stores it. For
	/// example, 4 becomes 5, and 5 stays 5 but is still rewritten and saved.
	/// </summary>
	public static void UpgradeHelmet(string character){
		int lv = 0;
		if(PlayerPrefs.HasKey("utilsHelmet_"+character)){
			lv = int.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_"+character)));
		}
		if(lv < 5){			
			lv++;
		}
		PlayerPrefs.SetString("utilsHelmet_"+character, Encrypt(lv.ToString()));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// The key is built from currentCharacter on every access. When no character is stored, each
	/// read or write calls GameCharSceneSetting for the fallback name.
	/// </summary>
	public static int utilsHelmet {
		get {
			if(PlayerPrefs.HasKey("utilsHelmet_"+PlayerData.currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_"+PlayerData.currentCharacter)));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsHelmet_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	// Boots
	public static void UpgradeBoots(string character){
		int lv = 0;
		if(PlayerPrefs.HasKey("utilsBoots_"+character)){
			lv = int.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_"+character)));
		}
		if(lv < 5){			
			lv++;
		}
		PlayerPrefs.SetString("utilsBoots_"+character, Encrypt(lv.ToString()));
		PlayerPrefs.Save();
	}
	
	public static int utilsBoots {
		get {			
			if(PlayerPrefs.HasKey("utilsBoots_"+PlayerData.currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_"+PlayerData.currentCharacter)));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsBoots_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	// Shield
	public static void UpgradeShield(string character){
		int lv = 0;
		if(PlayerPrefs.HasKey("utilsShield_"+character)){
			lv = int.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_"+character)));
		}
		if(lv < 5){			
			lv++;
		}
		PlayerPrefs.SetString("utilsShield_"+character, Encrypt(lv.ToString()));
		PlayerPrefs.Save();
	}
	public static int utilsShield {
		get {
			if(PlayerPrefs.HasKey("utilsShield_"+PlayerData.currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_"+PlayerData.currentCharacter)));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("utilsShield_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	// Equip stuff
	public static void EquipHelmet(string character){
		// Equip methods only ever store true, for any character by name. Storing false is possible
		// only through the properties, which act on the current character.
		PlayerPrefs.SetString("isUtilsHelmetEquipied_"+character, Encrypt(true.ToString()));
		PlayerPrefs.Save();
	}
	
	public static bool isUtilsHelmetEquipied {
		get {
			if(PlayerPrefs.HasKey("isUtilsHelmetEquipied_"+PlayerData.currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsHelmetEquipied_"+PlayerData.currentCharacter)));
			}
			// An absent equip flag reads as true, so a character with no stored entry counts as
			// equipped.
			return true;
		}
		set {
			PlayerPrefs.SetString("isUtilsHelmetEquipied_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	public static void EquipBoot(string character){
		PlayerPrefs.SetString("isUtilsBootsEquipied_"+character, Encrypt(true.ToString()));
		PlayerPrefs.Save();
	}
	
	public static bool isUtilsBootsEquipied {
		get {
			if(PlayerPrefs.HasKey("isUtilsBootsEquipied_"+PlayerData.currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsBootsEquipied_"+PlayerData.currentCharacter)));
			}
			return true;
		}
		set {
			PlayerPrefs.SetString("isUtilsBootsEquipied_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	public static void EquipShield(string character){
		PlayerPrefs.SetString("isUtilsShieldEquipied_"+character, Encrypt(true.ToString()));
		PlayerPrefs.Save();
	}
	public static bool isUtilsShieldEquipied {
		get {
			if(PlayerPrefs.HasKey("isUtilsShieldEquipied_"+PlayerData.currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsShieldEquipied_"+PlayerData.currentCharacter)));
			}
			return true;
		}
		set {
			PlayerPrefs.SetString("isUtilsShieldEquipied_"+PlayerData.currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool isFirstTimeInCharStore {
		get {
			if (PlayerPrefs.HasKey("isFirstTimeInCharStore")) {
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isFirstTimeInCharStore")));
			}
			return true;
		}
		set {
			PlayerPrefs.SetString("isFirstTimeInCharStore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The mission enum member's name is the key itself, so renaming a member makes its stored flag
	/// unreachable.
	/// </summary>
	public static bool getMission (MissionsController.MissionList mission) {
		string missionString = mission.ToString();
		if (!PlayerPrefs.HasKey(missionString)) {
			return false;
		}
		return bool.Parse(Decrypt(PlayerPrefs.GetString(missionString)));
	}
	
	public static void setMission (MissionsController.MissionList mission, bool value) {
		PlayerPrefs.SetString(mission.ToString(), Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}
	
	public static int getAchievedMissionCount () {
		// The loop casts indexes 0 to Length−1 to the enum, so it counts the members whose
		// underlying values are those numbers.
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		int count = 0;
		for (int i = 0; i < missions.Length; i ++) {
			if (getMission((MissionsController.MissionList)i)) {
				count ++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Returns the first mission, in index order, whose flag is false or absent.
	/// </summary>
	public static MissionsController.MissionList getNextMission () {
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		for (int i = 0; i < missions.Length; i ++) {
			if (!getMission((MissionsController.MissionList)i)) {
				return (MissionsController.MissionList)i;
			}
		}
		// Reached only when every index from 0 to Length−1 reads as achieved.
		return MissionsController.MissionList.NONE;
	}
	
	/// <summary>
	/// Time and date values are kept as caller-formatted strings, and an empty string means never
	/// set. This class does no parsing or validation of them.
	/// </summary>
	public static string lastPromotionTime {
		get {
			if (PlayerPrefs.HasKey("lastPromotionTime")) {
				return Decrypt(PlayerPrefs.GetString("lastPromotionTime"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("lastPromotionTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static string lastBoughtCharTime {
		get {
			if (PlayerPrefs.HasKey("lastBoughtCharTime")) {
				return Decrypt(PlayerPrefs.GetString("lastBoughtCharTime"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("lastBoughtCharTime", Encrypt (value));
			PlayerPrefs.Save();
		}
	}
	
	public static string firstTimeLoginDate {
		get {
			if (PlayerPrefs.HasKey("firstTimeLoginDate")) {
				return Decrypt(PlayerPrefs.GetString("firstTimeLoginDate"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("firstTimeLoginDate", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The property name differs from its storage key, collectedStamp, which is the name listed in
	/// _allPrefKeys.
	/// </summary>
	public static int numCollectedStamp {
		get {
			if (PlayerPrefs.HasKey("collectedStamp")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("collectedStamp")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("collectedStamp", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static string nextCollectStampTime {
		get {
			if (PlayerPrefs.HasKey("nextCollectStampTime")) {
				return Decrypt(PlayerPrefs.GetString("nextCollectStampTime"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("nextCollectStampTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static int numKillsBySlideFail {
		get {
			if (PlayerPrefs.HasKey("numKillsBySlideFail")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("numKillsBySlideFail")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("numKillsBySlideFail", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int numKillsByGap {
		get {
			if (PlayerPrefs.HasKey("numKillsByGap")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("numKillsByGap")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("numKillsByGap", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int numOfKillsByCrash {
		get {
			if (PlayerPrefs.HasKey("numOfKillsByCrash")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("numOfKillsByCrash")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("numOfKillsByCrash", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static string currentCharacter {
		get {
			if (PlayerPrefs.HasKey("currentCharacter")) {
				// The character name is stored unencrypted and is not in the conversion list, so a
				// key migration leaves it untouched.
				return PlayerPrefs.GetString("currentCharacter");
			}
			// With nothing stored, the owned character from the scene settings is used. Nothing is
			// written back, so this lookup repeats on every read.
			return GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;
		}
		set {
			PlayerPrefs.SetString("currentCharacter", value);
			PlayerPrefs.Save();
		}
	}
	
	public static int numCharactersUnlocked {
		get {
			if (PlayerPrefs.HasKey("numCharactersUnlocked")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("numCharactersUnlocked")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("numCharactersUnlocked", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool isCharacterBuyable (string character) {
		// An absent key reads as not buyable.
		if (!PlayerPrefs.HasKey("isCharacterBuyable_" + character)) {
			return false;
		}
		return bool.Parse(Decrypt(PlayerPrefs.GetString("isCharacterBuyable_" + character)));
	}
	
	public static bool getCharacterUnlocked (string character) {
		// The unlocked flag uses the bare character name as its key, which is why convertSaveData
		// adds each suffix on its own.
		if (!PlayerPrefs.HasKey(character)) {
			return false;
		}
		return bool.Parse(Decrypt(PlayerPrefs.GetString(character)));
	}
	
	public static void setCharacterUnlocked (string character, bool value) {
		// The counter changes only on a real transition. Unlocking an already unlocked character
		// leaves numCharactersUnlocked as it is, and locking one that was never unlocked does not
		// decrement it.
		if (value && !getCharacterUnlocked(character)) {
			numCharactersUnlocked ++;
		} else if (!value && getCharacterUnlocked(character)) {
			numCharactersUnlocked --;
		}
		// The buyable flag and the unlocked flag are always written with the same value.
		PlayerPrefs.SetString("isCharacterBuyable_" + character, Encrypt(value.ToString()));
		PlayerPrefs.SetString(character, Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Counts uses for whichever character is current at the moment of the get or set;
	/// GetNumCharacterUsed reads the same key for any named character.
	/// </summary>
	public static int numCharacterUsed {
		get {
			if (PlayerPrefs.HasKey("numCharacterUsedInGame_" + currentCharacter)) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_" + currentCharacter)));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("numCharacterUsedInGame_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Reads the three upgrade levels for any named character rather than the current one, with 0
	/// for each missing key.
	/// </summary>
	public static CharactarData GetCharacterData(string playerCharacter){
		CharactarData data = new CharactarData();
		data.helmetLv = (PlayerPrefs.HasKey("utilsHelmet_"+playerCharacter))?int.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_"+playerCharacter))):0;
		data.bootsLv =  PlayerPrefs.HasKey("utilsBoots_"+playerCharacter)?int.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_"+playerCharacter))):0;		
		data.shieldLv = PlayerPrefs.HasKey("utilsShield_"+playerCharacter)?int.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_"+playerCharacter))):0;
		return data;
	}
	public static int GetNumCharacterUsed(string playerCharacter){
		return PlayerPrefs.HasKey("numCharacterUsedInGame_"+playerCharacter)?int.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_"+playerCharacter))):0;
	}
	
	public static string nextReviewTime {
		get {
			if (PlayerPrefs.HasKey("nextReviewTime")) {
				return Decrypt(PlayerPrefs.GetString("nextReviewTime"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("nextReviewTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	public static bool isReviewed {
		get {
			// The key includes the current app config version, so after the version changes this
			// reads false until it is set again.
			if (PlayerPrefs.HasKey("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString())) {
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString())));
			}
			return false;
		}
		set {
			PlayerPrefs.SetString("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString(), Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static string lastTimeCheckReferral {
		get {
			if (PlayerPrefs.HasKey("lastTimeCheckReferral")) {
				return Decrypt(PlayerPrefs.GetString("lastTimeCheckReferral"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("lastTimeCheckReferral", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static string referralCode {
		get {
			if (PlayerPrefs.HasKey("referralCode")) {
				return Decrypt(PlayerPrefs.GetString("referralCode"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("referralCode", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static int referredFriends {
		get {
			if (PlayerPrefs.HasKey("referredFriends")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("referredFriends")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("referredFriends", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool referralCodeEntered {
		get {
			if (PlayerPrefs.HasKey("referralCodeEntered")) {
				return bool.Parse(Decrypt(PlayerPrefs.GetString("referralCodeEntered")));
			}
			return false;
		}
		set {
			PlayerPrefs.SetString("referralCodeEntered", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool referralCodeShared {
		get {
			if (PlayerPrefs.HasKey("referralCodeShared")) {
				return bool.Parse(Decrypt(PlayerPrefs.GetString("referralCodeShared")));
			}
			return false;
		}
		set {
			PlayerPrefs.SetString("referralCodeShared", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Stays null until InitSaves assigns it, so every Encrypt and Decrypt call before that runs
	/// with a null key.
	/// </summary>
	private static string _key = null;	
	/// <summary>
	/// The key convertSaveData uses to decrypt values written under the earlier scheme. InitSaves
	/// assigns it before each conversion.
	/// </summary>
	private static string _oldkey = "OLD_SAVE_KEY_PLACEHOLDER";
	private static string Encrypt(string data)
	{
		// A new TEA instance is made per call, so no cipher state is held between calls.
		TEA tea = new TEA();
		return tea.Encrypt(data, _key);
	}
	
	private static string Decrypt(string data)
	{
		TEA tea = new TEA();
		return tea.Decrypt(data, _key);
	}
	
	public static bool lastTimeHaveSentAchievement {
		get {
			if (PlayerPrefs.HasKey("lastTimeHaveSentAchievement")) {
				return bool.Parse(Decrypt(PlayerPrefs.GetString("lastTimeHaveSentAchievement")));
			}
			return false;
		}
		set {
			PlayerPrefs.SetString("lastTimeHaveSentAchievement", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int energy {
		get {
			if (PlayerPrefs.HasKey("energy")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("energy")));
			}
			// Energy starts at 5 when never stored.
			return 5;
		}
		set {
			PlayerPrefs.SetString("energy", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			if(OnEnergyChanged != null)
			{
				OnEnergyChanged(value);
			}
		}
	}
	
	public static string energyChargeStartTime {
		get {
			if (PlayerPrefs.HasKey("energyChargeStartTime")) {
				return Decrypt(PlayerPrefs.GetString("energyChargeStartTime"));
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString("energyChargeStartTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static int bonusCharacterIndex {
		get {
			if (PlayerPrefs.HasKey("BonusCharacterIndex")) {
				return int.Parse(Decrypt(PlayerPrefs.GetString("BonusCharacterIndex")));
			}
			return 0;
		}
		set {
			PlayerPrefs.SetString("BonusCharacterIndex", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// The fixed keys that convertSaveData re-encrypts, to which it appends per-character and
	/// mission keys. The hash keys (cCoins, eeset, cGems, eeset_gem), saveVersion and
	/// currentCharacter are left out, because they are not stored encrypted.
	/// </summary>
	private static List<string> _allPrefKeys = new List<string>(
		new string[] {
			"highestScore",
			"pendToPostHighestScore",
			"longestRun",
			"lastRun",
			"mostCoins",
			"totalGames",
			"totalDistance",
			"totalCoins",
			"aCoins",
			"availableCoins",
			"totalGems",
			"aGems",
			"availableGems",
			"highestMultiplier",
			"settingsSensitivity",
			"settingsSoundVolume",
			"settingsMusicVolume",
			"currentRoadTutorialProgress",
			"powerupMagnet",
			"powerupMegaCoin",
			"powerupInvisibility",
			"powerupBoost",
			"powerupCoinValues",
			"utilsResurrect",
			"utilsAhead1000",
			"utilsAhead2500",
			"isFirstTimeInCharStore",
			"lastPromotionTime",
			"lastBoughtCharTime",
			"firstTimeLoginDate",
			"collectedStamp",
			"nextCollectStampTime",
			"numKillsBySlideFail",
			"numKillsByGap",
			"numOfKillsByCrash",
			"numCharactersUnlocked",
			"nextReviewTime",
			"lastTimeHaveSentAchievement",
			"energy",
			"energyChargeStartTime",
			"lastTimeCheckReferral",
			"referralCode",
			"referredFriends",
			"referralCodeEntered",
			"referralCodeShared",
			"BonusCharacterIndex",
			"DailyRewardIndex",
			"IsAllCharacterAwarded"
		});
	
	/// <summary>
	/// Per-character keys are migrated only for these ten names; data stored under any other
	/// character name keeps its old encryption.
	/// </summary>
	private static string[] _charKeySuffixes = new string[]{
		"penguin",
		"lizard",
		"penguin_xmas",
		"rabbit",
		"panda",
		"hamster",
		"AstroBoy",
		"Atom2",
		"Atom3",
		"Uran"
	};
	public static void InitSaves() {
		// The new encryption key is the install id of the device.
		_key = Muneris.Muneris.GetDeviceId().InstallId;
		Debug.Log("HasKey savedVersion"+PlayerPrefs.HasKey("saveVersion"));
		if(PlayerPrefs.HasKey("saveVersion"))
		{
			Debug.Log("Saved version "+PlayerPrefs.GetString("saveVersion"));
		}
		// With no saveVersion, any existing keys are treated as encrypted under the initial old
		// key. With version "1", the device unique identifier is used as the old key. Any other
		// stored version, including "2", skips conversion.
		if(!PlayerPrefs.HasKey("saveVersion"))
		{
			_oldkey = "OLD_SAVE_KEY_PLACEHOLDER";
			// The version is marked "2" before converting, so a later start does not convert
			// again.
			PlayerPrefs.SetString("saveVersion", "2");
			convertSaveData();
			PlayerPrefs.Save();
		}
		else if(PlayerPrefs.GetString("saveVersion") == "1")
		{
			// Try to convert save data to new key
			_oldkey = SystemInfo.deviceUniqueIdentifier;
			// No explicit Save here; convertSaveData saves at its end, which also persists this
			// version mark.
			PlayerPrefs.SetString("saveVersion", "2");
			convertSaveData();
		}
	}
	
	private static void convertSaveData()
	{			
		// This instance decrypts with _oldkey, while Encrypt re-encrypts with the new _key.
		TEA tea = new TEA();
		
		// Character stuff
		
		for(int i=0; i<_charKeySuffixes.Length; i++)
		{
			// Nine keys per character, so ten suffixes add 90 keys to the list.
			_allPrefKeys.Add("utilsHelmet_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("utilsBoots_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("utilsShield_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("isUtilsHelmetEquipied_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("isUtilsBootsEquipied_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("isUtilsShieldEquipied_"+_charKeySuffixes[i]);
			_allPrefKeys.Add("isCharacterBuyable_"+_charKeySuffixes[i]);
			_allPrefKeys.Add(_charKeySuffixes[i]);
			_allPrefKeys.Add("numCharacterUsedInGame_"+_charKeySuffixes[i]);
		}
		
		// Missions stuff 
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
			
		// Mission flags are stored under each enum member's name, so those names are the keys to
		// convert.
		IEnumerator e = missions.GetEnumerator();
		e.Reset();
		while(e.MoveNext()){
			_allPrefKeys.Add(e.Current.ToString());
		}
		
		// Only the current version's review flag is converted; flags stored under other versions
		// are not.
		_allPrefKeys.Add("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString());
			
		for(int i=0; i<_allPrefKeys.Count; i++)
		{
			// Absent keys are skipped, so the conversion never creates entries that did not exist.
			if(PlayerPrefs.HasKey(_allPrefKeys[i]))
			{
				// Logs each key with its raw and decrypted value to the Unity console.
				Debug.Log("Convert OLD prefkey: "+_allPrefKeys[i]+" value: "+PlayerPrefs.GetString(_allPrefKeys[i])+" decrypted: "+tea.Decrypt(PlayerPrefs.GetString(_allPrefKeys[i]), _oldkey));
				// The value is decrypted with the old key and encrypted again with the new key, in
				// place under the same name.
				PlayerPrefs.SetString(_allPrefKeys[i], Encrypt(tea.Decrypt(PlayerPrefs.GetString(_allPrefKeys[i]), _oldkey)));
			}
		}
		PlayerPrefs.Save();
	}		
}
