using UnityEngine;

/// <summary>
/// Builds the track one tile at a time at LastPoint, capped at maxActiveTiles, and sets on each
/// tile what it spawns.
/// </summary>
public class Generator : MonoBehaviour {
	
	public int maxActiveTiles = 5;
	public int SpawnedTiles;
	public int activeTiles;
	public int Count;
	public int TopRaraty = 100;
	public int EventRaraty = 20;
	public int ItemAmount = 5;
	public int spawnTrapsAt = 4;
	public int StartAmount;
	public GameObject BaseLine;
	public Transform LastPoint;
	public Transform MainTile;
	public int SpawnedJet;
	public GameObject Empty;
	public PlayerRun PlayerScript;
	public int Amount;
	int everyseconds;
	int everyfourth;
    int turrethaufigkeit;
    int FillUpCount;
    int StachelHäufigkeitSync;
    int every5;
    int everysuit;
    int sanwchichcount;
    public bool Rain;
    public int GenerateEvents;
    bool FillUpSpawned;

    void Start()
	{
       
        InvokeRepeating("CountUp", 2, 1);
    }

    /// <summary>
    /// Called once a second, starting after two seconds. Every 20 ticks Amount grows, up to 5.
    /// Every 15 ticks TopRaraty drops by 5, but never below 3.
    /// </summary>
    public void CountUp()
	{
		if (everyseconds == 20 && Amount <= 4) {
			Amount++;
			everyseconds = 0;
		}
			
		if (everyfourth == 15 && TopRaraty >= 3) {
			TopRaraty -= 5;
			TopRaraty = Mathf.Clamp (TopRaraty, 3, 100);
			everyfourth = 0;
		}
        SpawnedJet++;
        everyseconds++;
        everyfourth++;
        every5++;
        Count++;
	}

	public void TileDeleted()
	{
		// Never goes below zero, even when more deletions come in than spawns.
		if (activeTiles > 0) {
			activeTiles--;		
		}
	}

	public void SpawnAbschnitte()
	{	
		// At the cap, calls are ignored until TileDeleted frees a slot.
		if (activeTiles>=maxActiveTiles)
		{
			return;
		}

        FillUpSpawned = false;
        GameObject Go = StaticManager.baseLinePool.FastInstantiate(LastPoint.position, LastPoint.rotation, MainTile);
        Tile GoSc = Go.GetComponent<Tile>();
        // The next tile attaches at the end of this one.
        LastPoint = GoSc.SpawnPoint;

        // Tile 0, the first one, gets no bonus items.
        if (SpawnedTiles > 0)
        {
            sanwchichcount++;
            // Every 30th tile may carry a sandwich, but only when the player is neither
            // transformed nor big; the counter resets either way.
            if (sanwchichcount == 30)  
			{      
                if (!PlayerScript.isVerwandelt && !PlayerScript.isBig)
                {
                    GoSc.SpawnSandwhich = true;					
				}
                sanwchichcount = 0;
			}

            if (everysuit == 20)
            {
                if (!PlayerScript.isBig)
                {
                    GoSc.GenSuit = true;
                }
                everysuit = 0;
            }

            // While a suit other than TankSuit is worn, every fourth tile brings a refill in that
            // suit's colour.
            if (PlayerScript.isVerwandelt && PlayerScript.CurrentAnzugType != ItemPopUp.ItemTypes.TankSuit)
            {
                if (FillUpCount == 4)
                {
                    FillUpSpawned = true;
                    GoSc.SpawnFillUp = true;
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit) { GoSc.FillUpType = ItemPopUp.ItemTypes.FillUp_Red; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit) { GoSc.FillUpType = ItemPopUp.ItemTypes.FillUp_Blue; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa) { GoSc.FillUpType = ItemPopUp.ItemTypes.FillUp_Yellow; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.Rocket) { GoSc.FillUpType = ItemPopUp.ItemTypes.FillUp_Gold; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit) { GoSc.FillUpType = ItemPopUp.ItemTypes.FillUp_Violett; }                    
                    FillUpCount = 0;
                }
                FillUpCount++;
            }

            // Events appear on one tile in three: the counter runs 0,1,2,3, is reset, then
            // incremented, so it goes 1,2,3.
            if(GenerateEvents == 3)
            {
                GoSc.GenerateEvents = true;              
                GenerateEvents = 0;
            }
            else
            {
                GoSc.GenerateEvents = false;                 
            }            
            GenerateEvents++;
            everysuit++;

            // Tiles with a refill get no random items. Otherwise, each tile on its own has a 1 in
            // 2 chance of green, 1 in 4 of blue and 1 in 6 of red.
            if (!FillUpSpawned)
            {
                int Green = Random.Range(0, 2);        
                if (Green == 0)
                {
                    GoSc.SpawnGreenItem = true;
                }

                int Blue = Random.Range(0, 4);        
                if (Blue == 0)
                {
                    GoSc.SpawnBlueItem = true;
                }

                int Red = Random.Range(0, 6);        
                if (Red == 0)
                {
                    GoSc.SpawnRedItem = true;
                }
            }
        }

        GoSc.EventRaraty = EventRaraty;
        GoSc.ItemsToSpawn = ItemAmount;
		GoSc.Amount = Amount;
        GoSc.Raraty = TopRaraty;

        // While SpawnedTiles is 0 to spawnTrapsAt (5 tiles at the default of 4), only gems appear.
        if (SpawnedTiles <= spawnTrapsAt)
        {
            GoSc.justGems = true;
        }
        else
        {
            GoSc.justGems = false;
        }

        // Set every flag before InitTile so the tile reads them when it builds.
        GoSc.InitTile();
        SpawnedTiles++;		
		activeTiles++;
		
	}
}
