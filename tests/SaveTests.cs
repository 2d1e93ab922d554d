/*
 * Checks the save layer: values written through PlayerData land in PlayerPrefs as TEA ciphertext
 * and read back once a new GameController runs its Awake, wallet amounts carry MD5 check hashes,
 * and older saves are moved into the current layout. Most tests start from an empty save through
 * Setup.OpenSaves, which clears PlayerPrefs and then opens it as the game does. The legacy tests
 * write raw keys after Clear; some then create the GameController so its Awake moves them, while
 * the legacy wallet keys are picked up on the first read.
 */
using System;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The install id from GetDeviceId is the key these tests use to write legacy wallet values and
    /// to edit the current wallet by hand.
    /// </summary>
    private static string Key
    {
        get { return Muneris.Muneris.GetDeviceId().InstallId; }
    }

    [Fact]
    public void ValuesAreStoredEncryptedAndReadBackAfterARestart()
    {
        Setup.OpenSaves();
        PlayerData.highestScore = 1234;
        PlayerData.referralCode = "FRIEND";
        PlayerData.settingsSensitivity = 0.5f;

        // The raw PlayerPrefs strings do not hold the plain values, and a second GameController
        // reading the same file gets them back.
        Assert.NotEqual("1234", PlayerPrefs.GetString("highestScore"));
        Assert.DoesNotContain("FRIEND", PlayerPrefs.GetString("referralCode"));
        new GameObject("GameController").AddComponent<GameController>();
        Assert.Equal(1234, PlayerData.highestScore);
        Assert.Equal("FRIEND", PlayerData.referralCode);
        Assert.Equal(0.5f, PlayerData.settingsSensitivity);
    }

    [Fact]
    public void CipherIsTeaAndGivesBackExactlyTheText()
    {
        TEA tea = new TEA();
        // The all-zero block under the all-zero key: the empty text with its zero length word.
        Assert.Equal(new byte[] { 0x0A, 0x3A, 0xEA, 0x41, 0x40, 0xA9, 0xBA, 0x94 }, Convert.FromBase64String(tea.Encrypt(string.Empty, string.Empty)));
        // TEA works on 8-byte blocks with a 128-bit key, so the round trip covers an empty text,
        // one shorter than a block, non-ASCII characters spread over several blocks, and a key
        // longer than 16 bytes.
        foreach (string text in new string[] { string.Empty, "7", "über 500 € in more than one block" })
        {
            Assert.Equal(text, tea.Decrypt(tea.Encrypt(text, "a key longer than sixteen bytes"), "a key longer than sixteen bytes"));
        }
        // The same text under two keys gives two different ciphertexts.
        Assert.NotEqual(tea.Encrypt("7", "key one"), tea.Encrypt("7", "key two"));
    }

    [Fact]
    public void WalletCapsAndMovesLegacySaves()
    {
        Setup.OpenSaves();
        PlayerData.currency = 600000000;
        // An amount this large reads back as 500; the legacy gem value 600000001 below ends the
        // same way.
        Assert.Equal(500, PlayerData.currency);

        Setup.Clear();
        // After Clear there is no current wallet, so the first reads take the legacy
        // availableCoins and availableGems values, encrypted under the install id, and store them
        // with check hashes: cCoins becomes the MD5 of "700".
        PlayerPrefs.SetString("availableCoins", new TEA().Encrypt("700", Key));
        PlayerPrefs.SetString("availableGems", new TEA().Encrypt("600000001", Key));
        Assert.Equal(700, PlayerData.currency);
        Assert.Equal(500, PlayerData.gems);
        Assert.Equal(GameController.GetMd5Hash("700"), PlayerPrefs.GetString("cCoins"));
        Assert.True(GameController.VerifyMd5Hash(PlayerPrefs.GetString("cGems"), PlayerPrefs.GetString("eeset_gem").ToUpperInvariant()));
    }

    [Fact]
    public void EditedWalletCrashesTheRead()
    {
        Setup.OpenSaves();
        PlayerData.currency = 300;
        // Replacing the check hash with the hash of another amount makes the stored coins fail
        // their check, and the read throws NullReferenceException.
        PlayerPrefs.SetString("cCoins", GameController.GetMd5Hash("9999"));
        Assert.Throws<NullReferenceException>(() => PlayerData.currency);

        // Setting the amount again writes a fresh save; this time the encrypted amount itself is
        // replaced, under the install id key, and the read throws the same way.
        PlayerData.currency = 300;
        PlayerPrefs.SetString("aCoins", new TEA().Encrypt("9999", Key));
        Assert.Throws<NullReferenceException>(() => PlayerData.currency);
    }

    [Fact]
    public void CharactersCountOnlyRealFlipsAndKeepTheirOwnData()
    {
        Setup.OpenSaves();
        // Unlocking twice counts once and locking twice drops the count once, so
        // numCharactersUnlocked moves only when the stored flag changes.
        PlayerData.setCharacterUnlocked("lizard", true);
        PlayerData.setCharacterUnlocked("lizard", true);
        Assert.Equal(1, PlayerData.numCharactersUnlocked);
        Assert.True(PlayerData.isCharacterBuyable("lizard"));
        PlayerData.setCharacterUnlocked("lizard", false);
        PlayerData.setCharacterUnlocked("lizard", false);
        Assert.Equal(0, PlayerData.numCharactersUnlocked);

        // A fresh save's current character is penguin, and numCharacterUsed writes the count for
        // that character alone, leaving lizard at 0.
        Assert.Equal("penguin", PlayerData.currentCharacter);
        PlayerData.numCharacterUsed = 3;
        Assert.Equal(3, PlayerData.GetNumCharacterUsed("penguin"));
        Assert.Equal(0, PlayerData.GetNumCharacterUsed("lizard"));
    }

    [Fact]
    public void GearStopsAtLevelFive()
    {
        Setup.OpenSaves();
        // Six helmet upgrades stop at level 5, and each piece keeps its own level: one boots
        // upgrade gives 1 and the untouched shield stays 0.
        for (int i = 0; i < 6; i++)
        {
            PlayerData.UpgradeHelmet("lizard");
        }
        PlayerData.UpgradeBoots("lizard");

        CharactarData data = PlayerData.GetCharacterData("lizard");
        Assert.Equal(5, data.helmetLv);
        Assert.Equal(1, data.bootsLv);
        Assert.Equal(0, data.shieldLv);
    }

    [Fact]
    public void MissionsCountAndGiveTheNextOne()
    {
        Setup.OpenSaves();
        // getNextMission gives the lowest mission not yet achieved: with 1 and 3 done it is
        // Mission2, not Mission4.
        Assert.Equal(MissionsController.MissionList.Mission1, PlayerData.getNextMission());
        PlayerData.setMission(MissionsController.MissionList.Mission1, true);
        PlayerData.setMission(MissionsController.MissionList.Mission3, true);
        Assert.Equal(2, PlayerData.getAchievedMissionCount());
        Assert.Equal(MissionsController.MissionList.Mission2, PlayerData.getNextMission());
        PlayerData.setMission(MissionsController.MissionList.Mission2, true);
        // Once NONE itself is marked, getNextMission returns NONE.
        PlayerData.setMission(MissionsController.MissionList.NONE, true);
        Assert.Equal(MissionsController.MissionList.NONE, PlayerData.getNextMission());
    }

    [Fact]
    public void UnversionedSaveMovesFromTheOldKey()
    {
        Setup.Clear();
        // With no saveVersion key the value is read under the old fixed key; the new
        // GameController's Awake moves it and writes saveVersion 2.
        PlayerPrefs.SetString("highestScore", new TEA().Encrypt("77", "OLD_SAVE_KEY_PLACEHOLDER"));
        new GameObject("GameController").AddComponent<GameController>();
        Assert.Equal(77, PlayerData.highestScore);
        Assert.Equal("2", PlayerPrefs.GetString("saveVersion"));
    }

    // The per-character and mission keys that the migration appends grow its list on each run in
    // one process, as the game runs it once per start; these saves hold only the listed keys.
    [Fact]
    public void VersionOneSaveMovesFromTheDeviceKeyWithItsCoins()
    {
        Setup.Clear();
        // Version 1 saves were encrypted under SystemInfo.deviceUniqueIdentifier, and the coin
        // amount carries two hashes, cCoins as the MD5 of the amount and eeset as the MD5 of
        // cCoins; the save is built with both so the coins move intact.
        string deviceKey = SystemInfo.deviceUniqueIdentifier;
        PlayerPrefs.SetString("saveVersion", "1");
        PlayerPrefs.SetString("aCoins", new TEA().Encrypt("4200", deviceKey));
        PlayerPrefs.SetString("cCoins", GameController.GetMd5Hash("4200"));
        PlayerPrefs.SetString("eeset", GameController.GetMd5Hash(PlayerPrefs.GetString("cCoins")));
        PlayerPrefs.SetString("totalGames", new TEA().Encrypt("12", deviceKey));
        PlayerPrefs.SetString("availableGems", new TEA().Encrypt("30", deviceKey));
        PlayerPrefs.SetString("DailyRewardIndex", new TEA().Encrypt("4", deviceKey));
        PlayerPrefs.SetString("IsAllCharacterAwarded", new TEA().Encrypt("True", deviceKey));
        PlayerPrefs.SetString("referralCodeShared", new TEA().Encrypt("True", deviceKey));
        new GameObject("GameController").AddComponent<GameController>();

        Assert.Equal(4200, PlayerData.currency);
        Assert.Equal(12, PlayerData.totalGames);
        Assert.Equal(30, PlayerData.gems);
        Assert.Equal(4, PlayerData.dailyRewardIndex);
        Assert.True(PlayerData.isAllCharacterAwarded);
        Assert.True(PlayerData.referralCodeShared);
        Assert.Equal("2", PlayerPrefs.GetString("saveVersion"));
    }
}
