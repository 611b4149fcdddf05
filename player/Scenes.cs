// The build list: each scene is created in code from the project's own scripts, with what they
// look up by name, tag and child path. Art is a blank placeholder named after the field that wants it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Layer numbers that the cannon's masks are built from: 1 &lt;&lt; 8 is 256, and (1 &lt;&lt;
    /// 9) | (1 &lt;&lt; 10) is 1536.
    /// </summary>
    const int Ground = 8, Enemies = 9, Solid = 10;
    /// <summary>
    /// Parent of the scene's prefabs; Field sets it anew for each scene, and Prefab depends on that
    /// having run earlier in the same build.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Shared between the builders of one scene: Field sets explosion and upgradePrefab, and Stage
    /// sets warning before Enemy reads warning.transform.
    /// </summary>
    static GameObject explosion, upgradePrefab, warning;

    public static List<(string, Action)> BuildList()
    {
        // Indices follow the order of adds: menu 0, tutorial 1, the ten stages 2 to 11,
        // LoadingScreen 12.
        var list = new List<(string, Action)> { ("menu", Menu), ("tutorial", Tutorial) };
        for (int location = 0; location < 5; location++)
            for (int stage = 0; stage < 2; stage++)
            {
                // Fresh copies for each lambda; capturing the loop counters would leave every
                // stage built with the values they hold when the loops end.
                int l = location, s = stage;
                // Location 0, stage 0 is named "location0stage1" and becomes scene 2.
                list.Add(($"location{l}stage{s + 1}", () => Stage(l, s)));
            }
        list.Add(("LoadingScreen", () => Add<loading>(Obj("loading"))));
        return list;
    }

    static void Menu()
    {
        var music = Obj("backgroundMusic");
        // Set up first, then started; Add returns the component so Play can be chained.
        Add<AudioSource>(music, a => { a.clip = new AudioClip("backgroundMusic"); a.loop = true; }).Play();
        var menu = Obj("menu");
        // Inactive, so none of its scripts are awoken when the scene loads, since Load awakes only
        // active objects.
        menu.active = false;
        // 1 is the tutorial's index in BuildList.
        Add<mainMenu>(menu, m => m.tutorialLevel = 1);
        Add<level_classes>(menu);
        Add<AudioSource>(menu);
        // The fader gets one time value, 2, and the menu's transform.
        Add<splashScreenFader>(Obj("splash"), s => { s.times = new float[] { 2 }; s.menu = menu.transform; });
    }

    static void Tutorial()
    {
        Field(true);
        // Each tutorial stage gets the stage before it; the first gets null.
        Transform previous = null;
        // Targets 50 units from the cannon, 20 degrees apart, so that none stands in the line of fire to another.
        Func<float, targetObj> at = degrees => Target(new Vector3(50 * Mathf.Sin(degrees * Mathf.Deg2Rad), 0, -40 + 50 * Mathf.Cos(degrees * Mathf.Deg2Rad)));
        // Two angles for each stage; for -30 degrees, x = 50 * sin(-30) = -25 and z = -40 + 50 *
        // cos(-30) ≈ 3.3.
        var angles = new[] { (-30f, 10f), (-10f, 50f), (-50f, 30f) };
        for (int i = 0; i < 3; i++)
        {
            var targets = new[] { at(angles[i].Item1), at(angles[i].Item2) };
            var stage = Obj("tutorialStage" + (i + 1), new Vector3(0, 2, -5));
            var before = previous;
            Add<tutorialStage>(stage, s =>
            {
                s.upgradePrefab = upgradePrefab.transform;
                s.previous = before;
                s.targets = targets;
                // Stage 1 keeps type 0, stage 2 gets projectile type 1, and stage 3 gets multi
                // type 1 and ends the tutorial.
                s.projectileType = i == 1 ? 1 : 0;
                s.multiType = i == 2 ? 1 : 0;
                s.endingStage = i == 2;
            });
            previous = stage.transform;
        }
    }

    static targetObj Target(Vector3 at)
    {
        // Builds a root with a trigger box and the children TargetDoor and Target, with TargetFace
        // under Target and Crosshair under TargetFace.
        var t = Obj("tutorialTarget", at);
        Box(t, new Vector3(6, 6, 2), true, new Vector3(0, 3, 0));
        var door = Obj("TargetDoor", new Vector3(0, 0, 1.5f), t.transform);
        Add<Renderer>(door);
        Add<Animation>(door);
        var target = Obj("Target", Vector3.zero, t.transform);
        Add<Animation>(target);
        // On the Solid layer, so the cannon's pierce mask includes it; its box is solid while the
        // root's box is a trigger.
        var face = Obj("TargetFace", new Vector3(0, 3, 0), target.transform, "target", Solid);
        Box(face, new Vector3(6, 6, 2));
        // The face and the crosshair start with their renderers off.
        Add<Renderer>(face, r => r.enabled = false);
        Add<Renderer>(Obj("Crosshair", Vector3.zero, face.transform), r => r.enabled = false);
        Add<tutorialTarget>(t, x => x.explosionPrefab = explosion.transform);
        // Only the root transform is handed back for tutorialStage.targets.
        return new targetObj { tform = t.transform };
    }

    /// <summary>A stage: location 0..4 and stage 0 or 1 of it (scene 2 + 2 * location + stage).</summary>
    static void Stage(int location, int stage)
    {
        // Location 3, stage 1 gives 2 + 6 + 1 = 9, matching its place in BuildList.
        int scene = 2 + 2 * location + stage;
        Field(false);
        var status = Obj("levelStatus", tag: "levelStatus");
        // Set at z = -56, behind the cannon at z = -40.
        var wall = Obj("backwall", new Vector3(0, 2, -56), tag: "backwall", layer: Solid);
        Box(wall, new Vector3(80, 6, 2));
        Add<Renderer>(wall);
        Add<barrier>(wall, b => b.explosionPrefab = explosion.transform);
        // Four boxes enclose the field: side walls at x = ±60, 200 deep, and end walls at z = 75
        // and -70, 124 wide.
        foreach (var (at, size) in new[] { (new Vector3(-60, 0, 0), new Vector3(4, 20, 200)), (new Vector3(60, 0, 0), new Vector3(4, 20, 200)), (new Vector3(0, 0, 75), new Vector3(124, 20, 4)), (new Vector3(0, 0, -70), new Vector3(124, 20, 4)) })
            Box(Obj("fallout", at, tag: "fallout"), size);
        var guide = Obj("enemyGuide", new Vector3(0, 1, 30), tag: "enemyGuide");
        // Turned 180 degrees about y, as the spawners are, so its forward points toward negative z
        // and the cannon.
        guide.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Box(guide, new Vector3(70, 6, 4), true);
        // A trigger reaching from z = -35 to -15, between the guide and the cannon.
        var danger = Obj("dangerzone", new Vector3(0, 1, -25), tag: "dangerzone");
        Box(danger, new Vector3(90, 6, 20), true);
        Add<Renderer>(danger);
        Add<hideOnStart>(danger);
        Add<scrollTexture2>(danger);
        Add<objective>(Obj("objective"));
        // Must exist before the first Enemy call, which reads warning.transform.
        warning = Prefab("warning");
        Add<Renderer>(warning);
        // Built in every stage, though location 3 spawns none of it.
        var beetle = Enemy("beetle");
        Transform altTarget = null;
        // Empty unless location 1 fills it, so levelStatus always gets an array.
        var trucks = new Truck[0];
        switch (location)
        {
            case 0:
                // The third argument becomes the spawner's firstSpawn.
                Spawner(new Vector3(-20, 1.6f, 55), beetle, 3);
                Spawner(new Vector3(20, 1.6f, 55), beetle, 5);
                foreach (var at in new[] { new Vector3(-22, 2, 5), new Vector3(18, 2, 12) })
                {
                    var o = Obj("obstacle", at, tag: "obstacle", layer: Solid);
                    Body(o, 50, drag: 2);
                    Box(o, new Vector3(6, 4, 6));
                    Add<Renderer>(o);
                    Add<obstacle>(o, x => { x.explosionPrefab = explosion.transform; x.life = 200; });
                }
                break;
            case 1:
                Spawner(new Vector3(-20, 1.6f, 55), beetle, 3);
                Spawner(new Vector3(20, 1.6f, 55), beetle, 5);
                // One truck on each side of the cannon, with exit times 10 and 40.
                trucks = new[] { TruckOnCourse(-1, 10), TruckOnCourse(1, 40) };
                break;
            case 2:
                Spawner(new Vector3(20, 1.6f, 55), beetle, 3);
                Spawner(new Vector3(-10, 1.6f, 55), Wasp(), 4);
                var exit = Obj("enemyExit", new Vector3(45, 1, -10), tag: "exit");
                // Turned 90 degrees, so its forward points toward positive x.
                exit.transform.localRotation = Quaternion.Euler(0, 90, 0);
                Box(exit, new Vector3(40, 6, 6), true);
                Boulder();
                break;
            case 3:
                Spawner(new Vector3(-20, 1.6f, 55), Boss(), 4);
                Spawner(new Vector3(20, 1.6f, 55), BombBeetle(), 3);
                Crane();
                break;
            // Location 4, the last that BuildList makes.
            default:
                Spawner(new Vector3(-20, 1.6f, 55), beetle, 3);
                Spawner(new Vector3(20, 1.6f, 55), beetle, 5);
                altTarget = Ship();
                break;
        }
        // The object was made first, but its script is added last so that the trucks and altTarget
        // chosen above can be passed in.
        Add<levelStatus>(status, s =>
        {
            // Each stage unlocks the next (scene 5 unlocks 6); the last one, 11, names itself and
            // sends the player back to the menu instead.
            s.sceneToUnlock = scene == 11 ? 11 : scene + 1;
            s.endToMenu = scene == 11;
            // Difficulty is 1 for a location's first stage and 2 for its second.
            s.difficulty = 1 + stage;
            s.truckArray = trucks;
            s.altTarget = altTarget;
        });
    }

    // The camera, the ground, the cannon with its prefabs and the in-game GUI: what every stage and the tutorial hold.
    static void Field(bool tutorial)
    {
        // A new prefab root for each scene; Load marks the old scene's objects destroyed.
        prefabs = Obj("prefabs").transform;
        prefabs.gameObject.active = false;   // prefabs never run; Instantiate makes live copies
        explosion = Prefab("explosion");
        Add<Renderer>(explosion);
        Add<destroyme>(explosion);

        var pivot = Obj("cameraPivot", tag: "camerapivot");
        Add<cameraMovement>(pivot);
        // 115 units above the pivot; the 90 degree turn about x points its forward straight down.
        var camera = Obj("Main Camera", new Vector3(0, 115, 0), pivot.transform, "MainCamera");
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(camera);

        // Centred at y = -1 with height 2, so its top lies at y = 0.
        var ground = Obj("ground", new Vector3(0, -1, 0), tag: "ground", layer: Ground);
        Box(ground, new Vector3(200, 2, 200));
        Add<Renderer>(ground);
        Add<scrollTexture>(ground);

        var c = Obj("cannon", new Vector3(0, 0, -40), tag: "cannon");
        Add<Renderer>(c);
        Add<AudioSource>(c);
        Add<Animation>(c);
        // Centre raised by 2, so the box spans y = 0 to 4, resting on the ground.
        Box(c, new Vector3(6, 4, 6), center: new Vector3(0, 2, 0));
        // The hierarchy is cannon, Head, Recoil, then LeftCannon and RightCannon at x = ∓3, each
        // with a barrelTip; a third barrelTip hangs directly under the cannon.
        var recoil = Obj("Recoil", Vector3.zero, Obj("Head", Vector3.zero, c.transform).transform);
        foreach (var (side, x) in new[] { ("LeftCannon", -3f), ("RightCannon", 3f) })
            Obj("barrelTip", new Vector3(0, 2, 5), Obj(side, new Vector3(x, 0, 0), recoil.transform).transform);
        Obj("barrelTip", new Vector3(0, 2, 5), c.transform);
        var flames = Obj("chargingFlames", new Vector3(0, 2, 0), c.transform);
        Add<Renderer>(flames);
        Add<AudioSource>(flames, a => a.clip = new AudioClip("chargingFlames"));

        var sideTarget = Prefab("sideTarget");
        Add<Renderer>(sideTarget);
        var targeter = Prefab("targeter");
        Add<Renderer>(targeter);
        Add<targeterScript>(targeter, t => t.sideTargetPrefab = sideTarget.transform);
        // Regular shots deal 100 damage, rapid shots 50, and only rapid shots get
        // animateProjectile.
        var regular = Shot("regularShot", 100);
        var rapid = Shot("rapidShot", 50);
        Add<animateProjectile>(rapid, a => a.speed = 10);
        // A kinematic trigger tagged "explosive blast", which both explosive and grenade shots are
        // given.
        var blast = Prefab("blast", "explosive blast");
        Add<Renderer>(blast);
        Box(blast, new Vector3(0.4f, 0.4f, 0.4f), true);
        Body(blast, 1, kinematic: true);
        Add<explosiveBlast>(blast);
        var explosive = Prefab("explosiveShot");
        Add<Renderer>(explosive);
        Box(explosive, new Vector3(1, 1, 2));
        Body(explosive, 1);
        Add<spin>(explosive, s => s.roll = 360);
        Add<explosiveShot>(explosive, e => { e.explosionPrefab = explosion.transform; e.blastPrefab = blast.transform; e.exitSpeed = 60; e.damage = 100; });
        var pierce = Prefab("piercingShot", "pierce shot");
        Add<Renderer>(pierce);
        Box(pierce, Vector3.one, true, new Vector3(0, 0, 0.5f));
        Body(pierce, 1, kinematic: true);
        Add<shakeCamera>(pierce, s => { s.go = false; s.strength = 100; });
        Add<piercingShot>(pierce, p => p.damage = 100);
        var grenade = Prefab("grenadeShot");
        Add<Renderer>(grenade);
        Box(grenade, Vector3.one);
        // The grenade is the only shot with gravity on, and it has mass 100.
        Body(grenade, 100, gravity: true);
        Add<grenadeShot>(grenade, g => { g.explosionPrefab = explosion.transform; g.blastPrefab = blast.transform; g.damage = 100; });
        var nukeCloud = Prefab("nuke", "nuke");
        Add<Renderer>(nukeCloud);
        Box(nukeCloud, Vector3.one, true);
        Add<nuke>(nukeCloud);
        // Kept in the static field for tutorialStage and waspScript; it holds two objects named
        // UpgradePad, one under the other.
        upgradePrefab = Prefab("upgrade", "upgrade");
        Box(upgradePrefab, new Vector3(4, 4, 4), true);
        var pad = Obj("UpgradePad", Vector3.zero, upgradePrefab.transform);
        Add<Renderer>(Obj("UpgradeDisplayPlane", new Vector3(0, 1, 0), pad.transform));
        Add<Renderer>(Obj("UpgradePad", Vector3.zero, pad.transform));
        Add<upgrade>(upgradePrefab);
        var points = Prefab("pointsText");
        Add<AudioSource>(points);
        Add<pointsGui>(points);
        // Added last so that every prefab it points at already exists.
        Add<cannon>(c, s =>
        {
            s.explosionPrefab = explosion.transform;
            s.targeterPrefab = targeter.transform;
            // Touch rays hit only the ground (mask 256), while piercing hits enemies and solid
            // objects (mask 1536).
            s.touchRayMask = 1 << Ground;
            s.pierceLayerMask = (1 << Enemies) | (1 << Solid);
            s.nukePrefab = nukeCloud.transform;
            s.upgradePrefab = upgradePrefab.transform;
            s.regularPrefab = regular.transform;
            s.explosivePrefab = explosive.transform;
            s.piercePrefab = pierce.transform;
            s.rapidPrefab = rapid.transform;
            s.grenadePrefab = grenade.transform;
            s.pointsTextPrefab = points.transform;
        });

        var gui = Obj("inGameGui", tag: "inGameGui");
        Add<inGameGui>(gui, g => g.tutorial = tutorial);
        Add<level_classes>(gui);
        Add<AudioSource>(gui);
        Add<AudioSource>(Obj("music", Vector3.zero, gui.transform));
    }

    static GameObject Shot(string name, float damage)
    {
        // Every Shot is tagged "projectile" and flies at speed 150.
        var shot = Prefab(name, "projectile");
        Add<Renderer>(shot);
        Box(shot, new Vector3(1, 1, 2));
        Body(shot, 1);
        Add<regularShot>(shot, s => { s.explosionPrefab = explosion.transform; s.damage = damage; s.projectileSpeed = 150; });
        return shot;
    }

    static GameObject Enemy(string name, float life = 100)
    {
        // On the Enemies layer, so the pierce mask hits it; gravity stays off, as Body defaults
        // it.
        var e = Prefab(name, "small enemy", Enemies);
        Body(e, 20);
        Add<ConstantForce>(e);
        Box(e, new Vector3(4, 3, 4));
        Add<Renderer>(e);
        // Boss and BombBeetle find this child by the name "Mesh" and hang their parts on it.
        Add<Animation>(Obj("Mesh", Vector3.zero, e.transform));
        Add<enemyController>(e, c =>
        {
            c.warningPrefab = warning.transform;
            c.explosionPrefab = explosion.transform;
            c.animated = true;
            // Life tiers scale with the base: 300 gives 300, 600 and 900.
            c.life = life; c.life2 = life * 2; c.life3 = life * 3;
        });
        return e;
    }

    static void Spawner(Vector3 at, GameObject prefab, float first)
    {
        var s = Obj("spawner", at);
        // Faces negative z, toward the cannon.
        s.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Add<Renderer>(s);
        Add<enemySpawner>(s, p => { p.enemyPrefab = prefab.transform; p.firstSpawn = first; });
    }

    static GameObject Wasp()
    {
        var wasp = Enemy("wasp");
        wasp.GetComponent<enemyController>().kamikazi = false;   // a thief: it touches the cannon and flees
        // The booty marker starts with its renderer off.
        Add<Renderer>(Obj("booty", new Vector3(0, 2, 0), wasp.transform), r => r.enabled = false);
        Add<waspScript>(wasp, w => w.upgradePrefab = upgradePrefab.transform);
        return wasp;
    }

    static GameObject Boss()
    {
        var boss = Enemy("bossBeetle", 300);
        // Works only because Enemy made the Mesh child; Find returns null otherwise.
        var body = Obj("MainBody", Vector3.zero, boss.transform.Find("Mesh"));
        Obj("gun", new Vector3(0, 1, 4), body.transform);
        var missile = Prefab("missile");
        Add<Renderer>(missile);
        Body(missile, 1, drag: 5);
        // Pushed along its own forward with force 150, against drag 5.
        Add<ConstantForce>(missile, f => f.relativeForce = new Vector3(0, 0, 150));
        Box(missile, new Vector3(1, 1, 2));
        Add<enemyMissile>(missile, m => m.explosionPrefab = explosion.transform);
        Add<bossBeetle>(boss, b => b.missilePrefab = missile.transform);
        return boss;
    }

    static GameObject BombBeetle()
    {
        var bomb = Enemy("bombBeetle", 150);
        var armour = Obj("Armour", Vector3.zero, bomb.transform.Find("Mesh"));
        Add<Renderer>(armour);
        Add<bombBeetleArmour>(armour);
        return bomb;
    }

    static void Crane()
    {
        // Placed under a base at x = 22, so it sits 3 units above that base.
        var crane = Obj("crane", new Vector3(0, 3, 0), Obj("craneBase", new Vector3(22, 0, 0)).transform, "crane", Solid);
        Body(crane, 100, kinematic: true);
        Box(crane, new Vector3(4, 6, 4));
        Add<Renderer>(crane);
        var claw = Obj("Claw", new Vector3(0, -1, 12), crane.transform);
        Box(claw, new Vector3(4, 4, 4));
        Add<Renderer>(claw);
        Add<crane>(crane);
    }

    static void Boulder()
    {
        var elbow = Obj("boulderElbow", new Vector3(-25, 5, 5));
        // The elbow's collider starts disabled.
        Add<BoxCollider>(elbow, b => { b.size = new Vector3(4, 10, 4); b.enabled = false; });
        Box(Obj("boulderExit", new Vector3(-25, 5, 15), tag: "exit"), new Vector3(20, 10, 4), true);
        var piece = Prefab("boulderPiece");
        Add<Renderer>(piece);
        Add<Animation>(piece);
        Add<destroyBoulderPiece>(piece);
        var boulder = Obj("boulder", new Vector3(-25, 5, 60), tag: "boulder", layer: Solid);
        boulder.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Body(boulder, 200, drag: 1);
        // Turned 180 degrees, so the constant forward push of 400 drives it from z = 60 toward the
        // cannon.
        Add<ConstantForce>(boulder, f => f.relativeForce = new Vector3(0, 0, 400));
        Box(boulder, new Vector3(10, 10, 10));
        Add<AudioSource>(boulder, a => { a.clip = new AudioClip("boulder"); a.loop = true; }).Play();
        Add<Renderer>(Obj("Mesh", Vector3.zero, boulder.transform));
        Add<boulder>(boulder, b => { b.explosion = explosion.transform; b.pieces = piece.transform; });
    }

    // A truck, its trailer and its course of checkpoints, on one side (-1 left, 1 right) of the cannon.
    static Truck TruckOnCourse(int side, float exitTime)
    {
        var course = Obj("truckCourse");
        var checkpoints = new List<Transform>();
        foreach (var x in new[] { 24f, 40f })
        {
            // Checkpoints at x = side * 24 and side * 40, so for side -1 they lie at -24 and -40.
            var cp = Obj("checkpoint", new Vector3(side * x, 1.5f, -48), course.transform, "evacCheckpoint");
            Box(cp, new Vector3(6, 6, 10), true);
            checkpoints.Add(cp.transform);
        }
        Add<truckCourse>(course, c => c.checkpoints = checkpoints.ToArray());
        var truck = Obj("evacTruck", new Vector3(side * 10, 1.5f, -48), tag: "evacTruck");
        // Turned 90 * side degrees: side 1 faces +x and side -1 faces -x, outward toward its
        // checkpoints.
        truck.transform.localRotation = Quaternion.Euler(0, 90 * side, 0);
        var body = Body(truck, 100, kinematic: true, drag: 0.5f);
        Add<ConstantForce>(truck);
        Add<AudioSource>(truck, a => a.clip = new AudioClip("evacTruck"));
        Box(truck, new Vector3(4, 3, 6));
        Add<Renderer>(truck);
        var trailer = Obj("trailer", new Vector3(0, 0, -8), truck.transform, "evacTrailer");
        Body(trailer, 50, kinematic: true);
        // The trailer is hinged to the truck's rigidbody, 8 units behind it.
        Add<HingeJoint>(trailer, h => h.connectedBody = body);
        Box(trailer, new Vector3(4, 3, 8));
        Add<Renderer>(trailer);
        Add<evacTruck>(truck, t => { t.trailer = trailer.transform; t.course = course.transform; t.explosionPrefab = explosion.transform; });
        return new Truck { tForm = truck.transform, exitTime = exitTime };
    }

    static Transform Ship()
    {
        var course = Obj("shipCourse");
        var checkpoints = new List<Transform>();
        foreach (var at in new[] { new Vector3(20, 4, -45), new Vector3(45, 4, -40) })
        {
            var cp = Obj("checkpoint", at, course.transform, "evacCheckpoint");
            Box(cp, new Vector3(10, 10, 10), true);
            checkpoints.Add(cp.transform);
        }
        Add<truckCourse>(course, c => c.checkpoints = checkpoints.ToArray());
        // Starts at x = -15 facing +x, toward checkpoints at x = 20 and 45.
        var ship = Obj("evacShip", new Vector3(-15, 4, -45), tag: "evacShip");
        ship.transform.localRotation = Quaternion.Euler(0, 90, 0);
        Body(ship, 100, kinematic: true, drag: 0.5f);
        Add<ConstantForce>(ship);
        Add<AudioSource>(ship, a => a.clip = new AudioClip("evacShip"));
        Box(ship, new Vector3(6, 4, 10));
        Add<Renderer>(ship);
        Add<evacShip>(ship, s => { s.course = course.transform; s.explosionPrefab = explosion.transform; });
        return ship.transform;
    }

    static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = null, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (tag != null) go.tag = tag;
        // The parent is set before the position, so the position is local to the parent.
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Placed under the inactive prefabs root, so prefabs are never awoken at load.
    /// </summary>
    static GameObject Prefab(string name, string tag = null, int layer = 0) => Obj(name, Vector3.zero, prefabs, tag, layer);

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default) =>
        Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; b.center = center; });

    static Rigidbody Body(GameObject go, float mass, bool kinematic = false, bool gravity = false, float drag = 0) =>
        Add<Rigidbody>(go, r => { r.mass = mass; r.isKinematic = kinematic; r.useGravity = gravity; r.drag = drag; });

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        // Placeholders are filled first, so the setter below can overwrite any of them.
        if (c is MonoBehaviour) Placeholders(c);
        set?.Invoke(c);
        return c;
    }

    // Array fields get the length their readers index.
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        ["gameInfo"] = 3, ["locationButton"] = 5, ["stage1Button"] = 5, ["stage2Button"] = 5, ["medalTextures"] = 3,
        ["sounds"] = 7, ["projectileMaterials"] = 4, ["multiMaterials"] = 2, ["upgradeMaterials"] = 4,
    };

    /// <summary>
    /// Any other type gives null, which callers use to skip the field.
    /// </summary>
    static object Art(Type t, string name) =>
        t == typeof(Texture2D) ? new Texture2D(name) : t == typeof(AudioClip) ? new AudioClip(name)
        : t == typeof(Material) ? new Material(name) : t == typeof(GUISkin) ? (object)new GUISkin(name) : null;

    // Each texture, audio clip, material and GUI skin that a public field wants: a blank placeholder named after the field.
    static void Placeholders(object script)
    {
        foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields that already hold a value keep it.
            if (f.GetValue(script) != null) continue;
            var t = f.FieldType;
            // Art is called here only to test whether the element type is one it makes.
            if (t.IsArray && Art(t.GetElementType(), "") != null)
            {
                var a = Array.CreateInstance(t.GetElementType(), lengths.TryGetValue(f.Name, out var n) ? n : 1);
                // Elements are named after the field and index: "sounds[0]" through "sounds[6]".
                for (int i = 0; i < a.Length; i++) a.SetValue(Art(t.GetElementType(), $"{f.Name}[{i}]"), i);
                f.SetValue(script, a);
            }
            else if (Art(t, f.Name) is object art) f.SetValue(script, art);
        }
    }
}
