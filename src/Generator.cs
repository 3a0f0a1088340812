/*
 * Builds the track one tile at a time. Each SpawnAbschnitte call takes a tile from baseLinePool at
 * LastPoint, moves LastPoint to that tile's SpawnPoint, fills its item, event and rarity fields
 * from counters, and calls InitTile. activeTiles caps how many tiles are alive, and TileDeleted
 * lowers it again. CountUp, called once a second, raises Amount and lowers TopRaraty, so later
 * tiles receive harder values.
 */
using UnityEngine;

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
	int amountTicks;
	int rarityTicks;
    int turrethaufigkeit;
    int FillUpCount;
    int StachelHäufigkeitSync;
    int every5;
    int everysuit;
    int sandwichCount;
    public bool Rain;
    public int GenerateEvents;
    bool FillUpSpawned;

    void Start()
	{
       
        // CountUp first runs after two seconds, then every second.
        InvokeRepeating("CountUp", 2, 1);
    }

    public void CountUp()
	{
		// Amount rises by one every 20 ticks until it reaches 5. After that the reset stops,
		// amountTicks passes 20, and this check never matches again.
		if (amountTicks == 20 && Amount <= 4) {
			Amount++;
			amountTicks = 0;
		}
			
		// Every 15 ticks TopRaraty drops by 5 and is clamped to at least 3. From 100 it runs 95,
		// 90 and so on down to 5, then 3, after which the clamp holds it at 3.
		if (rarityTicks == 15 && TopRaraty >= 3) {
			TopRaraty -= 5;
			TopRaraty = Mathf.Clamp (TopRaraty, 3, 100);
			rarityTicks = 0;
		}
        SpawnedJet++;
        amountTicks++;
        rarityTicks++;
        every5++;
        Count++;
	}

	public void TileDeleted()
	{
		// The guard keeps the count from going below zero on extra calls.
		if (activeTiles > 0) {
			activeTiles--;		
		}
	}

	public void SpawnAbschnitte()
	{	
		// At the cap the request is dropped; nothing is queued for later.
		if (activeTiles>=maxActiveTiles)
		{
			return;
		}

        FillUpSpawned = false;
        // Each new tile starts at the previous tile's SpawnPoint, so the tiles chain end to end.
        Tile tile = StaticManager.baseLinePool.FastInstantiate(LastPoint.position, LastPoint.rotation, MainTile).GetComponent<Tile>();
        LastPoint = tile.SpawnPoint;

        // The first tile gets none of the counter-driven extras below.
        if (SpawnedTiles > 0)
        {
            sandwichCount++;
            // Every 30th tile offers a sandwich unless isVerwandelt or isBig is set; the counter
            // resets either way.
            if (sandwichCount == 30)  
			{      
                if (!PlayerScript.isVerwandelt && !PlayerScript.isBig)
                {
                    tile.SpawnSandwhich = true;					
				}
                sandwichCount = 0;
			}

            // everysuit is reset to 0 and then incremented at the end, so after the first match
            // GenSuit comes every 20 tiles, skipped while isBig is set.
            if (everysuit == 20)
            {
                if (!PlayerScript.isBig)
                {
                    tile.GenSuit = true;
                }
                everysuit = 0;
            }

            if (PlayerScript.isVerwandelt && PlayerScript.CurrentAnzugType != ItemPopUp.ItemTypes.TankSuit)
            {
                // FillUpCount goes 4, then 0, then straight to 1, so while the player wears a suit
                // other than TankSuit, every 4th tile carries a fill-up coloured to match the
                // suit.
                if (FillUpCount == 4)
                {
                    FillUpSpawned = true;
                    tile.SpawnFillUp = true;
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit) { tile.FillUpType = ItemPopUp.ItemTypes.FillUp_Red; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit) { tile.FillUpType = ItemPopUp.ItemTypes.FillUp_Blue; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa) { tile.FillUpType = ItemPopUp.ItemTypes.FillUp_Yellow; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.Rocket) { tile.FillUpType = ItemPopUp.ItemTypes.FillUp_Gold; }
					if (PlayerScript.CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit) { tile.FillUpType = ItemPopUp.ItemTypes.FillUp_Violett; }                    
                    FillUpCount = 0;
                }
                FillUpCount++;
            }

            // After the same reset-then-increment, every third tile generates events.
            // GenerateEvents is public, so its first value comes from the Inspector.
            if(GenerateEvents == 3)
            {
                tile.GenerateEvents = true;              
                GenerateEvents = 0;
            }
            else
            {
                tile.GenerateEvents = false;                 
            }            
            GenerateEvents++;
            everysuit++;

            // A tile with a fill-up gets no random items. Otherwise green, blue and red roll
            // independently at 1 in 2, 1 in 4 and 1 in 6, because the integer Random.Range
            // excludes its upper bound.
            if (!FillUpSpawned)
            {
                if (Random.Range(0, 2) == 0)
                {
                    tile.SpawnGreenItem = true;
                }

                if (Random.Range(0, 4) == 0)
                {
                    tile.SpawnBlueItem = true;
                }

                if (Random.Range(0, 6) == 0)
                {
                    tile.SpawnRedItem = true;
                }
            }
        }

        tile.EventRaraty = EventRaraty;
        tile.ItemsToSpawn = ItemAmount;
		tile.Amount = Amount;
        tile.Raraty = TopRaraty;

        // With spawnTrapsAt 4, the tiles spawned while SpawnedTiles is 0 to 4, five in all, are
        // justGems.
        if (SpawnedTiles <= spawnTrapsAt)
        {
            tile.justGems = true;
        }
        else
        {
            tile.justGems = false;
        }

        tile.InitTile();
        SpawnedTiles++;		
		activeTiles++;
		
	}
}
