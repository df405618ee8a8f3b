/*
 * Each test places copies from the Scenes builders, or bare objects, into an empty scene. It then
 * runs the engine for set times and checks the health, angles, scales or object counts the game
 * scripts produce. Times are counted in 0.02 s steps, so Run(0.5f) is 25 steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScriptTests : SceneTest
{
    [Fact]
    public void Arrow_hurts_the_hero_it_hits_and_is_gone_whatever_it_hits()
    {
        var hero = Warrior(0);
        // Turned 270 degrees, the arrow is pushed down toward the hero at the origin. The stray
        // arrow falls onto a wall: a bare 1 by 1 box with no body.
        var arrow = Spawn(Scenes.Arrow(), 0, 1, 270);
        new GameObject("Wall").AddComponent<BoxCollider2D>().transform.position = new Vector3(5, 0, 0);
        var stray = Spawn(Scenes.Arrow(), 5, 1, 270);
        Engine.Run(0.5f);
        // 40 minus the arrow's 5.
        Assert.Equal(35, hero.CurrentHp);
        Assert.True(arrow == null && stray == null);
    }

    [Fact]
    public void Shooter_fires_an_arrow_every_interval_turned_90_degrees()
    {
        Spawn(Scenes.DartRoom(), 0);
        Engine.Run(0.3f);
        // The arrow points at 270 degrees, the shooter's 180 turned by 90; two more steps then add
        // a second arrow.
        Assert.Equal(270, All<Arrow>().Single().transform.eulerAngles.z, 1);
        Engine.Run(0.04f);
        Assert.Equal(2, All<Arrow>().Length);
    }

    [Fact]
    public void BladeSpin_turns_each_step_and_hurts_a_hero_passing_through()
    {
        var blade = Spawn(Scenes.SawRoom(), 0).transform.GetChild(0);
        var hero = Warrior(-1.5f, speed: 2);
        Engine.Step();
        // 5 degrees after a single step.
        Assert.Equal(5, blade.eulerAngles.z, 1);
        Engine.Run(2);
        // Crossing the blade costs the walking warrior one hit of 10.
        Assert.Equal(30, hero.CurrentHp);
    }

    [Fact]
    public void Flamethrower_flips_its_fire_every_tenth_of_a_second_and_burns_a_hero_inside_over_time()
    {
        var fire = Spawn(Scenes.FlamethrowerRoom(), 0).transform.GetChild(0);
        var hero = Warrior(0);
        Engine.Run(0.12f);
        // After 6 steps the fire's x scale is -1; 5 steps later it is back at 1.
        Assert.Equal(-1, fire.localScale.x);
        Engine.Run(0.1f);
        Assert.Equal(1, fire.localScale.x);
        Engine.Run(0.4f);
        // 2 HP are lost by 0.62 s, and 2 more by 1.12 s.
        Assert.Equal(38, hero.CurrentHp);
        Engine.Run(0.5f);
        Assert.Equal(36, hero.CurrentHp);
    }

    [Fact]
    public void Debuff_rooms_slow_stop_heals_and_weaken_a_hero_inside_and_undo_it_on_exit()
    {
        foreach (var (room, type) in new[] { ("Slow Room", "slow"), ("Antimagic Room", "antiMagic"), ("Weakness Room", "weaken") })
            Spawn(Scenes.DebuffRoom(room, type), 0);
        var hero = Warrior(0, speed: 2);
        Engine.Step();
        hero.SendMessage("Damage", 5);
        hero.SendMessage("Heal", 20);
        // Inside all three rooms, speed 2 becomes 1, the 5 damage takes 10, and the heal of 20 is
        // ignored, giving 30.
        Assert.Equal((1, 30), (hero.Spd, hero.CurrentHp));
        hero.transform.position = new Vector3(20, 0, 0);
        Engine.Step();
        hero.SendMessage("Damage", 5);
        // After leaving, speed is back to 2 and 5 damage takes 5.
        Assert.Equal((2, 25), (hero.Spd, hero.CurrentHp));
        hero.SendMessage("Heal", 20);
        // 25 + 20 would be 45, so health stops at the maximum of 40.
        Assert.Equal(40, hero.CurrentHp);
    }

    [Fact]
    public void ClericHeal_heals_a_hero_in_range_20_a_second_never_above_its_max()
    {
        // The cleric's speed is 0 so it stays put; the warrior at x 1 is inside its 3 by 3 heal
        // box.
        Spawn(Scenes.Cleric(), 0).GetComponent<Hero>().Spd = 0;
        var hero = Warrior(1);
        Engine.Step();
        hero.SendMessage("Damage", 35);
        Engine.Run(0.5f);
        Assert.Equal(25, hero.CurrentHp);
        Engine.Run(1);
        // 5 HP after the hit, 25 half a second later, then 40 rather than 45 once the maximum is
        // reached.
        Assert.Equal(40, hero.CurrentHp);
    }

    [Fact]
    public void BossRoomAura_turns_a_hero_in_the_boss_room_toward_the_boss()
    {
        // The boss stands at (10, 0); from the hero at (5, -5) it lies along (5, 5), which is 45
        // degrees.
        Scenes.Boss(null, null);
        var room = new GameObject("Boss Room").AddComponent<BoxCollider2D>();
        room.size = new Vector2(20, 20);
        room.isTrigger = true;
        room.gameObject.AddComponent<BossRoomAura>();
        var hero = Warrior(5, -5);
        Engine.Run(0.04f);
        Assert.Equal(45, hero.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void BloodFade_fades_then_is_destroyed()
    {
        var blood = Spawn(Scenes.Blood(), 0).GetComponent<SpriteRenderer>();
        Engine.Run(1);
        // 50 steps of 0.01 alpha each take it from 1 to about 0.5.
        Assert.InRange(blood.color.a, 0.45f, 0.55f);
        Engine.Run(1.1f);
        Assert.True(blood == null);
    }

    [Fact]
    public void CameraConrol_pans_at_each_screen_edge_and_keeps_its_zoom_within_limits()
    {
        Game();
        var camera = Camera.main;
        Input.mousePosition = new Vector3(1280, 720, 0);
        Engine.Step();
        // Mouse at the top-right corner: the camera moves 0.2 on both axes in one step; at the
        // bottom-left corner, it moves back.
        Assert.Equal((0.2f, 0.2f), (camera.transform.position.x, camera.transform.position.y));
        Input.mousePosition = new Vector3(0, 0, 0);
        Engine.Step();
        Assert.Equal((0f, 0f), (camera.transform.position.x, camera.transform.position.y));
        Input.SetAxis("Mouse ScrollWheel", -100);
        Engine.Step();
        // Scrolling down grows the size only up to 12, and scrolling up shrinks it only down to 3.
        Assert.Equal(12, camera.orthographicSize);
        Input.SetAxis("Mouse ScrollWheel", 100);
        Engine.Step();
        Assert.Equal(3, camera.orthographicSize);
    }

    [Fact]
    public void SceneChange_loads_the_named_scene_and_Quit_asks_to_quit()
    {
        // Set by hand, since Scenes.Start is not called here.
        SceneManager.sceneBuilder = Scenes.Load;
        Scenes.Load("Game Over");
        Scenes.buttons["Quit"].click();
        Assert.True(Application.quitRequested);
        Scenes.buttons["Play Again"].click();
        // Quit takes effect at once, but Play Again loads only at the end of the next step.
        Engine.Step();
        Assert.Equal("Game", Scenes.current);
        Assert.NotNull(GameObject.FindGameObjectWithTag("GameController"));
    }

    [Fact]
    public void Hero_and_monster_touching_hurt_each_other_once_a_second_and_the_monster_dies_in_blood()
    {
        var hero = Warrior(0);
        var kobold = Spawn(Scenes.Monster("Kobold", 8, 25, 0), 0.3f, 0, 180).GetComponent<Monster>();
        Engine.Run(0.5f);
        // Each deals one hit at first contact: 40 - 8 = 32 and 25 - 10 = 15. A second later each
        // has dealt another, and the kobold's 5 left cannot survive the third hit.
        Assert.Equal((32, 15), (hero.CurrentHp, kobold.CurrentHp));
        Engine.Run(1);
        Assert.Equal((24, 5), (hero.CurrentHp, kobold.CurrentHp));
        Engine.Run(1);
        Assert.True(kobold == null);
        Assert.Single(All<BloodFade>());
    }

    [Fact]
    public void Boss_sends_a_zombie_every_interval_while_a_wave_runs_and_boss_and_hero_touching_hurt_each_other_once_a_second()
    {
        var boss = Scenes.Boss(Scenes.Monster("Zombie", 5, 20, 1), null).GetComponent<Boss>();
        // DarkAuraDmg is set to 0, so only touch damage counts.
        boss.DarkAuraDmg = 0;
        var hero = Warrior(10);
        Engine.Run(0.5f);
        Assert.Equal((35, 50), (hero.CurrentHp, boss.CurrentHp));
        boss.SendMessage("ToggleState");
        Engine.Run(1);
        // Once the wave starts, both deal a hit a second, and one zombie is sent.
        Assert.Equal((30, 40), (hero.CurrentHp, boss.CurrentHp));
        Assert.Single(All<Monster>());
        hero.transform.position = new Vector3(100, 0, 0);
        // Moved away from the boss, the hero takes no part; after 8 s, one more zombie has come.
        Engine.Run(8);
        Assert.Equal(2, All<Monster>().Length);
        boss.SendMessage("ToggleState");
        Engine.Run(10);
        // With the wave stopped, 10 s bring no zombie.
        Assert.Equal(2, All<Monster>().Length);
    }

    [Fact]
    public void Boss_aura_hurts_each_hero_in_it_by_DarkAuraDmg_once_per_interval_during_a_wave()
    {
        var boss = Scenes.Boss(Scenes.Monster("Zombie", 5, 20, 0), null);
        boss.SendMessage("ToggleState");
        // At y ±1.6 the heroes are inside the boss's 6 by 4 trigger but off its 2 by 2 body, so
        // only the aura hurts them.
        var heroes = new[] { Warrior(10, -1.6f, health: 1000), Warrior(10, 1.6f, health: 1000) };
        var hp = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            Engine.Run(0.5f);
            hp.AddRange(heroes.Select(hero => hero.CurrentHp));
        }
        // One 30 hit lands in each of the first, third and fifth half-seconds.
        Assert.Equal(new[] { 970, 970, 970, 970, 940, 940, 940, 940, 910, 910 }, hp);
    }

    [Fact]
    public void Dark_Aura_hurts_heroes_within_its_radius_once_a_second()
    {
        var aura = new GameObject("Dark Aura").AddComponent<Dark_Aura>();
        aura.radius = 3;
        aura.damage = 4;
        var near = Warrior(2);
        var far = Warrior(6);
        Engine.Run(1.1f);
        // The near hero's box reaches 1.75 from the aura's centre, within 3; the far one's reaches
        // 5.75, which is outside. 4 damage lands per second.
        Assert.Equal((36, 40), (near.CurrentHp, far.CurrentHp));
        Engine.Run(1);
        Assert.Equal((32, 40), (near.CurrentHp, far.CurrentHp));
    }
}
