/*
 * Fills one pooled track segment. It swaps fixed slot cubes for special pooled cubes, scatters
 * extra cubes and pickups on four sides, and clears all of it when the segment goes back to the
 * pool. InitTile drives generation: it restores the static cubes, draws a random event with
 * Random.Range(0,13), runs the matching Gen method, then places Amount cubes and ItemsToSpawn
 * items. Slot use is shared through TakenSlotsInt (slot indexes), TakenSlots (exact local
 * positions) and TakenCubes (the replacement object per slot), and every generator checks these
 * before placing. The pool calls OnFastInstantiate on reuse and OnFastDestroy on return, and both
 * run Reset, so most per-tile flags last only one cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tile : MonoBehaviour , IFastPoolItem{


	/// <summary>
	/// Set true by InstanceCubes once its loop ends, whether or not all cubes were placed; nothing
	/// in this class sets it back to false.
	/// </summary>
	public bool Instantiated = false;
	public GameObject MissingCube;

	public Transform SpawnPoint;
	#region GenTriggers

	public GenTrigger MyGenTrigger;
	#endregion

	public GameObject Cube;
	public Transform MyTransform;
	private Vector3 GenPos , GenPos2;

	private Vector3 TopGenPos;

	public bool isFirst = false;

	/// <summary>
	/// Fixed slot cubes, indexed by slot number. GenRocketCubes addresses index 12 and GenCube
	/// draws up to 12, so this needs at least 13 entries.
	/// </summary>
	public GameObject[] MyCubes;
	/// <summary>
	/// Parallel to MyCubes: the object that replaces a slot's static cube, or null while the static
	/// cube is in use.
	/// </summary>
	public GameObject[] TakenCubes;
	public CubeScript[] MyCubesScripts;
	public GameObject[] Items;

	public PlayerRun PlayerScript;

	public GameObject TrapCube;
	public GameObject FlashTrap;
	public GameObject[] Suits;
	public int[] PossibleSpawns;
	public GameObject ItemFillUp;
	public GameObject RocketCube;
	public GameObject Bomb;
	public GameObject PressCube;
	public bool SpawnSandwhich;
	public GameObject Sandwhich;
	public bool Rain;
	public GameObject LaserCube;
	public GameObject[] BadCubes;
	public int[] LockedSlots;
	public Transform TestCube;
	public int Amount;
	public int realAmount;
	private int ZAngle;
	public int LockedSlotsCount;
	public bool SpawnBlueItem;
	public bool SpawnRedItem;
	public bool SpawnBomb;
	public bool SpawnFlashTrap;
	public bool GenSuit;
	public bool GenerateEvents;
	public bool SpawnPressCubes;
	public bool SpawnParasite;
	public bool SpawnFillUp;
	public ItemPopUp.ItemTypes FillUpType;
	public bool playedCaution;
	/// <summary>
	/// When set, InitTile skips the alternative box and forces event 100, which matches no branch,
	/// so only plain cubes and items appear.
	/// </summary>
	public bool justGems;
	public int ItemsToSpawn;

	public GameObject GreenItem;
	public GameObject BlueItem;
	public GameObject RedItem;
	private RocketCube MasterRocketCube;
	public bool SpawnGreenItem;
	private bool AlternativeQualleSpawned;
	private int takencount;
	private GameObject NewItem;
	public bool SpawnStachel;
	public GameObject NextCube;
	public float lastz;
	/// <summary>
	/// Each Retry helper recurses while its counter is at most maxTry, so a generator gets up to
	/// 1001 retries per Reset, shared by all of its calls on this tile.
	/// </summary>
	private int maxTry = 1000;
	/// <summary>
	/// GenCube stacks a top cube when Random.Range(0,Raraty) returns 1, which is 1 in 100 at the
	/// default.
	/// </summary>
	public int Raraty = 100;
	public int EventRaraty = 21;

	public List<Vector3> TakenSlots = new List<Vector3>();
	public List<int> TakenSlotsInt = new List<int>();
	/// <summary>
	/// Retry counters: tryed0 items, tryed1 cubes, tryed2 alternative boxes, tryed3 trap boxes.
	/// </summary>
	int tryed0 , tryed1 , tryed2 , tryed3;

	/// <summary>
	/// Position and instance id of each placed item, checked by ContainsItemSlot.
	/// </summary>
	public List<Slot> itemSlots = new List<Slot>();

	/// <summary>
	/// Caches one CubeScript per slot so ResetStaticCubes and ReactiveCube need no lookups; MyCubes
	/// must have no null entries at this point.
	/// </summary>
	void Awake(){
		PlayerScript = StaticManager.globalPlayerScript;
	
		MyCubesScripts = new CubeScript[MyCubes.Length];
	
		for (int i = 0; i < MyCubes.Length; ++i) {
			MyCubesScripts[i] = MyCubes[i].GetComponent<CubeScript>();
		}
	}

	void Update(){
		FixNullCubes ();
	}

	/// <summary>
	/// Returns leftover replacements before Reset wipes the slot lists, so no pooled cube stays
	/// tied to a freed slot.
	/// </summary>
	public void OnFastInstantiate(){
		FixNullCubes ();
		ResetTakenCube ();

		instantiatedCubes.Clear ();

		Reset ();
		#region GenEvents

		transform.localEulerAngles = Vector3.zero;

		#endregion
	}

	/// <summary>
	/// Deletes every dynamic CubeScript child (random cubes, spikes, top cubes) and keeps the
	/// static slot cubes.
	/// </summary>
	public void CheckOld(){
		for (int i = 0; i < MyTransform.childCount; ++i) {
			CubeScript MyCubescript = MyTransform.GetChild(i).GetComponent<CubeScript>();

			if(MyCubescript != null && !MyCubescript.isStaticCube){
				MyCubescript.DeleteInstant();
			}
		}
	}

	/// <summary>
	/// Taken cubes go back to the pool first, then other dynamic children are deleted, and only
	/// then is the tile moved under the pool parent.
	/// </summary>
	public void OnFastDestroy(){ 
		ResetTakenCube ();
		CheckOld ();
		transform.parent = StaticManager.globalPoolParent;
		transform.position = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;

		Reset ();
	}

	/// <summary>
	/// Only active pooled objects are returned, but every entry is nulled, including ones that had
	/// no PoolObj.
	/// </summary>
	void ResetTakenCube(){ 
		for (int i = 0; i < TakenCubes.Length; ++i) {
			if(TakenCubes[i] != null){
				PoolObj MyPool = TakenCubes[i].GetComponent<PoolObj>();
				if(MyPool != null && TakenCubes[i].activeInHierarchy){
					MyPool.FastDistroy();
				}
			}


			TakenCubes[i] = null;
	
		}
	}

	/// <summary>
	/// For a slot whose replacement has left this tile's transform, returns it to the pool and
	/// shows the static cube again. A zerbersted cube, or one whose pool id is not 3, is left as it
	/// is.
	/// </summary>
	public void FixNullCubes(){
		for (int i = 0; i < TakenCubes.Length; ++i) {
			if(TakenCubes[i] != null && TakenCubes[i].transform.parent != MyTransform){
				CubeScript cube =	TakenCubes[i].GetComponent<CubeScript>();

				// Skips only this slot; later slots are still checked.
				if(cube!= null && cube.zerbersted || cube.poolItem.myId != 3){
					continue;
				}
				PoolObj MyPool = TakenCubes[i].GetComponent<PoolObj>();
				if(MyPool != null && TakenCubes[i].activeInHierarchy){
					MyPool.FastDistroy();
				}

				TakenCubes[i] = null;
				MyCubes[i].SetActive(true);
			}
		}

	}

	/// <summary>
	/// SpawnStachel, SpawnGreenItem, SpawnFillUp and SpawnSandwhich are not reset here; GenItem and
	/// GenCube clear them only when they use them.
	/// </summary>
	void Reset(){
		justGems = false;
		tryed0 = 0;
		tryed1 = 0;
		tryed2 = 0;
		tryed3 = 0;
		playedCaution = false;
		itemSlots.Clear();
		#region GenEvents

		ZAngle = 0;
		realAmount = 0;

		SpawnBlueItem = false;
		SpawnRedItem = false;
		SpawnBomb = false;

		SpawnFlashTrap = false;
		GenSuit = false;
		SpawnPressCubes = false;
		RocketCubeCount = 0;
		SpawnParasite = false;

			#endregion

		LockedSlotsCount = 0;

		TakenSlots.Clear();
		TakenSlotsInt.Clear();

	}

	void ResetStaticCubes(){ 
		for (int i = 0; i < MyCubes.Length; ++i) {

			MyCubes[i].SetActive(true);

			MyCubesScripts[i].OnFastInstantiate();
		}
	}

	/// <summary>
	/// The caution sound plays at most once per tile until Reset clears playedCaution.
	/// </summary>
	public void  PlayCautionLocal(){
		
		if(!playedCaution){
			StaticManager.globalPlayerScript.PlayCaution();
			playedCaution = true;
		}
	
	}

	/// <summary>
	/// Only non-first tiles generate anything. The alternative box is placed before the event, so
	/// its slot is already taken when the event generators check.
	/// </summary>
	public void InitTile(){
		#region INITTILE
		
		if(!isFirst){
	
			ResetStaticCubes();
			ResetTakenCube();
			if(GenerateEvents&&!justGems){
				GenAlternativeBoxes();
			}
			if(GenerateEvents){
				// Gives 0 to 12, and each value matches at most one branch below. Event 100 from
				// justGems matches none.
				int tileEvent =	Random.Range (0, 13);

				if(justGems){
					tileEvent = 100;
				}
				if(StaticManager.GetManager().testTraps){
					tileEvent =	StaticManager.GetManager().testTrap;
				}

				// Events 2 and 10 place the cubes inside their own branches, after setting the
				// spike flag or claiming the rocket slots.
				if(tileEvent != 2 && tileEvent != 10){
				InstanceCubes();
				}
				if(tileEvent == 2){
					SpawnStachel = true;
					// SpawnStachel affects only the first cube that GenCube manages to place,
					// because GenCube clears it right after.
					InstanceCubes();
				}
				if(tileEvent == 11){
					SpawnParasite = true;
				}
				if(tileEvent == 10){
					if(StaticManager.globalSkylimitTransform.activeInHierarchy){
						StaticManager.globalSkylimitScript.InstantOben();
						}
					// Rocket slots 12, 10 and 8 are claimed before InstanceCubes, so random cubes
					// avoid them.
					GenRocketCubes();
					InstanceCubes();
				}
				if(tileEvent == 7){
					SpawnFlashTrap = true;
				}
				if(tileEvent == 8 && !PlayerScript.CopterAlive){
					PlayCautionLocal();
					PlayerScript.SpawnCopter();
				}
				if(tileEvent == 0){
					GenTrapboxes(0);
				}
				if(tileEvent == 12){
					GenTrapboxes(1);
				}
				if(tileEvent == 5){
					PlayerScript.StartCoroutine("SpawnBullet");
				}
				if(tileEvent == 4){
					PlayerScript.StartCoroutine("SpawnKugel" , MyTransform);
				}
				if(tileEvent == 6){
					// Events 6, 7 and 11 only set flags; GenItem uses them when InstanceItems runs
					// below.
					SpawnBomb = true;
					print("Bomb Spawned!");
				}
				if(tileEvent == 3){
					PlayerScript.TileSpawned(transform);
				}
				if(tileEvent == 9){
					GenPressCubes();
				}
				if(tileEvent == 1){
					GenMissing();
				}
			}

			// With events on, the branches above already placed the cubes; only a tile without
			// events gets them here.
			if(!GenerateEvents){
				InstanceCubes ();
			}
			// Items come after cubes so GenItem can avoid slot indexes already in TakenSlotsInt.
			InstanceItems ();
			#endregion
		}
		
		FixNullCubes ();
	
	}

	/// <summary>
	/// Polls at each end of frame until realAmount equals Amount, waits one more frame, then places
	/// the items. If GenCube gives up before Amount cubes exist, it keeps waiting.
	/// </summary>
	IEnumerator InstantiateItems(){

		do{
			yield return new WaitForEndOfFrame();
		}while(realAmount != Amount);

		yield return new WaitForEndOfFrame();

		InstanceItems();
	
	}


	/// <summary>
	/// Each GenCube call may retry, so one call can place a cube or give up after the shared tryed1
	/// budget runs out.
	/// </summary>
	public void InstanceCubes(){

		for (int i = 0; i < Amount; ++i) {
			GenCube();

		}

		Instantiated = true;
	}
	public void InstanceItems(){

		for(int i = 0;i<ItemsToSpawn;i++){
			GenItem();
		}	
	}


	public GameObject[] AlternativeBoxes;
	public GameObject[] Trapboxes;
	/// <summary>
	/// Makes one attempt. If the drawn slot is taken, no box is placed and no retry is made.
	/// </summary>
	public void GenAlternativeBoxes(){
		int RandomCube = Random.Range(0 , MyCubes.Length);

		if(!TakenSlotsInt.Contains(RandomCube)){


			Transform rndBox =	StaticManager.ventCubePool.FastInstantiate(Vector3.zero , MyCubes[RandomCube].transform.rotation , MyTransform).transform;

			rndBox.parent = MyTransform;
			rndBox.transform.localPosition = MyCubes[RandomCube].transform.localPosition;

			TakenCubes[RandomCube] = rndBox.gameObject;
			rndBox.GetComponent<CubeScript>().mTileScript = this;

			// The static cube is removed with DeleteInstant instead of SetActive(false), so
			// ResetStaticCubes must reactivate it on the next InitTile.
			MyCubesScripts[RandomCube].DeleteInstant();
			TakenSlotsInt.Add(RandomCube);
		}

		FixNullCubes ();
	}

	/// <summary>
	/// Draws slots until it finds a free one, calling itself again each time; unlike the Retry
	/// helpers it keeps no count.
	/// </summary>
	public void GenMissing(){
		int RandomCube = Random.Range(0 , MyCubes.Length);

		if(!TakenSlotsInt.Contains(RandomCube)){

			GameObject newBox =	StaticManager.missinCubePool.FastInstantiate(Vector3.zero , MyCubes[RandomCube].transform.rotation , transform);

			newBox.transform.localPosition = MyCubes[RandomCube].transform.localPosition;

			if(TakenCubes[RandomCube] != null){
				TakenCubes[RandomCube].GetComponent<CubeScript>().DeleteInstant();
			}
			TakenCubes[RandomCube] = newBox;
			
			MyCubes[RandomCube].SetActive(false);

			TakenSlotsInt.Add(RandomCube);
			newBox.GetComponent<CubeScript>().mTileScript = this;

		}
		else{
			GenMissing();
		}
	}

	/// <summary>
	/// How many rocket cubes have been placed on this tile so far; decides each rocket's open
	/// delay.
	/// </summary>
	int RocketCubeCount;

	/// <summary>
	/// Loop visits slots 12, 10 and 8. Delays follow placement order, not the slot: if slot 10 is
	/// taken, slot 12 gets delay 0 and IsFirst, and slot 8 gets delay 1.
	/// </summary>
	public void GenRocketCubes(){

		
		for(int i = 12 ;i > 7 ;i = i - 2){

			if(!TakenSlotsInt.Contains(i)){

				if(TakenCubes[i] != null){
					TakenCubes[i].GetComponent<CubeScript>().DeleteInstant();
					TakenCubes[i] = null;
				}

				GameObject newBox =	StaticManager.rocketCubePool.FastInstantiate(Vector3.zero , MyCubes[i].transform.rotation , transform);
				newBox.transform.localPosition = MyCubes[i].transform.localPosition;
				CubeScript myScript = newBox.GetComponent<CubeScript>();
				myScript.mTileScript = this;
				if(newBox != null && myScript != null){
				myScript.MainObject = transform;
				}
				RocketCube RocketScript = newBox.GetComponent<CubeScript>().RocketScript;
				if(RocketCubeCount == 0){
				RocketScript.OpenDelayFloat = 0;
					RocketScript.IsFirst = true;
				}
				if(RocketCubeCount == 1){
					RocketScript.OpenDelayFloat = 1;
				}
				if(RocketCubeCount == 2){
					RocketScript.OpenDelayFloat = 2;
				}
				RocketCubeCount ++;
				MyCubes[i].SetActive(false);

				TakenSlotsInt.Add(i);

			}
			else{
			print("Cant spawn");	
			}

		}
	}


	public void GenPressCubes(){
		
		// Visits slots 0, 3 and 6.
		for(int i = 0 ;i < 9 ;i = i + 3){
			
			if(!TakenSlotsInt.Contains(i)){
				
				GameObject newBox =	StaticManager.pressCubePool.FastInstantiate(Vector3.zero , MyCubes[i].transform.rotation , transform);

				newBox.transform.localPosition = MyCubes[i].transform.localPosition;

				CubeScript myScript = newBox.GetComponent<CubeScript>();

				myScript.MainObject = transform;
				myScript.mTileScript = this;
				if(TakenCubes[i] != null){
					TakenCubes[i].GetComponent<CubeScript>().DeleteInstant();
					TakenCubes[i] = null;
				}
				MyCubes[i].SetActive(false);
				TakenSlotsInt.Add(i);
				
			}
			else{
				print("Cant spawn");	
			}	
		}
	}

	/// <summary>
	/// Created at the static cube's world position with no parent, then parented so it keeps that
	/// position. replacedWithCube tells the cube which slot it took over.
	/// </summary>
	public void GenTrapboxes(int number){

		int RandomCube = Random.Range(0 , 13);

		if(!TakenSlotsInt.Contains(RandomCube)){

			GameObject newBox = null;

			if(number == 0){

				newBox =	StaticManager.laserCubePool.FastInstantiate(MyCubes[RandomCube].transform.position , MyCubes[RandomCube].transform.rotation , null);

			}
			else{

				newBox =	StaticManager.trapCubePool.FastInstantiate(MyCubes[RandomCube].transform.position , MyCubes[RandomCube].transform.rotation , null);
			}
			newBox.transform.localScale = Vector3.one * 0.01f;
			newBox.transform.parent = transform;
			CubeScript myCubeScript = newBox.GetComponent<CubeScript>();

			myCubeScript.MainObject = transform;
			myCubeScript.replacedWithCube = RandomCube;
			myCubeScript.mTileScript = this;

			if(TakenCubes[RandomCube] != null){
				TakenCubes[RandomCube].GetComponent<CubeScript>().DeleteInstant();
			}

			TakenCubes[RandomCube] = newBox;
			
			MyCubes[RandomCube].SetActive(false);

			TakenSlotsInt.Add(RandomCube);

		}
		else{
		RetryGenTrapboxes(number);
			}
	}

	/// <summary>
	/// Shows the static cube again, but the slot index stays in TakenSlotsInt until Reset.
	/// </summary>
	public void ReactiveCube(int number){
		TakenCubes[number] = null;
		
		MyCubes[number].SetActive(true);

		MyCubesScripts[number].ShowInstant();

	}
	public List<CubeScript> instantiatedCubes = new List<CubeScript>();

	/// <summary>
	/// Vector3 == in Unity allows a tiny tolerance, so positions only need to match closely, while
	/// the ids must be equal.
	/// </summary>
	public bool ContainsItemSlot (Slot item){
		for (int i = 0; i < itemSlots.Count; ++i) {
			if(itemSlots[i].pos == item.pos){
				if(itemSlots[i].id == item.id){
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Compares components exactly. Generated positions come from whole offsets and slot + 0.5, so
	/// they repeat bit for bit.
	/// </summary>
	public bool ContainsItemVector (Vector3 itemPos){
		for (int i = 0; i < TakenSlots.Count; ++i) {
			if(TakenSlots[i].x == itemPos.x){
				if(TakenSlots[i].y == itemPos.y){
					if(TakenSlots[i].z == itemPos.z){
						return true;
				}
				}
				}
	
			}

		return false;
	}

	void RetryGenTrapboxes(int number){
		if(tryed3 <= maxTry){
			tryed3 ++;
			GenTrapboxes(number);
		}
	}

	void RetryGenItems(){
		if(tryed0 <= maxTry){
			tryed0 ++;
			GenItem();
		}
	}

	void RetryGenCubes(){
		if(tryed1 <= maxTry){
			tryed1 ++;
			GenCube();
		}
	}

	void RetryGenAlternative(){
		if(tryed2 <= maxTry){
			tryed2 ++;
			GenAlternativeBoxes();
		}
	}

/// <summary>
/// Side picks the offset and z rotation: 1 gives +x and -90, 2 gives -x and 90, 3 gives +y and 0, 4
/// gives -y and -180. Example: side 3 and slot 4 give (0,1,4.5) with ZAngle 0. Items use the same
/// distance 1 as cubes, so TakenSlots keeps them off cube positions.
/// </summary>
public void GenItem(){
	
	GenPos2 = Vector3.zero;
		int side = Random.Range (1, 5);
		float addDistance = 1f;

		if (side == 1) {

			GenPos2.x = addDistance;
			ZAngle = -90;
		}
		if (side == 2) {

			GenPos2.x = -addDistance;
			ZAngle = 90;
		}
		if (side == 3) {

			GenPos2.y = addDistance;
			ZAngle = 0;
		}
		if (side == 4) {

			GenPos2.y = -addDistance;
			ZAngle = -180;
		}
		// Slots 0 to 11 only, while GenCube draws 0 to 12.
		int Slotnr = Random.Range(0 , 12);

		GenPos2.z = 0.5f + Slotnr;


		if(!ContainsItemVector(GenPos2) && !TakenSlotsInt.Contains(Slotnr)){

			// The plain item spawns only when no special-item flag is set.
			if(!SpawnSandwhich && !SpawnBomb && !SpawnGreenItem && !GenSuit && !SpawnRedItem && ! SpawnBlueItem  && !SpawnFlashTrap && !SpawnFillUp){
				NewItem = StaticManager.itemForcePool.FastInstantiate(GenPos2, Quaternion.identity , null);

	            if (SpawnParasite)
	            {
	                // Only the first parasite item in the game run is marked; later requests set
	                // AlternativeQualleSpawned instead.
	                if (!PlayerScript.QuallenSpawned)
	                {
	                    NewItem.GetComponent<ItemPopUp>().ParasiteSpawn = true;
	                    PlayerScript.QuallenSpawned = true;
						SpawnParasite = false;
	                }
	                else if (!AlternativeQualleSpawned)
	                {
	                    AlternativeQualleSpawned = true;
	                }

	            }
			}
			#region GenEvents

			if(GenSuit){
				int SuitChance = Random.Range(0 , Suits.Length);
	
				switch(SuitChance){

				case 0:
					NewItem =	StaticManager.airSuitPool.FastInstantiate(GenPos2, Quaternion.identity , null);
					break;

				case 1:
					NewItem =	StaticManager.blackMesaSuitPool.FastInstantiate(GenPos2, Quaternion.identity , null);
					break;

				case 2:
					NewItem =   StaticManager.fireSuitPool.FastInstantiate(GenPos2, Quaternion.identity , null);
					break;

				case 3:
					NewItem =	StaticManager.tankSuitPool.FastInstantiate(GenPos2, Quaternion.identity , null);
					break;
				}
				if(StaticManager.printsEnabled){
				Debug.Log("Spawned suit" , NewItem);
				}
				GenSuit = false;
			}


			if(SpawnFillUp){
				NewItem = StaticManager.itemFillUpPool.FastInstantiate(GenPos2, Quaternion.identity , null);
				ItemPopUp fillUp = NewItem.GetComponent<ItemPopUp>();
			fillUp.ItemType = FillUpType;
				fillUp.isFillUp = true;
				SpawnFillUp = false;
			}

			if(SpawnGreenItem){

				NewItem = StaticManager.greenItemPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnGreenItem = false;
			}
			if(SpawnBlueItem){
				NewItem = StaticManager.blueItemPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnBlueItem = false;
			}
			if(SpawnRedItem){
				NewItem = StaticManager.redItemPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnRedItem = false;
			}
			if(SpawnFlashTrap){
				print("Flash Trap");

				if(SpawnFlashTrap){
				// The flash trap and the bomb are pulled in to distance 0.5. Example: on side 1, x
				// goes from 1 to 0.5, and the outer position is recorded first so it stays
				// blocked.
				addDistance -= 0.5f;
				}

				TakenSlots.Add(GenPos2);


				if (side == 1) {
					
					GenPos2.x = addDistance;
					ZAngle = -90;
				}
				if (side == 2) {
					
					GenPos2.x = -addDistance;
					ZAngle = 90;
				}
				if (side == 3) {
					
					GenPos2.y = addDistance;
					ZAngle = 0;
				}
				if (side == 4) {
					
					GenPos2.y = -addDistance;
					ZAngle = -180;
				}
					
				NewItem = StaticManager.flashTrapPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnFlashTrap = false;
			}

			if(SpawnBomb){
				print("BombSpawnComfirmed");

				if(SpawnBomb){

				addDistance -= 0.5f;
				}

				TakenSlots.Add(GenPos2);

				if (side == 1) {
					
					GenPos2.x = addDistance;
					ZAngle = -90;
				}
				if (side == 2) {
					
					GenPos2.x = -addDistance;
					ZAngle = 90;
				}
				if (side == 3) {
					
					GenPos2.y = addDistance;
					ZAngle = 0;
				}
				if (side == 4) {
					
					GenPos2.y = -addDistance;
					ZAngle = -180;
				}
				
				NewItem = StaticManager.bombPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnBomb = false;
			}
			if(SpawnSandwhich){
				print("Spawn Sandwhich");
				NewItem = StaticManager.sandwhichPool.FastInstantiate(GenPos2 , Quaternion.identity , null);
				SpawnSandwhich = false;
			}

			// Slot plus one: z 4.5 from slot 4 gives LockID 5, and LockID - 1 adds the drawn slot
			// 4 back to TakenSlotsInt.
			int LockID = (int)( GenPos2.z - 0.5f + 1);

			NewItem.transform.parent = MyCubes[LockID].transform;
			if(MyCubes[LockID] == null){
			NewItem.SetActive(false);
			}

			TakenSlotsInt.Add(LockID - 1);

			// Reparenting to the tile before setting localPosition makes GenPos2 relative to the
			// tile.
			NewItem.transform.parent = MyTransform;

			#endregion
			NewItem.transform.localPosition = GenPos2;
			ItemPopUp item = NewItem.GetComponent<ItemPopUp>();

			if(item != null){
			item.mTileScript = this;
			}
			NewItem.transform.localEulerAngles = new Vector3(0, 0, ZAngle);

			if (!SpawnSandwhich)

			{
				// Records the position and the instance id so later items and cubes avoid this
				// spot.
				TakenSlots.Add(GenPos2);
				Slot slotClass = new Slot();

				slotClass.pos = GenPos2;
				slotClass.id = NewItem.GetInstanceID();

				itemSlots.Add(slotClass);
			}
		}
		else{

				// Failures from all items on this tile use up the same tryed0 budget.
				RetryGenItems();

		}

	}
	
	/// <summary>
	/// Uses the same four sides as GenItem at distance 1, but with slots 0 to 12.
	/// </summary>
	public void GenCube(){
	GenPos = Vector3.zero;
	
		int side = Random.Range (1, 5);
		if (side == 1) {
	
		GenPos.x = 1;
			ZAngle = -90;
		}
		if (side == 2) {
	
			GenPos.x = -1;
			ZAngle = 90;
		}
		if (side == 3) {
	
			GenPos.y = 1;
			ZAngle = 0;
		}
		if (side == 4) {
	
			GenPos.y = -1;
			ZAngle = -180;
		}

		int Slotnr = Random.Range(0 , 13);
		GenPos.z = 0.5f + Slotnr;
		if(!ContainsItemVector(GenPos)  && !TakenSlotsInt.Contains(Slotnr)){

			GameObject NewCube;

			if(SpawnStachel){


				if(Random.Range(0 , 2) > 0){

					NewCube = StaticManager.cubeStachel1Pool.FastInstantiate(GenPos, Quaternion.identity , MyTransform);

				}
				else{
					NewCube = StaticManager.cubeStachel2Pool.FastInstantiate(GenPos, Quaternion.identity , MyTransform);
				}

				// Spiked cubes are recorded in TakenCubes so ResetTakenCube and FixNullCubes
				// handle them; plain cubes are not recorded there and copy the scale of
				// MyCubes[0].
				TakenCubes[Slotnr] = NewCube;
	
			}
			else{
			NewCube =	StaticManager.cubePool.FastInstantiate(GenPos, Quaternion.identity , MyTransform);
				NewCube.transform.localScale = MyCubes[0].transform.localScale;
		}
			SpawnStachel = false;
			CubeScript newcubescript = NewCube.GetComponent<CubeScript>();

			NewCube.transform.localPosition = GenPos;


			if(Random.Range(0 ,Raraty) == 1){
			
				// Moves one unit further out on the active axis. Example: side 4 at slot 2 gives
				// (0,-1,2.5) for the cube and (0,-2,2.5) for the top cube.
				TopGenPos = GenPos;

				if(TopGenPos.x == 1){
					TopGenPos.x ++;
				}
				if(TopGenPos.x == -1){
									TopGenPos.x --;
								}
				if(TopGenPos.y == 1){
					TopGenPos.y ++;
				}
				if(TopGenPos.y == -1){
									TopGenPos.y --;
								}


				newcubescript.HasTop = true;

				newcubescript.isTopCube = false;
				GameObject newTopCube =	StaticManager.cubePool.FastInstantiate(TopGenPos, Quaternion.identity , MyTransform);
				newTopCube.transform.localScale = MyCubes[0].transform.localScale;

				newTopCube.transform.localPosition = TopGenPos;

				CubeScript newTopCubeScript = newTopCube.GetComponent<CubeScript>();

				newTopCubeScript.SetAllHelpOben();

				newTopCubeScript.BottomCube = NewCube;
				newTopCubeScript.isTopCube = true;
				newTopCubeScript.HasTop = false;
				newTopCubeScript.CheckTopCube();

				newcubescript.TopCube = newTopCube;

				takencount++;
				lastz = GenPos.z;
			
				// mTileScript is set only on cubes that get a top cube.
				newcubescript.mTileScript = this;
			

			}
			TakenSlots.Add(GenPos);
			TakenSlotsInt.Add (Slotnr);
			instantiatedCubes.Add(newcubescript);
			realAmount ++;
		}
		else{
			RetryGenCubes();
			
		}

	}

	/// <summary>
	/// Waits 0.2 seconds and does nothing after that.
	/// </summary>
	IEnumerator SpawnAnimation(){

		yield return new WaitForSeconds(0.2f);

	}
}
