/// <summary>
/// Places pooled coin-set prefabs on road cells and plays the coin pickup sound. createPools,
/// called from Start after Awake has set the static instance, builds one primary pool per road cell
/// type and a second "_2" pool only for each alternate prefab that is assigned. attachCoinsToCell
/// takes a set from the primary pool and matches it to the cell's position and rotation. It then
/// chooses which of its ONE, TWO or THREE child groups is shown, from the coin powerup level and
/// the distance travelled, raises CoinControllerEvent and may shift the set sideways. releaseCoins
/// returns a set to its pool by matching the instance stored on the cell, and each pickup raises
/// the sound's pitch until 0.7 seconds pass with no further pickup.
/// </summary>
public class CoinsController : UnityEngine.MonoBehaviour
{
    #region PUBLIC DELEGATES

    public delegate
    void CoinControllerEventHandler();
    #endregion

    #region PUBLIC EVENTS

    /// <summary>
    /// Static, so handlers are shared across instances; raised once for each coin set placed by
    /// attachCoinsToCell, after the set is positioned and configured.
    /// </summary>
    public static CoinControllerEventHandler CoinControllerEvent;
    #endregion

    /// <summary>
    /// Read only in SetupCoinPrefab, for playerController.distanceTravelled, so it must be assigned
    /// before any coins are attached whose powerup level is above zero.
    /// </summary>
    public GameController gameController;

    /// <summary>
    /// Set in Awake and returned by GetInstance; with several instances, the last one to wake wins.
    /// </summary>
    private static CoinsController _instance;
    //Public
    public UnityEngine.GameObject effect_coin;
    /// <summary>
    /// Whatever is assigned here is replaced in Start by the clip loaded under the "game_get_coin"
    /// key.
    /// </summary>
    public UnityEngine.AudioClip audioCoin;
    /// <summary>
    /// Passed unchanged to every pool's initialise call, so all primary and alternate pools get the
    /// same count.
    /// </summary>
    public int poolInstanceCount;

    //Single (Road)
    public UnityEngine.GameObject coinTile_Switch;
    //Straight (Road)
    public UnityEngine.GameObject coinTile_I;
    //Straight (Road) - Halfs
    public UnityEngine.GameObject coinTile_I_Half;                                                //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Front;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Rear;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Both;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Wide;                                            //HALF TILE: Left|Right
    //Straight (Road) - Broken
    public UnityEngine.GameObject coinTile_I_Broken;
    //Jump (Road)
    public UnityEngine.GameObject coinTile_I_Jump;
    public UnityEngine.GameObject coinTile_I_JumpDuck;
    public UnityEngine.GameObject coinTile_I_Duck;
    //'Corners' (Road)
    public UnityEngine.GameObject coinTile_L;
    //Intersections (Road)
    public UnityEngine.GameObject coinTile_T;

    //Single (Road)
    public UnityEngine.GameObject coinTile_Switch_2;
    //Straight (Road)
    public UnityEngine.GameObject coinTile_I_2;
    //Straight (Road) - Halfs
    public UnityEngine.GameObject coinTile_I_Half_2;                                                //HALF TILE: Left|Right
    /// <summary>
    /// The _2 prefabs may be left empty; createPools builds an alternate pool only for those that
    /// are set, and leaves the matching pool field null otherwise.
    /// </summary>
    public UnityEngine.GameObject coinTile_I_Half_Front_2;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Rear_2;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Both_2;                                            //HALF TILE: Left|Right
    public UnityEngine.GameObject coinTile_I_Half_Wide_2;                                            //HALF TILE: Left|Right
    //Straight (Road) - Broken
    public UnityEngine.GameObject coinTile_I_Broken_2;
    //Jump (Road)
    public UnityEngine.GameObject coinTile_I_Jump_2;
    public UnityEngine.GameObject coinTile_I_JumpDuck_2;
    public UnityEngine.GameObject coinTile_I_Duck_2;
    //'Corners' (Road)
    public UnityEngine.GameObject coinTile_L_2;
    //Intersections (Road)
    public UnityEngine.GameObject coinTile_T_2;

    //Private (Coin Tile)
    //Single (Road)
    private StaticModel_Pool _coinTiles_Switch;
    //Straight (Road)
    private StaticModel_Pool _coinTiles_I;
    //Straight (Road) - Halfs
    private StaticModel_Pool _coinTiles_I_Half;
    /// <summary>
    /// Primary pools are null until createPools runs in Start, so fetchTile or releaseCoins called
    /// earlier finds no pool.
    /// </summary>
    private StaticModel_Pool _coinTiles_I_Half_Front;
    private StaticModel_Pool _coinTiles_I_Half_Rear;
    private StaticModel_Pool _coinTiles_I_Half_Both;
    private StaticModel_Pool _coinTiles_I_Half_Wide;
    //Straight (Road) - Broken
    private StaticModel_Pool _coinTiles_I_Broken;
    //Jump (Road)
    private StaticModel_Pool _coinTiles_I_Jump;
    private StaticModel_Pool _coinTiles_I_JumpDuck;
    private StaticModel_Pool _coinTiles_I_Duck;
    //'Corners' (Road)
    private StaticModel_Pool _coinTiles_L;
    //Intersections (Road)
    private StaticModel_Pool _coinTiles_T;

    //Private (Coin Tile)
    //Single (Road)
    private StaticModel_Pool _coinTiles_Switch_2;
    //Straight (Road)
    private StaticModel_Pool _coinTiles_I_2;
    //Straight (Road) - Halfs
    private StaticModel_Pool _coinTiles_I_Half_2;
    /// <summary>
    /// Each alternate pool stays null when its prefab is unassigned, and getPoolAlternate then
    /// returns null for the matching cell types.
    /// </summary>
    private StaticModel_Pool _coinTiles_I_Half_Front_2;
    private StaticModel_Pool _coinTiles_I_Half_Rear_2;
    private StaticModel_Pool _coinTiles_I_Half_Both_2;
    private StaticModel_Pool _coinTiles_I_Half_Wide_2;
    //Straight (Road) - Broken
    private StaticModel_Pool _coinTiles_I_Broken_2;
    //Jump (Road)
    private StaticModel_Pool _coinTiles_I_Jump_2;
    private StaticModel_Pool _coinTiles_I_JumpDuck_2;
    private StaticModel_Pool _coinTiles_I_Duck_2;
    //'Corners' (Road)
    private StaticModel_Pool _coinTiles_L_2;
    //Intersections (Road)
    private StaticModel_Pool _coinTiles_T_2;

    private float _coinPitchReset;

    #region PUBLIC GETTERS

    /// <summary>
    /// These getters return the pool fields directly, so they yield null before createPools and,
    /// for the _2 set, whenever the alternate prefab was not assigned.
    /// </summary>
    public StaticModel_Pool coinTiles_Switch
    {
        get { return _coinTiles_Switch; }//SINGLE
    }

    public StaticModel_Pool coinTiles_I
    {
        get { return _coinTiles_I; }
    }

    public StaticModel_Pool coinTiles_I_Half
    {
        get { return _coinTiles_I_Half; }
    }

    public StaticModel_Pool coinTiles_I_Half_Front
    {
        get { return _coinTiles_I_Half_Front; }
    }

    public StaticModel_Pool coinTiles_I_Half_Rear
    {
        get { return _coinTiles_I_Half_Rear; }
    }

    public StaticModel_Pool coinTiles_I_Half_Both
    {
        get { return _coinTiles_I_Half_Both; }
    }

    public StaticModel_Pool coinTiles_I_Half_Wide
    {
        get { return _coinTiles_I_Half_Wide; }
    }

    public StaticModel_Pool coinTiles_I_Broken
    {
        get { return _coinTiles_I_Broken; }
    }

    public StaticModel_Pool coinTiles_I_Jump
    {
        get { return _coinTiles_I_Jump; }
    }

    public StaticModel_Pool coinTiles_I_JumpDuck
    {
        get { return _coinTiles_I_JumpDuck; }
    }

    public StaticModel_Pool coinTiles_I_Duck
    {
        get { return _coinTiles_I_Duck; }
    }

    public StaticModel_Pool coinTiles_L
    {
        get { return _coinTiles_L; }
    }

    public StaticModel_Pool coinTiles_T
    {
        get { return _coinTiles_T; }
    }


    /// <summary>
    /// Alternate getters are what getPoolAlternate returns, so a null here makes fetchTileAlternate
    /// return null and releaseCoins skip the alternate search.
    /// </summary>
    public StaticModel_Pool coinTiles_Switch_2
    {
        get { return _coinTiles_Switch_2; }//SINGLE
    }

    public StaticModel_Pool coinTiles_I_2
    {
        get { return _coinTiles_I_2; }
    }

    public StaticModel_Pool coinTiles_I_Half_2
    {
        get { return _coinTiles_I_Half_2; }
    }

    public StaticModel_Pool coinTiles_I_Half_Front_2
    {
        get { return _coinTiles_I_Half_Front_2; }
    }

    public StaticModel_Pool coinTiles_I_Half_Rear_2
    {
        get { return _coinTiles_I_Half_Rear_2; }
    }

    public StaticModel_Pool coinTiles_I_Half_Both_2
    {
        get { return _coinTiles_I_Half_Both_2; }
    }

    public StaticModel_Pool coinTiles_I_Half_Wide_2
    {
        get { return _coinTiles_I_Half_Wide_2; }
    }

    public StaticModel_Pool coinTiles_I_Broken_2
    {
        get { return _coinTiles_I_Broken_2; }
    }

    public StaticModel_Pool coinTiles_I_Jump_2
    {
        get { return _coinTiles_I_Jump_2; }
    }

    public StaticModel_Pool coinTiles_I_JumpDuck_2
    {
        get { return _coinTiles_I_JumpDuck_2; }
    }

    public StaticModel_Pool coinTiles_I_Duck_2
    {
        get { return _coinTiles_I_Duck_2; }
    }

    public StaticModel_Pool coinTiles_L_2
    {
        get { return _coinTiles_L_2; }
    }

    public StaticModel_Pool coinTiles_T_2
    {
        get { return _coinTiles_T_2; }
    }

    #endregion

    #region MONO BEHAVIOURS
    //MB: UTILITY
    public static CoinsController GetInstance()
    {
        // Only logs; null is still returned, so a call made before Awake has run hands the caller
        // a null reference.
        if (_instance == null)
        {
            UnityEngine.Debug.LogError("CoinsController uninitialized");
        }

        return _instance;
    }

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
        // Loaded here rather than left to the inspector, so coinEvent always plays the clip found
        // under this key.
        audioCoin = AudioContainer.getAudioClip("game_get_coin");
        createPools();
		// Subscribes to the coin pickup event for the pitch-rising sound. This subscription and
		// the volume subscription are removed in OnDestroy.
		CoinController.CoinEvent += new CoinController.CoinEventHandler(coinEvent);
        PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
        // Sets the starting volume from the stored setting; afterwards onSoundVolumeChanged keeps
        // it in step.
        audio.volume = PlayerData.settingsSoundVolume;
	}

	private void OnDestroy()
	{
		// A fresh delegate instance removes the earlier subscription because C# delegates compare
		// equal by target and method.
		CoinController.CoinEvent -= new CoinController.CoinEventHandler(coinEvent);
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}

    private void onSoundVolumeChanged(float v)
    {
        audio.volume = v;
    }

	/// <summary>
	/// Counts down the time since the last pickup; when it crosses zero, the pitch raised by
	/// coinEvent drops back to 1. Example: one pickup sets 0.7, and at 60 frames per second the
	/// pitch resets after about 42 frames unless another coin is picked up first.
	/// </summary>
	private void Update()
	{
        if(_coinPitchReset > 0)
        {
            _coinPitchReset -= UnityEngine.Time.deltaTime;
            if (_coinPitchReset <= 0)
            {
                audio.pitch = 1;
            }
        }
	}
	#endregion

	/// <summary>
	/// Takes a coin set for the cell's type from the primary pool only, never the alternate one,
	/// and leaves the cell untouched when no pool maps its type.
	/// </summary>
	public void attachCoinsToCell(RoadCell cell)
    {
        if (UnityEngine.Random.Range(0.0f, 1.0f) >= 0.0f)
        {
            StaticModel_PoolItem coinObject = null;

            // fetchTile logs a warning and returns null for cell types that getPool does not map.
            coinObject = fetchTile(cell.type);
            if (coinObject != null)
            {
                coinObject.SetRenderers(coinObject.prefabInstance, true);
                // releaseCoins finds the pool item again by comparing against this stored
                // instance, so the reference must be set for the set to be returned.
                cell.coinObject = coinObject.prefabInstance;
                // Position and rotation are set before SetupCoinPrefab, which places the ONE, TWO
                // and THREE children relative to the set's world position.
                coinObject.prefabInstance.transform.position = cell.mesh.transform.position;
                // Rotation is derived from the cell's direction, type and theme subset through
                // RoadCell.GetMeshOrientation.
                coinObject.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction, cell.type, cell.roadThemeSubSet);
                CoinSetController c = coinObject.prefabInstance.GetComponent<CoinSetController>();
                c.init(cell);   //Needed for fetching CoinController objects for coinHits here
                SetupCoinPrefab(coinObject.prefabInstance);
				// A delegate with no subscribers is null, so the check avoids invoking a null
				// event.
				if (CoinControllerEvent != null)
				{
					CoinControllerEvent();
				}

                //Random the coins left/right (optional)
                if (cell.type != RoadCell.cellType.L_Tile)
                {
                    // Splits the range into roughly thirds: below 0.333 moves left, below 0.66
                    // moves right, otherwise the set stays centred. Translate defaults to local
                    // space, so left and right follow the set's rotation; the children move with
                    // it. Example: 0.5 shifts the set 0.35 units to its right.
                    float val = UnityEngine.Random.value;
                    if (val < 0.333f)
                    {
                        coinObject.prefabInstance.transform.Translate(UnityEngine.Vector3.left * 0.35f);
                    }
                    else if (val < 0.66f)
                    {
                        coinObject.prefabInstance.transform.Translate(UnityEngine.Vector3.right * 0.35f);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Looks up the pooled item owning cell.coinObject in the primary pool for the cell's type,
	/// then in the alternate pool, and releases it to whichever pool matched.
	/// </summary>
	public void releaseCoins(RoadCell cell)
	{
        StaticModel_Pool pool = getPool(cell.type);
        // Match is by object identity with the instance stored on the cell by attachCoinsToCell.
        IPoolItem item = pool.items.Find((i) => i.prefabInstance == cell.coinObject);
        if (item == null)
        {
            // pool is reassigned here, so a match found below is released into the alternate pool
            // that holds it; if no alternate pool exists, item stays null and nothing is released.
            pool = getPoolAlternate(cell.type);
            if (pool != null)
            {
                item = pool.items.Find((i) => i.prefabInstance == cell.coinObject);
            }
        }

		if (item != null)
		{
			pool.release(item);
		}
	}


	/// <summary>
	/// Builds every primary pool whether or not its prefab is set, but each alternate pool only
	/// when its _2 prefab is assigned. Start calls it once; a further call replaces all the pool
	/// fields with new pools.
	/// </summary>
	public void createPools()
	{
        //Single (Road)
        _coinTiles_Switch = new StaticModel_Pool();
        _coinTiles_Switch.initialise(poolInstanceCount, coinTile_Switch);           //SINGLE

        //Straight (Road)
        _coinTiles_I = new StaticModel_Pool();
		_coinTiles_I.initialise(poolInstanceCount, coinTile_I);

        _coinTiles_I_Half = new StaticModel_Pool();
		_coinTiles_I_Half.initialise(poolInstanceCount, coinTile_I_Half);               //HALF TILE: Left|Right
        _coinTiles_I_Half_Front = new StaticModel_Pool();
		_coinTiles_I_Half_Front.initialise(poolInstanceCount, coinTile_I_Half_Front);                             //HALF TILE: Left|Right
        _coinTiles_I_Half_Rear = new StaticModel_Pool();
		_coinTiles_I_Half_Rear.initialise(poolInstanceCount, coinTile_I_Half_Rear);                        //HALF TILE: Left|Right
        _coinTiles_I_Half_Both = new StaticModel_Pool();
		_coinTiles_I_Half_Both.initialise(poolInstanceCount, coinTile_I_Half_Both);                          //HALF TILE: Left|Right
        _coinTiles_I_Half_Wide = new StaticModel_Pool();
		_coinTiles_I_Half_Wide.initialise(poolInstanceCount, coinTile_I_Half_Wide);                          //HALF TILE: Left|Right

        _coinTiles_I_Broken = new StaticModel_Pool();
		_coinTiles_I_Broken.initialise(poolInstanceCount, coinTile_I_Broken);

        _coinTiles_I_Jump = new StaticModel_Pool();
		_coinTiles_I_Jump.initialise(poolInstanceCount, coinTile_I_Jump);
        _coinTiles_I_JumpDuck = new StaticModel_Pool();
		_coinTiles_I_JumpDuck.initialise(poolInstanceCount, coinTile_I_JumpDuck);
        _coinTiles_I_Duck = new StaticModel_Pool();
		_coinTiles_I_Duck.initialise(poolInstanceCount, coinTile_I_Duck);

		//'Corners' (Road)
		_coinTiles_L = new StaticModel_Pool();
		_coinTiles_L.initialise(poolInstanceCount, coinTile_L);

		//Intersections (Road)
		_coinTiles_T = new StaticModel_Pool();
		_coinTiles_T.initialise(poolInstanceCount, coinTile_T);




        //Single (Road)
        if (coinTile_Switch_2 != null)
        {
            // Each alternate block follows the same pattern: the null check on the prefab decides
            // whether the pool field gets an instance at all.
            _coinTiles_Switch_2 = new StaticModel_Pool();
            _coinTiles_Switch_2.initialise(poolInstanceCount, coinTile_Switch_2);           //SINGLE
        }

        //Straight (Road)
        if (coinTile_I_2 != null)
        {
            UnityEngine.Debug.LogWarning("I_2");
            _coinTiles_I_2 = new StaticModel_Pool();
            _coinTiles_I_2.initialise(poolInstanceCount, coinTile_I_2);
        }

        if (coinTile_I_Half_2 != null)
        {
            _coinTiles_I_Half_2 = new StaticModel_Pool();
            _coinTiles_I_Half_2.initialise(poolInstanceCount, coinTile_I_Half_2);            //HALF TILE: Left|Right
        }

        if (coinTile_I_Half_Front_2 != null)
        {
            _coinTiles_I_Half_Front_2 = new StaticModel_Pool();
            _coinTiles_I_Half_Front_2.initialise(poolInstanceCount, coinTile_I_Half_Front_2);                             //HALF TILE: Left|Right
        }

        if (coinTile_I_Half_Rear_2 != null)
        {
            _coinTiles_I_Half_Rear_2 = new StaticModel_Pool();
            _coinTiles_I_Half_Rear_2.initialise(poolInstanceCount, coinTile_I_Half_Rear_2);                        //HALF TILE: Left|Right
        }

        if (coinTile_I_Half_Both_2 != null)
        {
            _coinTiles_I_Half_Both_2 = new StaticModel_Pool();
            _coinTiles_I_Half_Both_2.initialise(poolInstanceCount, coinTile_I_Half_Both_2);                          //HALF TILE: Left|Right
        }

        if (coinTile_I_Half_Wide_2 != null)
        {
            _coinTiles_I_Half_Wide_2 = new StaticModel_Pool();
            _coinTiles_I_Half_Wide_2.initialise(poolInstanceCount, coinTile_I_Half_Wide_2);                          //HALF TILE: Left|Right
        }

        if (coinTile_I_Broken_2 != null)
        {
            _coinTiles_I_Broken_2 = new StaticModel_Pool();
            _coinTiles_I_Broken_2.initialise(poolInstanceCount, coinTile_I_Broken_2);
        }

        if (coinTile_I_Jump_2 != null)
        {
            _coinTiles_I_Jump_2 = new StaticModel_Pool();
            _coinTiles_I_Jump_2.initialise(poolInstanceCount, coinTile_I_Jump_2);
        }

        if (coinTile_I_JumpDuck_2 != null)
        {
            _coinTiles_I_JumpDuck_2 = new StaticModel_Pool();
            _coinTiles_I_JumpDuck_2.initialise(poolInstanceCount, coinTile_I_JumpDuck_2);
        }
    
        if (coinTile_I_Duck_2 != null)
        {
            _coinTiles_I_Duck_2 = new StaticModel_Pool();
            _coinTiles_I_Duck_2.initialise(poolInstanceCount, coinTile_I_Duck_2);
        }

        //'Corners' (Road)
        if (coinTile_L_2 != null)
        {
            _coinTiles_L_2 = new StaticModel_Pool();
            _coinTiles_L_2.initialise(poolInstanceCount, coinTile_L_2);
        }

        //Intersections (Road)
        if (coinTile_T_2 != null)
        {
            _coinTiles_T_2 = new StaticModel_Pool();
            _coinTiles_T_2.initialise(poolInstanceCount, coinTile_T_2);
        }
	}

	/// <summary>
	/// Resolves the primary pool with getPool and returns the fetched item cast to
	/// StaticModel_PoolItem, or null with a warning when the type has no pool.
	/// </summary>
	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool = getPool(cellType);
		if (pool == null)
		{
			UnityEngine.Debug.LogWarning("CANNOT FETCH POOL: " + cellType.ToString());
			return null;
		}
		return (StaticModel_PoolItem)pool.fetch();
	}

    /// <summary>
    /// Same as fetchTile but against the alternate pools, returning null silently when no alternate
    /// pool exists for the type.
    /// </summary>
    public StaticModel_PoolItem fetchTileAlternate(RoadCell.cellType cellType)
    {
        StaticModel_Pool pool = getPoolAlternate(cellType);
        if (pool == null)
        {
            return null;
        }

        return (StaticModel_PoolItem)pool.fetch();
    }

	/// <summary>
	/// Left and right variants of each half tile share one pool. For example, I_Tile_Half_Front_L
	/// and I_Tile_Half_Front_R both map to coinTiles_I_Half_Front. Any cell type not listed falls
	/// through to null.
	/// </summary>
	private StaticModel_Pool getPool(RoadCell.cellType cellType)
	{
		switch (cellType)
		{
            //Single (Road)
            case RoadCell.cellType.I_Tile_Switch:           return coinTiles_Switch;        //SINGLE

            //Straight (Road)
            case RoadCell.cellType.I_Tile:					return coinTiles_I;

            case RoadCell.cellType.I_Tile_Half_L:			return coinTiles_I_Half;        //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_R:			return coinTiles_I_Half;        //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Front_L:	    return coinTiles_I_Half_Front;  //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Front_R:	    return coinTiles_I_Half_Front;  //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Rear_L:	    return coinTiles_I_Half_Rear;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Rear_R:	    return coinTiles_I_Half_Rear;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Both_L:	    return coinTiles_I_Half_Both;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Both_R:	    return coinTiles_I_Half_Both;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Wide_L:	    return coinTiles_I_Half_Wide;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Wide_R:	    return coinTiles_I_Half_Wide;   //HALF TILE: Left|Right

            case RoadCell.cellType.I_Tile_Broken:	        return coinTiles_I_Broken;

            case RoadCell.cellType.I_Tile_Jump:				return coinTiles_I_Jump;
            case RoadCell.cellType.I_Tile_JumpDuck:			return coinTiles_I_JumpDuck;
            case RoadCell.cellType.I_Tile_Duck:			    return coinTiles_I_Duck;

            //'Corners' (Road)
            case RoadCell.cellType.L_Tile:					return coinTiles_L;

            //Intersections (Road)
            case RoadCell.cellType.T_Tile:					return coinTiles_T;

        }

		return null;
	}

    /// <summary>
    /// Mirrors getPool case for case, but returns the _2 pools, which may be null.
    /// </summary>
    private StaticModel_Pool getPoolAlternate(RoadCell.cellType cellType)
    {
        switch (cellType)
        {
            //Single (Road)
            case RoadCell.cellType.I_Tile_Switch:           return coinTiles_Switch_2;      //SINGLE

            //Straight (Road)
            case RoadCell.cellType.I_Tile:					return coinTiles_I_2;

            case RoadCell.cellType.I_Tile_Half_L:			return coinTiles_I_Half_2;        //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_R:			return coinTiles_I_Half_2;        //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Front_L:	    return coinTiles_I_Half_Front_2;  //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Front_R:	    return coinTiles_I_Half_Front_2;  //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Rear_L:	    return coinTiles_I_Half_Rear_2;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Rear_R:	    return coinTiles_I_Half_Rear_2;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Both_L:	    return coinTiles_I_Half_Both_2;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Both_R:	    return coinTiles_I_Half_Both_2;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Wide_L:	    return coinTiles_I_Half_Wide_2;   //HALF TILE: Left|Right
            case RoadCell.cellType.I_Tile_Half_Wide_R:	    return coinTiles_I_Half_Wide_2;   //HALF TILE: Left|Right

            case RoadCell.cellType.I_Tile_Broken:	        return coinTiles_I_Broken_2;

            case RoadCell.cellType.I_Tile_Jump:				return coinTiles_I_Jump_2;
            case RoadCell.cellType.I_Tile_JumpDuck:			return coinTiles_I_JumpDuck_2;
            case RoadCell.cellType.I_Tile_Duck:			    return coinTiles_I_Duck_2;

            //'Corners' (Road)
            case RoadCell.cellType.L_Tile:					return coinTiles_L_2;

            //Intersections (Road)
            case RoadCell.cellType.T_Tile:					return coinTiles_T_2;
        }

        return null;
    }
    /// <summary>
    /// Requires the prefab to have children named ONE, TWO and THREE, since a missing child makes
    /// the .gameObject access throw. Instead of toggling children, it keeps the chosen one at the
    /// set's position and moves the others 100 units below it.
    /// </summary>
    private void SetupCoinPrefab(UnityEngine.GameObject coinObject)
    {
        //get One, two, three game objects
        UnityEngine.GameObject one = coinObject.transform.FindChild("ONE").gameObject;
        UnityEngine.GameObject two = coinObject.transform.FindChild("TWO").gameObject;
        UnityEngine.GameObject three = coinObject.transform.FindChild("THREE").gameObject;
        // Each level shows ONE at first and switches to a higher-count child at distance
        // thresholds. Level 0 always shows ONE; 1 shows TWO from 1500; 2 shows TWO from 1000; 3
        // shows TWO from 1000 and THREE from 3000; 4 shows TWO from 1000 and THREE from 2500; 5
        // shows TWO from 1000 and THREE from 2000. Example: level 3 at distance 2000 fails the
        // 3000 test, passes the 1000 test and shows TWO. Values outside 0 to 5 match no case and
        // leave the children where they are.
        switch (GameController.PowerupCoinsValue)
        {
            case 0:
                one.transform.position = (coinObject.transform.position);
                two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                break;

            case 1:

                // Thresholds use >=, so exactly 1500 already selects TWO.
                if (gameController.playerController.distanceTravelled >= 1500)
                {
                    one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    two.transform.position = (coinObject.transform.position);
                    three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);

                }

                else
                {
                    one.transform.position = (coinObject.transform.position );
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);

                }

                break;

            case 2:

			if (gameController.playerController.distanceTravelled >= 1000)
                {
                    one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    two.transform.position = (coinObject.transform.position );
                    three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                }
                else
                {
                    one.transform.position = (coinObject.transform.position );
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                }
                break;

            case 3:
                // Higher thresholds are tested first so that the THREE branch wins over the TWO
                // branch once both hold.
                if (gameController.playerController.distanceTravelled >= 3000)
                {
                    one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down*100);
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    three.transform.position = (coinObject.transform.position);
                }
				else if (gameController.playerController.distanceTravelled >= 1000)
				{
					one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
					two.transform.position = (coinObject.transform.position);
					three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
				}
				else
				{
					one.transform.position = (coinObject.transform.position );
					two.transform.position = (coinObject.transform.position  + UnityEngine.Vector3.down * 100);
					three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
				}
				break;

            case 4:
                if (gameController.playerController.distanceTravelled >= 2500)
                {
                    one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down*100);
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    three.transform.position = (coinObject.transform.position);
                }

				else if (gameController.playerController.distanceTravelled >= 1000)
				{
					one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
					two.transform.position = (coinObject.transform.position);
					three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
				}
				else
				{
					one.transform.position = (coinObject.transform.position );
					two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
					three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
				}
                break;

            case 5:
                if (gameController.playerController.distanceTravelled >= 2000)
                {
                    one.transform.position = (coinObject.transform.position +  UnityEngine.Vector3.down*100);
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                    three.transform.position = (coinObject.transform.position );
                }
				else if (gameController.playerController.distanceTravelled >= 1000)
				{
					one.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
					two.transform.position = (coinObject.transform.position );
					three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
				}
                else
                {
                    one.transform.position = (coinObject.transform.position);
                    two.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down *100);
                    three.transform.position = (coinObject.transform.position + UnityEngine.Vector3.down * 100);
                }
                break;
        }
    }

	/// <summary>
	/// Each pickup refills the reset timer to 0.7 seconds and raises the pitch by 0.05 while it is
	/// below 3, so rapid pickups climb in pitch. Example: from 1, about 40 pickups in quick
	/// succession bring it to roughly 3, where it stops rising. PlayOneShot lets overlapping pickup
	/// sounds play together instead of cutting each other off.
	/// </summary>
	public void coinEvent(CoinController.CoinValue coinValue, UnityEngine.Vector3 worldPos)
    {
        _coinPitchReset = 0.7f;
        audio.clip = audioCoin;
        if (audio.pitch < 3)
        {
            audio.pitch += 0.05f;
        }
        audio.PlayOneShot(audioCoin);
	}

}
