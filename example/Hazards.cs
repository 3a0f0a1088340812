// The host's hazard, ability and effect prefabs for the tile events and the suits: each carries its scripts,
// its pool id, the tags and layers its code checks, and blank leaf parts (Fill) where it has no art here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Wiring;

public static partial class Scenes
{
    static readonly Type[] LeafParts = { typeof(Animation), typeof(ParticleSystem), typeof(AudioSource), typeof(UILabel), typeof(UISprite),
        typeof(TweenScale), typeof(TweenAlpha), typeof(TweenVolume), typeof(TweenRotation), typeof(TweenColor), typeof(Renderer), typeof(SkinnedMeshRenderer) };

    /// <summary>Gives every unset public part of a script a blank one: a child object, a clip, a sound, an empty list.</summary>
    static T Fill<T>(this T script, PlayerRun player) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(script);
            if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
            object part = Part(f.FieldType, f.Name, script, player);
            if (part == null && f.FieldType.IsArray)
            {
                Array parts = Array.CreateInstance(f.FieldType.GetElementType(), 4);
                for (int i = 0; i < 4; i++) parts.SetValue(Part(f.FieldType.GetElementType(), f.Name + i, script, player), i);
                part = parts;
            }
            if (part != null) f.SetValue(script, part);
        }
        return script;
    }

    static object Part(Type t, string name, Component script, PlayerRun player)
    {
        if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform) && script.GetComponent(t) is Component own) return own;
        return t == typeof(GameObject) ? Obj(name, script.transform)
                : t == typeof(Transform) ? Obj(name, script.transform).transform
                : t == typeof(AudioClip) ? Sound(name)
                : t == typeof(PlayerRun) ? player
                : t == typeof(PoolDing) ? new PoolDing()
                : t == typeof(Rigidbody) ? script.GetComponent<Rigidbody>() ?? script.gameObject.Kinematic()
                : t == typeof(Collider) || t == typeof(BoxCollider) ? script.GetComponent<BoxCollider>() ?? script.gameObject.Box(Vector3.one)
                : t == typeof(Renderer) ? Obj(name, script.transform).AddComponent<MeshRenderer>()
                : LeafParts.Contains(t) || typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract ? Obj(name, script.transform).AddComponent(t)
                : (object)null;
    }

    static GameObject Prefab(Transform prefabs, string name, int id, string tag = "Untagged", int layer = 0, Vector3? box = null, bool trigger = true)
    {
        GameObject g = Obj(name, prefabs, tag: tag, layer: layer);
        if (box.HasValue) g.Box(box.Value, trigger);
        g.Add<PoolObj>(p => p.poolItem = Pool(id));
        return g;
    }

    /// <summary>A hazard that stands in for a cube of the tile: a CubeScript (the tile talks to it) and its own script.</summary>
    static GameObject HazardCube<T>(Transform prefabs, string name, int id, PlayerRun player, string tag = "Boden", Action<T> init = null) where T : Component
    {
        GameObject g = Prefab(prefabs, name, id, tag, 8);
        g.transform.localScale = CubeScale;
        g.Box(CubeSize);
        GameObject mesh = Obj("Mesh", g.transform, active: false);
        mesh.Clips(("Spawn", 0.5f), ("Die", 0.5f));
        g.Add<CubeScript>(s => { s.poolItem = Pool(id); s.MyMesh = mesh; s.HelpTriggers = new GameObject[0]; });
        g.Add<T>(init).Fill(player);
        return g;
    }

    static GameObject Effect(Transform prefabs, string name, int id)
    {
        GameObject g = Prefab(prefabs, name, id);
        g.Add<ParticleSystem>();
        g.Add<DestroyAfterTime>(d => { d.poolItem = Pool(id); d.Zeit = 1; });
        return g;
    }

    static void Hazards(Transform prefabs, PlayerRun player)
    {
        Vector3 small = Vector3.one * 0.8f;

        FastPoolManager.CreatePool(5, HazardCube<RocketCube>(prefabs, "RocketCube", 5, player, "RocketCube"));
        FastPoolManager.CreatePool(6, HazardCube<PressCube>(prefabs, "PressCube", 6, player));
        FastPoolManager.CreatePool(7, HazardCube<LaserCube>(prefabs, "LaserCube", 7, player, "Cube"));
        FastPoolManager.CreatePool(8, HazardCube<TrapBox>(prefabs, "TrapBox", 8, player, "Trapbox"));
        FastPoolManager.CreatePool(17, HazardCube<SpikeCube>(prefabs, "spike_cube1", 17, player));
        FastPoolManager.CreatePool(18, HazardCube<SpikeCube>(prefabs, "spike_cube2", 18, player));
        foreach (int id in new[] { 5, 6, 7, 8, 17, 18 })
        {
            GameObject cube = FastPoolManager.GetPool(id).Prefab;
            CubeScript cubeScript = cube.GetComponent<CubeScript>();
            GameObject fail = Obj("FailTrigger", cube.transform, tag: "Fail", layer: 8);
            fail.Box(CubeSize * 0.8f, true);
            cubeScript.RocketScript = cube.GetComponent<RocketCube>();
        }

        GameObject flash = Prefab(prefabs, "FlashTrap", 14, "FlashTrap", 0, small);
        flash.Add<FlashTrap>().Fill(player);
        FastPoolManager.CreatePool(14, flash);

        GameObject bomb = Prefab(prefabs, "Bomb", 15, "Bomb", 0, small);
        bomb.Add<Bomb>().Fill(player);
        FastPoolManager.CreatePool(15, bomb);

        GameObject copter = Prefab(prefabs, "Copter", 19, "Copter", 0, Vector3.one, false);
        copter.Add<Copter>(c => c.Me = copter.transform).Fill(player);
        Obj("FailCollider", copter.transform, tag: "Fail").Box(small, true);
        FastPoolManager.CreatePool(19, copter);

        GameObject rocket = Prefab(prefabs, "Rocket", 20, "Untagged", 0, Vector3.one * 0.3f);
        rocket.Kinematic();
        ZerberstLaser rocketHit = rocket.Add<ZerberstLaser>(z => { z.isRocket = true; z.VerschonPlayer = true; z.MainObject = rocket; z.poolItem = Pool(20); }).Fill(player);
        rocket.Add<Rockets>(r => { r.MyTrans = rocket.transform; r.ZerberstScript = rocketHit; r.Speed = 10f; }).Fill(player);
        FastPoolManager.CreatePool(20, rocket);

        FastPoolManager.CreatePool(21, Effect(prefabs, "RocketParticles", 21));

        GameObject fire = Prefab(prefabs, "FireBullet", 22, "Fire", 0, Vector3.one * 0.5f);
        fire.Kinematic();
        BulletScript fireHit = fire.Add<BulletScript>(b => b.isZerberster = true).Fill(player);
        fire.Add<FireBullet>(f => { f.trans = fire.transform; f.MyBulletScript = fireHit; }).Fill(player);
        fire.Add<DestroyAfterTime>(d => { d.poolItem = Pool(22); d.Zeit = 2; });
        FastPoolManager.CreatePool(22, fire);

        GameObject bullet = Prefab(prefabs, "EnemyRocket", 23, "Fail", 0, small);
        bullet.Kinematic();
        bullet.Add<BulletScript>().Fill(player);
        FastPoolManager.CreatePool(23, bullet);

        GameObject boulder = Prefab(prefabs, "Kugel", 24, "Kugel", 0, Vector3.one, false);
        boulder.Add<Rigidbody>(r => r.useGravity = false);
        boulder.Add<IndianaJonesKugelScript>(k => { k.Me = boulder.transform; k.Boden2 = Obj("Boden2", boulder.transform).transform; }).Fill(player);
        FastPoolManager.CreatePool(24, boulder);

        FastPoolManager.CreatePool(25, Effect(prefabs, "StompParticle", 25));
        FastPoolManager.CreatePool(26, Effect(prefabs, "MiniStompParticle", 26));

        GameObject bug = Prefab(prefabs, "Ebug", 28, "Fail", 0, small);
        bug.Add<Rigidbody>(r => r.useGravity = false);
        bug.Add<BugE>().Fill(player);
        FastPoolManager.CreatePool(28, bug);

        GameObject parasite = Prefab(prefabs, "Qualle", 30, "Qualle", 0, small);
        parasite.Add<Parasite>().Fill(player);
        FastPoolManager.CreatePool(30, parasite);

        FastPoolManager.CreatePool(31, Effect(prefabs, "Explosion", 31));
        FastPoolManager.CreatePool(32, Effect(prefabs, "MobHit", 32));
        FastPoolManager.CreatePool(33, Effect(prefabs, "BackPlate", 33));
        FastPoolManager.CreatePool(34, Effect(prefabs, "FrontPlate", 34));
        FastPoolManager.CreatePool(35, Effect(prefabs, "RightPlate", 35));
        FastPoolManager.CreatePool(36, Effect(prefabs, "LeftPlate", 36));

        GameObject laser = Prefab(prefabs, "LaserBullet", 37, "Fail", 0, Vector3.one * 0.3f);
        laser.Kinematic();
        laser.Add<BulletScript>().Fill(player);
        FastPoolManager.CreatePool(37, laser);

        FastPoolManager.CreatePool(38, Effect(prefabs, "WorkerBulletHit", 38));
        FastPoolManager.CreatePool(39, Effect(prefabs, "FlashFieldShine", 39));
        GameObject robot = Prefab(prefabs, "RealRobot", 40, "Worker", 0, small);
        robot.Add<worker>().Fill(player);
        FastPoolManager.CreatePool(40, robot);
        FastPoolManager.CreatePool(47, Effect(prefabs, "WorkerFireHit", 47));
    }
}
