// The host's hazard, ability and effect prefabs for the tile events and the suits: each carries its scripts,
// its pool id, the tags and layers its code checks, clips whose events call the scripts' public methods
// (plain lengths, no art), and blank leaf parts (Fill) where its code only plays or shows them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Wiring;

public static partial class Scenes
{
    static readonly Type[] LeafParts = { typeof(Animation), typeof(ParticleSystem), typeof(AudioSource), typeof(UILabel), typeof(UISprite),
        typeof(TweenScale), typeof(TweenAlpha), typeof(TweenVolume), typeof(TweenRotation), typeof(TweenColor), typeof(SkinnedMeshRenderer) };

    /// <summary>Gives every unset public leaf part of a script a blank one: a child object, a clip, a sound, a list of them.</summary>
    static T Fill<T>(this T script, PlayerRun player, params string[] runtime) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !runtime.Contains(f.Name)))
        {
            object value = f.GetValue(script);
            if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
            object part = Leaf(f.FieldType, f.Name, script, player);
            if (part == null && f.FieldType.IsArray && IsLeaf(f.FieldType.GetElementType()))
            {
                Array parts = Array.CreateInstance(f.FieldType.GetElementType(), 4);
                for (int i = 0; i < 4; i++) parts.SetValue(Leaf(f.FieldType.GetElementType(), f.Name + i, script, player), i);
                part = parts;
            }
            if (part != null) f.SetValue(script, part);
        }
        return script;
    }

    static bool IsLeaf(Type t) => t == typeof(GameObject) || t == typeof(Transform) || t == typeof(AudioClip) || LeafParts.Contains(t);

    static object Leaf(Type t, string name, Component script, PlayerRun player)
    {
        if (t == typeof(Rigidbody) || t == typeof(Collider) || t == typeof(BoxCollider)) return script.GetComponent(t);
        return t == typeof(GameObject) ? Child(script.gameObject, name)
            : t == typeof(Transform) ? Child(script.gameObject, name).transform
            : t == typeof(AudioClip) ? Sound(name)
            : t == typeof(PlayerRun) ? player
            : t == typeof(PoolDing) ? new PoolDing()
            : t == typeof(Renderer) ? Child(script.gameObject, name).AddComponent<MeshRenderer>()
            : LeafParts.Contains(t) ? Child(script.gameObject, name).AddComponent(t)
            : (object)null;
    }

    /// <summary>A child at world scale, whatever the scale of its parent (cubes are scaled down from 150 units).</summary>
    static GameObject Child(GameObject parent, string name, string tag = null, int layer = 0, Vector3 position = default, bool active = true)
    {
        GameObject g = Obj(name, parent.transform, tag: tag, layer: layer, active: active);
        float scale = 1f;
        for (Transform t = parent.transform; t != null; t = t.parent) scale *= t.localScale.x;
        g.transform.localScale = Vector3.one / scale;
        g.transform.position = parent.transform.position + position;
        return g;
    }

    /// <summary>A cube lies turned by CubeScript (local euler 0, -180, -90): the local offset that ends up at this offset on the tile.</summary>
    static Vector3 CubeLocal(Vector3 onTile) => new Vector3(-onTile.y, -onTile.x, -onTile.z);

    static GameObject Prefab(Transform prefabs, string name, int id, string tag = "Untagged", float box = 0f, bool trigger = true)
    {
        GameObject g = Obj(name, prefabs, tag: tag);
        if (box > 0f) g.Box(Vector3.one * box, trigger);
        g.Add<PoolObj>(p => p.poolItem = Pool(id));
        return g;
    }

    /// <summary>A hazard that takes a cube's place on a tile: the tile talks to its CubeScript.</summary>
    static CubeScript HazardCube(Transform prefabs, string name, int id, string tag = "Boden", int layer = 8)
    {
        GameObject g = Prefab(prefabs, name, id, tag);
        g.layer = layer;
        g.transform.localScale = CubeScale;
        g.Box(CubeSize);
        GameObject mesh = Child(g, "Mesh", active: false);
        mesh.Clips(("Spawn", 0.5f), ("Die", 0.5f));
        return g.Add<CubeScript>(s => { s.poolItem = Pool(id); s.MyMesh = mesh; s.HelpTriggers = new GameObject[0]; });
    }

    static GameObject Effect(Transform prefabs, string name, int id)
    {
        GameObject g = Prefab(prefabs, name, id);
        g.Add<ParticleSystem>();
        g.Add<DestroyAfterTime>(d => { d.poolItem = Pool(id); d.Zeit = 1; });
        return g;
    }

    /// <summary>The player's smashing triggers: big (PlayerZerberst) and tank (TankTrigger) smash what they touch, for points;
    /// side cubes both smash through the cube's own ZerberstLaser.</summary>
    static void Smashers(GameObject zerberst, GameObject tank)
    {
        zerberst.Add<ZerberstLaser>(z => { z.isZerberster = true; z.isTankSuite = true; z.GivePoints = true; z.VerschonPlayer = true; z.VerschonItems = true; z.VerschonCopter = true; });
        tank.Add<ZerberstLaser>(z => { z.isZerberster = true; z.isTankSuite = true; z.GivePoints = true; z.VerschonPlayer = true; z.VerschonItems = true; });
    }

    static void Hazards(Transform prefabs, PlayerRun player)
    {
        // 5 rocket cubes: they fly off the beam and leave a gap
        CubeScript rocketCube = HazardCube(prefabs, "RocketCube", 5, "Boden", 18);
        GameObject rocketTrigger = Child(rocketCube.gameObject, "RocketCubeHit", "RocketCube");
        rocketTrigger.Box(Vector3.one * 0.9f, true);
        rocketCube.RocketScript = rocketCube.gameObject.Add<RocketCube>(r =>
        {
            r.MainTransform = rocketCube.transform;
            r.Root = Child(rocketCube.gameObject, "Model").transform;
            r.MyAnimations = r.Root.gameObject.Clips(("Idle", 2f));
            r.MainCollider = rocketCube.GetComponent<BoxCollider>();
            r.Colliders = new Collider[] { r.MainCollider, rocketTrigger.GetComponent<BoxCollider>() };
            r.VolumeTween = rocketCube.gameObject.Add<TweenVolume>(t => t.enabled = false);
            r.Source = rocketCube.GetComponent<AudioSource>();
        }).Fill(player);
        rocketTrigger.Add<RocketCubeTrigger>(t => t.RocketScript = rocketCube.RocketScript);
        FastPoolManager.CreatePool(5, rocketCube.gameObject);

        // 6 press cubes: the player's approach starts the attack; its clip builds up, hits and switches, and leaves a gap
        CubeScript pressCube = HazardCube(prefabs, "PressCube", 6, "Boden", 18);
        PressCube press = pressCube.gameObject.Add<PressCube>(p =>
        {
            p.Me = pressCube.gameObject;
            p.MainTransform = pressCube.transform;
            p.MyAni = pressCube.gameObject.Add<Animation>().Clip("Idle", 1.5f, (0.3f, "BuildUp"), (0.9f, "Impact"), (1.2f, "Switch"));
            p.GapTrigger = Child(pressCube.gameObject, "PressGap", "Gap", active: false);
            p.GapTrigger.Box(Vector3.one * 1.5f, true);
            p.GapTrigger.Add<GapTrigger>();
        }).Fill(player);
        GameObject pressTrigger = Child(pressCube.gameObject, "PressCubeTrigger", position: CubeLocal(new Vector3(0, 1, -3)));
        pressTrigger.Box(Vector3.one * 2f, true);
        pressTrigger.Add<PressCubeTrigger>(t => t.PressScript = press);
        FastPoolManager.CreatePool(6, pressCube.gameObject);

        // 7 laser cube: the spawn clip on its mesh, which CubeScript.Show starts, swaps in the laser trap; AllLaser starts, stops and ends the lasers
        CubeScript laserCube = HazardCube(prefabs, "LaserCube", 7);
        GameObject realCube = Child(laserCube.gameObject, "RealCube");
        GameObject trapCube = Child(laserCube.gameObject, "TrapCube", active: false);
        GameObject rotator = Child(trapCube, "Rotator");
        LaserRotator laserRotator = rotator.Add<LaserRotator>();
        // LaserCube.OnEnable turns the trap to (0, -180, 0), which keeps its up axis up: its lasers point up and down from the beam.
        GameObject laser1 = Child(rotator, "Laser1", "Fail", position: new Vector3(0, 2, 0), active: false);
        laser1.Box(new Vector3(0.3f, 3, 0.3f), true);
        GameObject laser2 = Child(rotator, "Laser2", "Fail", position: new Vector3(0, -2, 0), active: false);
        laser2.Box(new Vector3(0.3f, 3, 0.3f), true);
        LaserCube laserScript = trapCube.Add<LaserCube>(l =>
        {
            l.MyAnimation = trapCube.Add<Animation>().Clip("AllLaser", 9f, (1f, "StartLaser"), (7f, "StopLaser"), (8.5f, "Normal"));
            l.MainObj = laserCube.gameObject;
            l.NormalCube = realCube;
            l.MyCubeScript = laserCube;
            l.Ani1 = laser1.Clips(("Laser", 1f));
            l.Ani2 = laser2.Clips(("Laser", 1f));
            l.MyAudio = trapCube.Add<AudioSource>();
            l.Root = laserCube.transform;
            l.rotateScript = laserRotator;
        }).Fill(player, "MyParent");
        GameObject laserHit = Child(trapCube, "LaserHit", "DestroyHelper");
        laserHit.Box(Vector3.one * 1.2f, true);
        laserHit.Add<DestroyHelper>(d => d.laserScript = laserScript);
        laserScript.zerberstScript = laserHit.Add<ItemGravityZerberst>(z =>
        {
            z.IsLaser = true;
            z.MainObj = laserCube.gameObject;
            z.DieAni = "Die";
            z.MyAnis = laserScript.MyAnimation;
            z.LaserScript = laserScript;
            z.cubeScript = laserCube;
            z.MyAudioSource = laserScript.MyAudio;
        }).Fill(player);
        Animation spawn = laserCube.MyMesh.GetComponent<Animation>().Clip("SpawnLaserCube", 1f, (0.99f, "ReplaceWithStachel"));
        spawn.clip = spawn["SpawnLaserCube"].clip;
        laserCube.MyMesh.Add<AnimationEvents>(a => { a.MyModel = spawn; a.TrapBox = trapCube; a.MyCubeScript = laserCube; a.MainObject = laserCube.gameObject; a.resetStart = false; }).Fill(player);
        laserCube.gameObject.Add<LaserCubeMainObj>(m => { m.realCube = realCube; m.trapCube = trapCube; m.trapCubeChild = rotator; m.laserCubeScript = laserScript; });
        FastPoolManager.CreatePool(7, laserCube.gameObject);

        // 8 trap box: its PopUp clip shoots a laser bullet at the runner
        CubeScript trapBox = HazardCube(prefabs, "TrapBox", 8, "Trapbox");
        GameObject popUp = Child(trapBox.gameObject, "PopUp");
        TrapBox box = trapBox.gameObject.Add<TrapBox>(t =>
        {
            t.TrapBoxAni1 = popUp.Add<Animation>().Clip("PopUp", 1f, (0.5f, "Shoot"));
            t.TrapBoxAni2 = Child(trapBox.gameObject, "PopUp2").Clips(("PopUp", 1f));
            t.MyCubeScript = trapBox;
            // The tile sets a trap box to scale 0.01, half as big again as a cube's 1/150: the spawn point lands 1 up and 1 ahead.
            t.SpawnPoint = Child(trapBox.gameObject, "SpawnPoint", position: CubeLocal(new Vector3(0, 1, -1) / 1.5f)).transform;
        }).Fill(player);
        popUp.Add<AnimationEvents>(a => { a.MyModel = box.TrapBoxAni1; a.TrapBoxScript = box; a.MyCubeScript = trapBox; a.MainObject = trapBox.gameObject; }).Fill(player);
        FastPoolManager.CreatePool(8, trapBox.gameObject);

        // 14 flash trap: kills on contact; its Spawn clip ends in StartIdle; the smashers take it apart
        GameObject flash = Prefab(prefabs, "FlashTrap", 14, "FlashTrap", 0.8f);
        flash.Kinematic();
        FlashTrap flashTrap = flash.Add<FlashTrap>(f =>
        {
            f.MyAnimation = flash.Add<Animation>().Clip("Spawn", 0.5f, (0.49f, "StartIdle")).Clip("Idle", 1f).Clip("Die", 0.5f);
            f.Trigger1 = Child(flash, "FlashField1").Clips(("FlashFieldTrigger1", 1f));
            f.Trigger2 = Child(flash, "FlashField2").Clips(("FlashFieldTrigger2", 1f));
            f.FlashFieldTriggerScript1 = f.Trigger1.gameObject.Add<FlashFieldTrigger>();
            f.FlashFieldTriggerScript2 = f.Trigger2.gameObject.Add<FlashFieldTrigger>();
            f.ZerberstLaser1 = f.Trigger1.gameObject.Add<ZerberstLaser>(z => z.isFlash = true);
            f.ZerberstLaser2 = f.Trigger2.gameObject.Add<ZerberstLaser>(z => z.isFlash = true);
            f.RotateScript = flash.Add<RotateEwig>(r => r.enabled = false);
        }).Fill(player);
        GameObject flashSmash = Child(flash, "FlashPlayerZerberst");
        flashSmash.Box(Vector3.one * 1.2f, true);
        flashSmash.Add<FlashPlayerZerberst>(z => z.FlashScript = flashTrap);
        FastPoolManager.CreatePool(14, flash);

        // 15 bomb: explodes when the runner reaches it; fire takes it apart
        GameObject bombObject = Prefab(prefabs, "Bomb", 15, "Bomb", 0.8f);
        Bomb bomb = bombObject.Add<Bomb>(b =>
        {
            b.MyRig = bombObject.Kinematic();
            b.MyAnimation = bombObject.Add<Animation>().Clip("Spawn", 0.5f).Clip("Idle", 1f).Clip("Rotate", 1f);
            b.Root = bombObject.transform;
        }).Fill(player);
        GameObject bombTrigger = Child(bombObject, "BombTrigger");
        bombTrigger.Box(Vector3.one * 1.5f, true);
        bombTrigger.Add<BombTrigger>(t => t.BombScript = bomb);
        FastPoolManager.CreatePool(15, bombObject);

        // 17, 18 spike cubes: the runner passing by builds the spikes up, and they kill from then on
        foreach (int id in new[] { 17, 18 })
        {
            CubeScript spike = HazardCube(prefabs, "spike_cube" + (id - 16), id);
            spike.isSpikeBox = true;
            SpikeCube spikeScript = spike.gameObject.Add<SpikeCube>(s =>
            {
                s.rotateScript = spike.gameObject.Add<RotateEwig>(r => r.enabled = false);
                s.deadTrigger = Child(spike.gameObject, "DeadTrigger", "Fail", active: false);
                s.deadTrigger.Box(Vector3.one * 2f, true);
                s.activeTrigger = Child(spike.gameObject, "SpikeTrigger", position: CubeLocal(new Vector3(0, 0, -2)), active: false);
                s.activeTrigger.Box(Vector3.one * 2.5f, true);
            }).Fill(player);
            spikeScript.activeTrigger.Add<StachelEinklapp>(e =>
            {
                e.isEinKlapp = false;
                e.Ani = Child(spike.gameObject, "Spikes").Clips(("BildUpStachel", 0.3f), ("AbbauStachel", 0.3f));
                e.mSpikeScript = spikeScript;
                e.StachelTriggerScript = e;
            });
            FastPoolManager.CreatePool(id, spike.gameObject);
        }

        // 19 copter: hovers over the runner; touching it from below (flying) takes it apart
        GameObject copter = Prefab(prefabs, "Copter", 19, "Copter", 1f, false);
        copter.Add<Copter>(c =>
        {
            c.Me = copter.transform;
            c.MyAnimations = copter.Add<Animation>().Clip("Idle", 1f).Clip("Hit", 0.5f).Clip("Die", 1f);
            c.FailCollider = Child(copter, "CopterFail", "Fail");
            c.FailCollider.Box(Vector3.one * 0.8f, true);
            c.Source = copter.Add<AudioSource>();
            c.VolumeTween = copter.Add<TweenVolume>(t => t.enabled = false);
        }).Fill(player);
        FastPoolManager.CreatePool(19, copter);

        // 20 the rocket suit's rocket: flies at its target and smashes it
        GameObject rocket = Prefab(prefabs, "Rocket", 20, "PlayerZerberst", 0.3f);
        rocket.Kinematic();
        ZerberstLaser rocketHit = rocket.Add<ZerberstLaser>(z =>
        {
            z.isRocket = true; z.isZerberster = true; z.GivePoints = true; z.VerschonPlayer = true; z.VerschonItems = true;
            z.MainObject = rocket; z.poolItem = Pool(20);
        }).Fill(player);
        rocket.Add<Rockets>(r => { r.MyTrans = rocket.transform; r.StartLookAt = Child(rocket, "StartLookAt", position: Vector3.up).transform; r.ZerberstScript = rocketHit; r.Speed = 10f; });
        FastPoolManager.CreatePool(20, rocket);

        // 22 the fire suit's bullet
        GameObject fire = Prefab(prefabs, "FireBullet", 22, "Fire", 0.5f);
        fire.Kinematic();
        BulletScript fireHit = fire.Add<BulletScript>(b =>
        {
            b.poolItem = Pool(22); b.type = BulletScript.bulletType.FireBullet; b.isZerberster = true; b.GivePoints = true;
            b.VerschonPlayer = true; b.VerschonCopter = false; b.DestroyOnHit = true;
        });
        fire.Add<FireBullet>(f => { f.trans = fire.transform; f.MyBulletScript = fireHit; }).Fill(player);
        fire.Add<DestroyAfterTime>(d => { d.poolItem = Pool(22); d.Zeit = 2; });
        FastPoolManager.CreatePool(22, fire);

        // 23 enemy rocket: keeps ahead of the runner; its BulletFly clip warns, then ends in TötlicheFracht
        GameObject enemy = Prefab(prefabs, "EnemyRocket", 23);
        Rocket enemyRocket = enemy.Add<Rocket>(r =>
        {
            r.poolItem = Pool(23);
            r.BulletFlyAni = enemy.Add<Animation>().Clip("BulletFly", 3f, (0.5f, "PlayParticle"), (2.9f, "TötlicheFracht"));
            r.Ani = Child(enemy, "Model").Clips(("Die", 0.5f));
            GameObject hit = Child(enemy, "RocketHit", "Fail");
            r.hitCollider = hit.Box(Vector3.one * 0.8f, true);
            hit.Kinematic();
        }).Fill(player);
        enemyRocket.BulletFlyAni.clip = enemyRocket.BulletFlyAni["BulletFly"].clip;
        enemyRocket.BulletFlyAni.playAutomatically = true;
        enemy.Add<PlayParticleEffect>(p => p.RocketScript = enemyRocket).Fill(player);
        enemyRocket.hitCollider.gameObject.Add<BulletScript>(b => { b.poolItem = Pool(23); b.isRocket = true; b.isBullet = true; b.RocketScript = enemyRocket; });
        FastPoolManager.CreatePool(23, enemy);

        // 24 boulder: rolls at the runner and kills on contact
        GameObject boulder = Prefab(prefabs, "Kugel", 24, "Kugel", 0.9f, false);
        GameObject baseline = Child(boulder, "Boden2");
        boulder.Add<IndianaJonesKugelScript>(k =>
        {
            k.Me = boulder.transform;
            k.Boden2 = baseline.transform;
            k.BaseLineRotation = baseline.Add<TweenRotation>(t => { t.duration = 0.2f; t.enabled = false; });
            k.MyRig = boulder.Add<Rigidbody>(r => r.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX);
            k.KugelAnim = boulder.Add<Animation>().Clip("SpawnKugel", 0.5f).Clip("Walk", 1f).Clip("Die", 1f);
        }).Fill(player, "GroundCube");
        FastPoolManager.CreatePool(24, boulder);

        // 28 bug: drops onto the beam and walks
        GameObject bug = Prefab(prefabs, "Ebug", 28, "Fail", 0.8f, false);
        BugE bugScript = bug.Add<BugE>(b =>
        {
            b.MyRig = bug.Add<Rigidbody>();
            b.MyCollider = bug.GetComponent<BoxCollider>();
            b.MyAnimation = bug.Add<Animation>().Clip("Drop", 0.5f).Clip("EbugWalk", 1f).Clip("EbugDie", 1f);
            b.EbugModel = Child(bug, "EbugModel").transform;
            b.HideTrigger = Child(bug, "EbugHide");
        }).Fill(player, "UnterCUbe");
        bugScript.MyTrigger = bugScript.HideTrigger.Add<EBugTrigger>(t => { t.BugScript = bugScript; t.EbugTriggerType = EBugTrigger.EbugTriggerTypes.Hide; });
        bugScript.HideTrigger.Box(Vector3.one, true);
        FastPoolManager.CreatePool(28, bug);

        // 30 parasite: flies at the runner's head; its Attack clip steals gems
        GameObject parasite = Prefab(prefabs, "Qualle", 30, "Qualle", 0.8f);
        GameObject parasiteModel = Child(parasite, "ParasiteModel");
        Parasite parasiteScript = parasite.Add<Parasite>(p =>
        {
            p.MyTrans = parasite.transform;
            p.ModelTrans = parasiteModel.transform;
            p.MyAnimation = parasiteModel.Add<Animation>().Clip("Spawn", 1f).Clip("Idle", 1f).Clip("Attack", 1f, (0.5f, "Attack")).Clip("Die", 1f);
            p.ParasiteTrigger = Child(parasite, "ParasiteTrigger");
            p.ParasiteTrigger.Box(Vector3.one * 1.2f, true);
            p.mAudioSource = parasite.Add<AudioSource>();
            p.VolumeTween = parasite.Add<TweenVolume>(t => t.enabled = false);
        }).Fill(player);
        parasiteModel.Add<ParasiteAnimationEvent>(e => e.ParasiteScript = parasiteScript);
        parasiteScript.ParasiteTrigger.Add<ParasiteTrigger>(t => t.ParasiteScript = parasiteScript);
        FastPoolManager.CreatePool(30, parasite);

        // 37 the trap box's laser bullet: kills the runner it reaches
        GameObject laserBullet = Prefab(prefabs, "LaserBullet", 37, "Untagged", 0.3f);
        laserBullet.Add<Rigidbody>(r => r.useGravity = false);
        laserBullet.Add<BulletScript>(b => { b.poolItem = Pool(37); b.DestroyOnHit = true; }).Fill(player);
        FastPoolManager.CreatePool(37, laserBullet);

        // 40 the robot that can take a trap box's place
        CubeScript robot = HazardCube(prefabs, "RealRobot", 40, "Worker", 0);
        robot.gameObject.Add<Rigidbody>(r => r.useGravity = false);
        robot.gameObject.Add<worker>(w => w.HitEffectParent = robot.transform).Fill(player);
        FastPoolManager.CreatePool(40, robot.gameObject);

        foreach ((int id, string name) in new[] { (21, "RocketParticles"), (25, "StompParticle"), (26, "MiniStompParticle"), (31, "Explosion"),
            (32, "MobHit"), (33, "BackPlate"), (34, "FrontPlate"), (35, "RightPlate"), (36, "LeftPlate"), (38, "WorkerBulletHit"),
            (39, "FlashFieldShine"), (47, "WorkerFireHit") })
            FastPoolManager.CreatePool(id, Effect(prefabs, name, id));
    }
}
