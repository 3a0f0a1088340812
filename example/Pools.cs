// The host's prefabs and pools (what the scene's pool manager held): each prefab is built with the scripts and
// parts its code reads, and its pool id (StaticManager.Start) as its PoolDing id.
using System.Linq;
using UnityEngine;
using static Wiring;

public static partial class Scenes
{
    static void Pools(Transform prefabs, PlayerRun player)
    {
        // Pool 1 holds ordinary tiles. They are built with first false, so each carries a PoolObj
        // for pool 1 and its GenTrigger sits one unit into the tile.
        FastPoolManager.CreatePool(1, TilePrefab(prefabs, false).gameObject);
        // Side cubes are the only pooled cubes built with fail true, so only they get a Fail
        // trigger and a ZerberstLaser. They stay on the default layer 8.
        FastPoolManager.CreatePool(2, CubePrefab(prefabs, "cube", 2, true));
        FastPoolManager.CreatePool(3, CubePrefab(prefabs, "ventcube", 3, false, 18));
        FastPoolManager.CreatePool(4, MissingCubePrefab(prefabs));
        // The broken cube holds only effects: a mob_hit child and eight debris children, debris1
        // to debris8, as the loop runs i from 1 up to 8.
        GameObject broken = Obj("broken_cube", prefabs);
        Obj("mob_hit", broken.transform);
        for (int i = 1; i < 9; i++) Obj("debris" + i, broken.transform);
        // Both the ItemDestroy and the ItemPopUp objects are children of the broken cube, so they
        // come and go with it.
        broken.Add<BrokenCube>(b => { b.itemDestroy = Obj("ItemDestroy", broken.transform); b.itemPopUp = Obj("ItemPopUp", broken.transform); });
        // With Zeit 2 the broken cube's DestroyAfterTime holds pool 27, the same pool the cube is
        // registered under below.
        broken.Add<DestroyAfterTime>(d => { d.poolItem = Pool(27); d.Zeit = 2; });
        FastPoolManager.CreatePool(27, broken);
        // The gap object is a one-unit trigger box tagged Gap, carrying a GapTrigger and a PoolObj
        // for pool 29.
        GameObject gap = Obj("GapTrigger", prefabs, tag: "Gap");
        gap.Box(Vector3.one, true);
        gap.Add<GapTrigger>();
        gap.Add<PoolObj>(p => p.poolItem = Pool(29));
        FastPoolManager.CreatePool(29, gap);
        // The fake cube is built as an ordinary cube that does not fail, with pool id 48. Only the
        // isFakeCube flag, set after building, tells it apart.
        GameObject fake = CubePrefab(prefabs, "fakecube", 48, false);
        fake.GetComponent<CubeScript>().isFakeCube = true;
        FastPoolManager.CreatePool(48, fake);

        // Each item's pool id and its item type are passed together, so every pickup's ItemPopUp
        // carries both its kind and the pool it belongs to.
        FastPoolManager.CreatePool(9, ItemPrefab(prefabs, "Gem", 9, ItemPopUp.ItemTypes.Gama));
        FastPoolManager.CreatePool(10, ItemPrefab(prefabs, "FillUp", 10, ItemPopUp.ItemTypes.FillUp_Red));
        FastPoolManager.CreatePool(11, ItemPrefab(prefabs, "GreenItem", 11, ItemPopUp.ItemTypes.GreenItem));
        FastPoolManager.CreatePool(12, ItemPrefab(prefabs, "BlueItem", 12, ItemPopUp.ItemTypes.Blue));
        FastPoolManager.CreatePool(13, ItemPrefab(prefabs, "RedItem", 13, ItemPopUp.ItemTypes.Red));
        FastPoolManager.CreatePool(16, ItemPrefab(prefabs, "Sandwich", 16, ItemPopUp.ItemTypes.Sandwich));
        FastPoolManager.CreatePool(41, ItemPrefab(prefabs, "AirSuit", 41, ItemPopUp.ItemTypes.AirSuit));
        FastPoolManager.CreatePool(42, ItemPrefab(prefabs, "FireSuit", 42, ItemPopUp.ItemTypes.FireSuit));
        FastPoolManager.CreatePool(43, ItemPrefab(prefabs, "BlackMesaSuit", 43, ItemPopUp.ItemTypes.BlackMesa));
        FastPoolManager.CreatePool(45, ItemPrefab(prefabs, "TankSuit", 45, ItemPopUp.ItemTypes.TankSuit));
        // Hazards are built after the cubes and items, with the player passed on.
        Hazards(prefabs, player);
    }

    /// <summary>The track's triggers reach as high as a flying runner goes, whichever way the beam is turned.</summary>
    static readonly Vector3 TrackTrigger = new Vector3(8, 8, 0.5f);

    /// <summary>A tile: 13 static core cubes along +z, its spawn point at the end, a GenTrigger at its start and a DeleteTrigger
    /// 11 past its end, where the items that the runner's HideTrigger hid on it (a 1 s hide) have gone back to their pools.</summary>
    static Tile TilePrefab(Transform parent, bool first)
    {
        // The first tile is named StartTile and gets no PoolObj. Every other tile is a copy in
        // pool 1.
        GameObject root = Obj(first ? "StartTile" : "Tile", parent);
        // Cube i is centred at z = i + 0.5, so the 13 one-unit cubes fill z 0 to 13 exactly: cube
        // 0 spans 0 to 1 and cube 12 spans 12 to 13. They pass id 0, so CubePrefab gives them no
        // PoolObj, and they use layer 18.
        GameObject[] cubes = Enumerable.Range(0, 13).Select(i =>
        {
            GameObject c = CubePrefab(root.transform, "basic_cube" + i, 0, false, 18);
            c.transform.localPosition = new Vector3(0, 0, i + 0.5f);
            c.GetComponent<CubeScript>().isStaticCube = true;
            return c;
        }).ToArray();
        // The spawn point sits at z 13, just past the last cube. MainGame gives the start tile's
        // point to the generator as its LastPoint.
        Transform spawnPoint = Obj("SpawnPoint", root.transform, new Vector3(0, 0, 13)).transform;
        // A regular tile's GenTrigger is one unit in. The start tile's trigger is at 7, with two
        // more at 9 and 11, so the start tile carries three triggers. Only the one at 7 is stored
        // as MyGenTrigger.
        GameObject gen = Obj("GenTrigger", root.transform, new Vector3(0, 0, first ? 7 : 1));
        gen.Box(TrackTrigger, true);
        GenTrigger genTrigger = gen.Add<GenTrigger>();
        if (first)
            foreach (float z in new[] { 9f, 11f })
            {
                GameObject more = Obj("GenTrigger", root.transform, new Vector3(0, 0, z));
                more.Box(TrackTrigger, true);
                more.Add<GenTrigger>();
            }
        // The delete trigger's z of 24 is the tile's end at 13 plus 11. Its MainTile is the tile
        // root, and startTile carries the first flag to it.
        GameObject delete = Obj("DeleteTrigger", root.transform, new Vector3(0, 0, 24));
        delete.Box(TrackTrigger, true);
        delete.Add<DeleteTrigger>(d => { d.MainTile = root; d.startTile = first; });
        if (!first) root.Add<PoolObj>(p => p.poolItem = Pool(1));
        return root.Add<Tile>(t =>
        {
            t.isFirst = first;
            t.MyTransform = root.transform;
            t.SpawnPoint = spawnPoint;
            t.MyGenTrigger = genTrigger;
            t.MyCubes = cubes;
            // TakenCubes has one slot per core cube, 13 in all, and Suits has four. Both start
            // empty.
            t.TakenCubes = new GameObject[13];
            t.Suits = new GameObject[4];
        });
    }

    /// <summary>A cube modelled at 150 units and scaled down; side cubes carry a Fail trigger that kills the runner.</summary>
    static GameObject CubePrefab(Transform parent, string name, int id, bool fail, int layer = 8)
    {
        // Every cube is tagged Boden. Layer defaults to 8, while core, vent and missing cubes pass
        // 18.
        GameObject c = Obj(name, parent, tag: "Boden", layer: layer);
        // The cube is modelled at 150 units and scaled by 1/150, so its 150-unit box collider ends
        // up one world unit on each side.
        c.transform.localScale = CubeScale;
        c.Box(CubeSize);
        // Id 0 marks a cube built inside a tile, and such a cube gets no PoolObj. CubeScript still
        // receives Pool(id) for every id, 0 included.
        if (id != 0) c.Add<PoolObj>(p => p.poolItem = Pool(id));
        // The mesh child starts inactive and carries two 0.5 s clips, Spawn and Die.
        GameObject mesh = Obj("Mesh", c.transform, active: false);
        mesh.Clips(("Spawn", 0.5f), ("Die", 0.5f));
        CubeScript cube = c.Add<CubeScript>(s => { s.poolItem = Pool(id); s.MyMesh = mesh; s.HelpTriggers = new GameObject[0]; });
        if (fail)
        {
            // The fail box is 0.8 of the cube: 120 local units, or 0.8 world units. It sits inside
            // the solid box, shares the cube's layer, and is kept as the cube's ToDelete.
            GameObject trigger = Obj("FailTrigger", c.transform, tag: "Fail", layer: layer);
            trigger.Box(CubeSize * 0.8f, true);
            trigger.Add<FailCollider>(f => f.MyCube = c);
            cube.ToDelete = trigger;
            c.Add<ZerberstLaser>(z => { z.CanZerberst = true; z.MyCubeScript = cube; z.HitMobSpawnPos = c.transform; z.VerschonPlayer = true; z.VerschonItems = true; });
        }
        return c;
    }

    /// <summary>The missing cube: shown, it leaves a gap whose trigger ends the run.</summary>
    static GameObject MissingCubePrefab(Transform parent)
    {
        // The missing cube is built like a core cube on layer 18 with pool id 4. Then its solid
        // collider is switched off, so nothing stands where the cube would be.
        GameObject c = CubePrefab(parent, "MissingCube", 4, false, 18);
        c.GetComponent<BoxCollider>().enabled = false;
        GameObject missing = Obj("missingCube", c.transform, active: false);
        // MissingCube receives the disabled collider through the same GetComponent call, so both
        // refer to one component. The inactive missingCube child goes with it.
        c.Add<MissingCube>(m => { m.missingCube = missing.transform; m.mCollider = c.GetComponent<BoxCollider>(); });
        // The gap spawner sits on the mesh, not on the cube. It uses the cube's transform as its
        // place, a rotation of 90 degrees about x, and deleteWhenDisabled set.
        c.GetComponent<CubeScript>().MyMesh.Add<SpawnGapTriggerHere>(s => { s.where = c.transform; s.deleteWhenDisabled = true; s.rotation = new Vector3(90, 0, 0); });
        return c;
    }

    /// <summary>
    /// Builds a pickup under the given parent: a half-unit trigger tagged Item. Its ItemPopUp holds
    /// the pool id and item type it was given.
    /// </summary>
    static GameObject ItemPrefab(Transform parent, string name, int id, ItemPopUp.ItemTypes type)
    {
        GameObject item = Obj(name, parent, tag: "Item");
        item.Box(Vector3.one * 0.5f, true);
        // The model starts inactive and carries seven clips: Idle runs 1 s and all the others 0.5
        // s.
        GameObject model = Obj("Model", item.transform, active: false);
        Animation animation = model.Clips(("Idle", 1f), ("Spawn", 0.5f), ("Die", 0.5f), ("Inplosion", 0.5f), ("Active", 0.5f),
            ("PickUp", 0.5f), ("SandwichSpawn", 0.5f));
        item.Add<ItemPopUp>(p =>
        {
            p.poolItem = Pool(id);
            p.ItemType = type;
            p.Model = model;
            p.MyAnimationModel = animation;
            // Shadow starts inactive, while ForceTrigger is active from the start.
            p.Shadow = Obj("Shadow", item.transform, active: false);
            p.ForceTrigger = Obj("ForceTrigger", item.transform);
            // The fill-up renderer is a SkinnedMeshRenderer on the model, and five empty meshes
            // are prepared as FillUpModels.
            p.FillUpMeshRenderer = model.Add<SkinnedMeshRenderer>();
            p.FillUpModels = Enumerable.Range(0, 5).Select(i => new Mesh()).ToArray();
        });
        return item;
    }
}
