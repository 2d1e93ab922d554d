/*
 * Builds a coin scene by hand and checks how a CoinsController places coin sets on road cells,
 * pools them, and plays pickup sounds. Start opens the saves, sets the coin upgrade and the
 * volume, adds the runner and the clip holder, fills every tile field with one set (except
 * coinTile_I_2, which gets its own), and runs a frame. Each test then makes cells with Cell,
 * attaches and releases sets through the controller, and reads positions, renderers, audio and
 * PlayerData.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A CoinsController scene as the editor would set it up, with the calls the road code makes.
/// </summary>
public class CoinTests
{
    /// <summary>
    /// Every Start sets these again, so each test works on the objects it just built.
    /// </summary>
    private static CoinsController _coins;
    private static PlayerController _runner;

    /// <summary>
    /// Each value child holds one Coin with a CoinController and a Renderer. The CoinSetController
    /// is added last, so when AddComponent runs Awake on this active object, the children are
    /// already in place.
    /// </summary>
    private static GameObject CoinSet(string name)
    {
        GameObject set = new GameObject(name);
        foreach (string child in new string[] { "ONE", "TWO", "THREE" })
        {
            GameObject value = new GameObject(child);
            value.transform.parent = set.transform;
            GameObject coin = new GameObject("Coin");
            coin.transform.parent = value.transform;
            coin.AddComponent<CoinController>();
            coin.AddComponent<Renderer>();
        }
        set.AddComponent<CoinSetController>();
        return set;
    }

    /// <summary>
    /// The upgrade and the volume are set before the controllers are added, because AddComponent
    /// runs Awake at once; the pickup test expects the volume to read 0.6 straight after this.
    /// </summary>
    private static void Start(int coinValueUpgrade, float distance)
    {
        GameController game = Setup.OpenSaves();
        PlayerData.powerupCoinValues = coinValueUpgrade;
        PlayerData.settingsSoundVolume = 0.6f;
        _runner = new GameObject("Runner").AddComponent<PlayerController>();
        _runner.distanceTravelled = distance;
        game.playerController = _runner;
        // The pickup test expects this clip's name on the coin audio source after a pickup.
        new GameObject("Audio").AddComponent<AudioContainer>().clips = new AudioClip[] { new AudioClip("game_get_coin") };

        GameObject go = new GameObject("Coins");
        go.AddComponent<AudioSource>();
        _coins = go.AddComponent<CoinsController>();
        _coins.gameController = game;
        // One instance per pool: the release test relies on a second attach of the same tile type
        // finding its pool empty.
        _coins.poolInstanceCount = 1;
        GameObject set = CoinSet("CoinSet");
        _coins.coinTile_Switch = _coins.coinTile_I = _coins.coinTile_I_Half = _coins.coinTile_I_Half_Front = set;
        _coins.coinTile_I_Half_Rear = _coins.coinTile_I_Half_Both = _coins.coinTile_I_Half_Wide = _coins.coinTile_I_Broken = set;
        _coins.coinTile_I_Jump = _coins.coinTile_I_JumpDuck = _coins.coinTile_I_Duck = _coins.coinTile_L = _coins.coinTile_T = set;
        _coins.coinTile_I_2 = CoinSet("CoinSet2");
        // Runs one frame, so the controller's first-frame work is done before a test attaches
        // anything.
        Engine.Frame(Setup.FRAME);
    }

    private static RoadCell Cell(RoadCell.cellType type, RoadCell.cellDirection direction)
    {
        RoadCell cell = new RoadCell();
        cell.type = type;
        cell.direction = direction;
        cell.mesh = new GameObject("Mesh");
        // The mesh sits away from the origin, so the offset checks measure from the mesh and not
        // from zero.
        cell.mesh.transform.position = new Vector3(4f, 0f, 6f);
        return cell;
    }

    /// <summary>
    /// Straight-line distance; the tests compare vectors through it within 0.001 instead of testing
    /// floats for equality.
    /// </summary>
    private static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    /// <summary>
    /// Which value is shown depends on the upgrade and the distance. Upgrade 0 still shows ONE at
    /// 5000; upgrade 1 turns to TWO between 1499 and 1500; upgrade 3 turns to THREE between 2999
    /// and 3000; upgrade 5 still shows ONE at 999.
    /// </summary>
    [Theory]
    [InlineData(0, 5000f, "ONE")]
    [InlineData(1, 1499f, "ONE")]
    [InlineData(1, 1500f, "TWO")]
    [InlineData(2, 1000f, "TWO")]
    [InlineData(3, 3000f, "THREE")]
    [InlineData(3, 2999f, "TWO")]
    [InlineData(4, 2500f, "THREE")]
    [InlineData(5, 2000f, "THREE")]
    [InlineData(5, 999f, "ONE")]
    public void AttachedSetLiesOnTheCellTurnedLikeItsMeshShowingOneValue(int upgrade, float distance, string shown)
    {
        Start(upgrade, distance);
        int events = 0;
        // Counts the controller's event; one attach must raise it exactly once.
        CoinsController.CoinControllerEvent = () => events++;
        RoadCell cell = Cell(RoadCell.cellType.I_Tile_Half_R, RoadCell.cellDirection.east);
        _coins.attachCoinsToCell(cell);

        Transform set = cell.coinObject.transform;
        Assert.Equal(1, events);
        // The mesh is left unturned, so the turn comes from the east direction. With the stub's
        // yaw rotation, a forward of (0,0,1) becomes (-1,0,0) only at a yaw of 270 degrees.
        Assert.True(Distance(set.rotation * Vector3.forward, Vector3.left) < 0.001f);
        Vector3 offset = set.position - cell.mesh.transform.position;
        // Any of three world-space offsets along z is accepted: none, +0.35 or -0.35. The test
        // does not fix which one.
        Assert.True(Distance(offset, Vector3.zero) < 0.001f || Distance(offset, new Vector3(0f, 0f, 0.35f)) < 0.001f || Distance(offset, new Vector3(0f, 0f, -0.35f)) < 0.001f);
        foreach (string child in new string[] { "ONE", "TWO", "THREE" })
        {
            // The shown child sits at the set's own position and each other child sits 100 units
            // away. Hidden values are moved off rather than deactivated.
            float expected = (child == shown) ? 0f : 100f;
            Assert.True(System.Math.Abs(Distance(set.FindChild(child).position, set.position) - expected) < 0.001f);
        }
        Assert.True(set.GetComponent<CoinSetController>().cell == cell);
        Assert.True(cell.coinObject.GetComponentsInChildren<Renderer>()[0].enabled);
    }

    [Fact]
    public void CornerSetsStayCentred()
    {
        Start(0, 0f);
        RoadCell cell = Cell(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north);
        _coins.attachCoinsToCell(cell);
        Assert.True(Distance(cell.coinObject.transform.position, cell.mesh.transform.position) < 0.001f);
    }

    [Fact]
    public void ReleasedSetsGoBackToThePoolTheyCameFrom()
    {
        Start(0, 0f);
        RoadCell first = Cell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
        RoadCell second = Cell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
        _coins.attachCoinsToCell(first);
        _coins.attachCoinsToCell(second);
        Assert.Null(second.coinObject);

        // Releasing a cell that holds no set must pass without error before the real release.
        _coins.releaseCoins(second);
        _coins.releaseCoins(first);
        // After release, the first cell still refers to its set, but the set's renderers are off.
        Assert.False(first.coinObject.GetComponentsInChildren<Renderer>()[0].enabled);
        _coins.attachCoinsToCell(second);
        Assert.Same(first.coinObject, second.coinObject);

        StaticModel_PoolItem alternate = _coins.fetchTileAlternate(RoadCell.cellType.I_Tile);
        Assert.Null(_coins.fetchTileAlternate(RoadCell.cellType.I_Tile));
        first.coinObject = alternate.prefabInstance;
        _coins.releaseCoins(first);
        Assert.Same(alternate, _coins.fetchTileAlternate(RoadCell.cellType.I_Tile));
        // The main instance is back in use by the second cell, so the main pool stays empty while
        // the alternate returns to its own pool.
        Assert.Null(_coins.fetchTile(RoadCell.cellType.I_Tile));
    }

    [Fact]
    public void PickupsRaiseThePitchUntilAPauseAndTheVolumeFollowsTheSetting()
    {
        Start(0, 0f);
        AudioSource audio = _coins.GetComponent<AudioSource>();
        // The volume comes from the setting, and a later change to the setting shows at once,
        // without running a frame.
        Assert.Equal(0.6f, audio.volume);
        PlayerData.settingsSoundVolume = 0.3f;
        Assert.Equal(0.3f, audio.volume);

        RoadCell cell = Cell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
        _coins.attachCoinsToCell(cell);
        GameObject coin = cell.coinObject.GetComponentsInChildren<CoinController>()[0].gameObject;
        coin.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<Collider>());
        Assert.False(coin.active);
        // One pickup raises the pitch from 1 to 1.05.
        Assert.Equal(1.05f, audio.pitch, 3);
        Assert.Equal("game_get_coin", audio.clip.name);

        for (int i = 0; i < 60; i++)
        {
            CoinController.CoinEvent(CoinController.CoinValue.one, Vector3.zero);
        }
        // Sixty-one pickups at 0.05 each would take the pitch past 4; it is held between 3 and
        // 3.05 instead.
        Assert.InRange(audio.pitch, 3f, 3.05f);
        Setup.Wait(0.5f);
        Assert.InRange(audio.pitch, 3f, 3.05f);
        Setup.Wait(0.3f);
        // The pitch falls back to 1 between 0.5 and 0.8 seconds after the last pickup.
        Assert.Equal(1f, audio.pitch);

        // A set used again shows the coins picked up on its last use.
        _coins.releaseCoins(cell);
        _coins.attachCoinsToCell(cell);
        Assert.True(coin.active);

        // An unloaded controller hears neither pickups nor the volume.
        Setup.Clear();
        // Once the scene is cleared, the controller no longer listens for coin events or setting
        // changes.
        Assert.Null(CoinController.CoinEvent);
        PlayerData.settingsSoundVolume = 0.9f;
        Assert.Equal(0.3f, audio.volume);
    }
}
