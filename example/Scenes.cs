// Unity's part: builds the scenes "Game" and "Game Over" as Unity would load them, and holds their buttons.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static string current;
    /// <summary>
    /// Maps each label to the button's object, whose activeSelf tells whether the button is shown,
    /// and to the action a click runs. Load empties it, so only the current scene's buttons remain.
    /// </summary>
    public static readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    public static void Start()
    {
        // Reset empties the scene and the timers first, so Start can be called again for a fresh
        // game, as the tests do.
        Engine.Reset();
        Screen.width = 1280;
        Screen.height = 720;
        // The mouse starts at the screen's centre, away from the edges where the camera pans.
        Input.mousePosition = new Vector3(640, 360, 0);
        // Lets SceneManager.LoadScene rebuild a scene through Load; the engine calls it at the end
        // of the step.
        SceneManager.sceneBuilder = Load;
        Load("Game");
        // One step lets the behaviours run Start before any input is handled.
        Engine.Step();
    }

    public static void Load(string sceneName)
    {
        current = sceneName;
        // When Load is reached through SceneManager, the engine has already destroyed the old
        // scene's objects. Every scene gets a main camera, and any name other than "Game" or "Game
        // Over" gets only that camera.
        buttons.Clear();
        var camera = Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        if (sceneName == "Game")
            Game(camera.gameObject.AddComponent<CameraConrol>());
        if (sceneName == "Game Over")
        {
            var change = Make("Scene Change").AddComponent<SceneChange>();
            Button("Play Again", () => change.ChangeScene("Game"));
            Button("Quit", () => change.ChangeScene("Quit"));
        }
    }

    static void Game(CameraConrol cameraControl)
    {
        // The camera test finds a pan of 0.2 in each axis per step with the mouse in a corner, and
        // the size held between 3 and 12.
        cameraControl.boundary = 20;
        cameraControl.speed = 0.2f;
        cameraControl.zoomSpeed = 2;
        cameraControl.zoomMin = 3;
        cameraControl.zoomMax = 12;

        var controller = Make("Game Controller", tag: "GameController").AddComponent<GameController>();
        // Starting gold of 1000 buys two 500 rooms, or the Funnel Room alone. The three rarity
        // weights sum to 100.
        controller.gold = 1000;
        controller.gold_text = Make("Gold").AddComponent<Text>();
        controller.hero_count_constant = 3;
        controller.warrior_rarity = 50;
        controller.rogue_rarity = 30;
        controller.cleric_rarity = 20;
        controller.saw_room_cost = controller.dart_room_cost = controller.flamethrower_room_cost = 500;
        controller.antimagic_room_cost = controller.slow_room_cost = controller.weakness_room_cost = 500;
        controller.funnel_room_cost = 1000;

        controller.start_room = Make("Start Room");
        // Heroes of a wave appear in this zone. Centred at x -2 and 3 wide, it spans -3.5 to -0.5;
        // its zero height still overlaps, because the overlap test counts touching edges.
        controller.spawn_zone = Make("Spawn Zone", -2, parent: controller.start_room).transform;
        Box(controller.spawn_zone.gameObject, 3, 0, true);
        // The tests find bought monsters between x 4 and 12, around this room. The boss room at
        // the same x carries the aura that turns heroes toward the boss.
        controller.end_room = Make("End Room", 8);
        var bossRoom = Make("Boss Room", 8, parent: controller.end_room);
        Box(bossRoom, 8, 0, true);
        bossRoom.AddComponent<BossRoomAura>();

        // The stats are damage, health and speed in that order: a warrior deals 10 and has 40
        // health, a rogue deals 8 and has 30.
        controller.warrior_prefab = Hero("Warrior", 10, 40, 2);
        controller.rogue_prefab = Hero("Rogue", 8, 30, 3);
        controller.cleric_prefab = Cleric();
        controller.kobold_prefab = Monster("Kobold", 8, 20, 2);
        controller.zombie_prefab = Monster("Zombie", 5, 20, 1);
        controller.hellhound_prefab = Monster("Hellhound", 10, 15, 3);
        controller.golem_prefab = Monster("Golem", 15, 60, 1);

        // The boss stays in the scene rather than becoming an asset. It gets the zombie prefab to
        // send, and the controller's object as its system.
        controller.boss = Boss(controller.zombie_prefab, controller.gameObject);
        controller.saw_room_prefab = SawRoom();
        controller.dart_room_prefab = DartRoom();
        controller.flamethrower_room_prefab = FlamethrowerRoom();
        controller.antimagic_room_prefab = DebuffRoom("Antimagic Room", "antiMagic");
        controller.slow_room_prefab = DebuffRoom("Slow Room", "slow");
        controller.weakness_room_prefab = DebuffRoom("Weakness Room", "weaken");
        // The Funnel Room is only a sprite room, tagged Untagged rather than Trap Room, with no
        // trap script.
        controller.funnel_room_prefab = Asset(Room("Funnel Room", "Untagged"));

        // Each label doubles as the room or monster name passed to BuyRoom or spawnMonster.
        GameObject Buy(string room) => Button(room, () => controller.BuyRoom(room));
        GameObject Spawn(string monster) => Button(monster, () => controller.spawnMonster(monster));
        controller.start_button = Button("Start Wave", controller.StartRound);
        controller.buy_saw_room_button = Buy("Saw Room");
        controller.buy_dart_room_button = Buy("Dart Room");
        controller.buy_flamethrower_room_button = Buy("Flamethrower Room");
        controller.buy_funnel_room_button = Buy("Funnel Room");
        controller.buy_antimagic_room_button = Buy("Antimagic Room");
        controller.buy_slow_room_button = Buy("Slow Room");
        controller.buy_weakness_room_button = Buy("Weakness Room");
        Button("Sell Last Room", controller.SellLastRoom);
        controller.buy_kobold_button = Spawn("Kobold");
        controller.buy_zombie_button = Spawn("Zombie");
        controller.buy_Heck_Doggo_Button = Spawn("Hellhound");
        controller.buy_golem_button = Spawn("Golem");
    }

    // Mob's stats are private serialized fields: set as Unity's scene loading sets them.
    static T Stats<T>(T mob, int damage, int health, int speed) where T : Mob
    {
        // The fields are looked up on Mob itself, because reflection on a derived type does not
        // return a base class's private fields. A misspelled name gives null here and then a
        // NullReferenceException.
        foreach (var (field, value) in new[] { ("dammage", damage), ("maxhealth", health), ("speed", speed) })
            typeof(Mob).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mob, value);
        return mob;
    }

    /// <summary>
    /// Each call makes a new dark red prefab. The blood test expects its alpha near 0.5 after 1 s
    /// and the object destroyed by 2.1 s.
    /// </summary>
    public static GameObject Blood()
    {
        var blood = Make("Blood Splatter");
        blood.AddComponent<SpriteRenderer>().color = new Color(0.6f, 0, 0, 1);
        blood.AddComponent<BloodFade>().alphaStep = 0.01f;
        return Asset(blood);
    }

    public static GameObject Hero(string name, int damage, int health, int speed)
    {
        var hero = Mob<Hero>(name, "Hero", damage, health, speed);
        hero.clips = new[] { hero.gameObject.AddComponent<AudioSource>(), hero.gameObject.AddComponent<AudioSource>(), hero.gameObject.AddComponent<AudioSource>() };
        hero.bloodSplatter = Blood();
        return hero.gameObject;
    }

    public static GameObject Cleric()
    {
        // Hero has already made the cleric an asset. The Heal child made after that joins the
        // scene, so the second Asset call takes it out again.
        var cleric = Hero("Cleric", 4, 30, 2);
        var heal = Make("Heal", parent: cleric);
        Box(heal, 3, 3, true);
        heal.AddComponent<ClericHeal>();
        return Asset(cleric);
    }

    public static GameObject Monster(string name, int damage, int health, int speed)
    {
        var monster = Mob<Monster>(name, "Monster", damage, health, speed);
        // Besides its 0.5 body box, a monster gets a 2 by 2 trigger.
        Box(monster.gameObject, 2, 2, true);
        monster.bloodSplatter = Blood();
        return monster.gameObject;
    }

    static T Mob<T>(string name, string tag, int damage, int health, int speed) where T : Mob
    {
        var mob = Make(name, tag: tag);
        Moves(mob, 5);
        Box(mob, 0.5f, 0.5f);
        // The object leaves the scene before its script is added, and Stats then writes the
        // numbers into that script.
        return Stats(Asset(mob).AddComponent<T>(), damage, health, speed);
    }

    public static GameObject Boss(GameObject zombie, GameObject system)
    {
        // The boss stands at x 10, turned 180 degrees so its local +x points back toward the start
        // room. Its 2 by 2 box is solid and its 6 by 4 box is a trigger; the aura test places
        // heroes inside the trigger.
        var boss = Make("Boss", 10, tag: "Boss");
        boss.transform.rotation = Quaternion.Euler(0, 0, 180);
        Box(boss, 2, 2);
        Box(boss, 6, 4, true);
        var bossScript = Stats(boss.AddComponent<Boss>(), 5, 60, 0);
        bossScript.zombie = zombie;
        // The boss tests see a zombie every 8 s and 30 aura damage once a second while a wave
        // runs.
        bossScript.ZombieInterval = 8;
        bossScript.DarkAuraDmg = 30;
        bossScript.DarkAruaInterval = 1;
        bossScript.system = system;
        // The spawn point is 1.5 in front of the boss and copies the boss's rotation.
        Make("Zombie Spawn", 8.5f, parent: boss).transform.rotation = boss.transform.rotation;
        Make("Wave", 10, parent: boss).transform.localScale = new Vector3(0.5f, 0.5f, 0);
        return boss;
    }

    public static GameObject SawRoom()
    {
        var saw = Room("Saw Room", "Trap Room");
        var blade = Make("Blade", parent: saw);
        Box(blade, 0.5f, 3);
        // The blade is a 0.5 by 3 solid box that deals 10; the saw test finds it turning 5 degrees
        // per step.
        blade.AddComponent<BladeSpin>().Dmg = 10;
        return Asset(saw);
    }

    public static GameObject DartRoom()
    {
        var dart = Room("Dart Room", "Trap Room");
        // The shooter sits 1.5 above the room's centre, turned 180 degrees. Its test finds the
        // arrows at 270 degrees, pointing down toward the floor box at -1.75.
        var shooter = Make("Shooter", 0, 1.5f, parent: dart).AddComponent<Shooter>();
        shooter.transform.rotation = Quaternion.Euler(0, 0, 180);
        shooter.arrow = Arrow();
        shooter.interval = 0.3f;
        Box(Make("Floor", 0, -1.75f, parent: dart), 4, 0.5f);
        return Asset(dart);
    }

    public static GameObject Arrow()
    {
        var arrow = Make("Arrow");
        // With no drag in the engine, a push of 20 alone adds 0.4 to the arrow's speed each step.
        Moves(arrow, 20);
        Box(arrow, 0.2f, 0.2f);
        arrow.AddComponent<Arrow>().Dmg = 5;
        return Asset(arrow);
    }

    public static GameObject FlamethrowerRoom()
    {
        var flamethrower = Room("Flamethrower Room", "Trap Room");
        var fire = Make("Fire", parent: flamethrower);
        // The fire is a 4 by 3 trigger filling the room.
        Box(fire, 4, 3, true);
        fire.AddComponent<Flamethrower_Room>();
        return Asset(flamethrower);
    }

    public static GameObject DebuffRoom(string name, string type)
    {
        var room = Room(name, "Trap Room");
        Box(room, 4, 3, true);
        // The type is one of "antiMagic", "slow" or "weaken", as Game passes them, and it applies
        // inside a 4 by 3 trigger the size of the room.
        room.AddComponent<DebuffRoom>().type = type;
        return Asset(room);
    }

    static GameObject Room(string name, string tag)
    {
        var room = Make(name, tag: tag);
        // The sprite's 4 by 3 size is the room's footprint; bought rooms stand 4 apart, and tests
        // find rooms by their SpriteRenderer.
        room.AddComponent<SpriteRenderer>().size = new Vector2(4, 3);
        return room;
    }

    static GameObject Button(string label, Action click)
    {
        var button = Make(label);
        // A label used twice keeps only its last button.
        buttons[label] = (button, click);
        return button;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static void Box(GameObject owner, float width, float height, bool trigger = false)
    {
        // Each call adds another collider, so one object can carry several boxes, as the boss and
        // monsters do.
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void Moves(GameObject mover, float force)
    {
        mover.AddComponent<Rigidbody2D>();
        // The push is along local x and is turned by the object's rotation each step, so rotating
        // a mover steers it.
        mover.AddComponent<ConstantForce2D>().relativeForce = new Vector2(force, 0);
    }

    static GameObject Asset(GameObject prefab)
    {
        // Takes the prefab and every child it has so far out of the scene; copies come from
        // Object.Instantiate.
        Engine.MakeAsset(prefab);
        return prefab;
    }
}
