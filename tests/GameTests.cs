/*
 * Drives the Game scene built by Scenes.Start through its buttons, then checks the
 * GameController's gold, round and shown buttons, and the heroes, monsters and rooms among active
 * objects. Every test starts from a reset engine with Random seeded by SceneTest, so hero choice
 * and spawn positions repeat from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Through the start's scene "Game" and its buttons.
public class GameTests : SceneTest
{
    static readonly string[] building = { "Start Wave", "Saw Room", "Dart Room", "Flamethrower Room", "Funnel Room", "Antimagic Room", "Slow Room", "Weakness Room" };
    static readonly string[] monsters = { "Kobold", "Zombie", "Hellhound", "Golem" };
    static bool Shown(string button) => Scenes.buttons[button].button.activeSelf;
    /// <summary>
    /// Calls each action directly, even for a hidden button, unlike the host's click command, which
    /// refuses hidden ones.
    /// </summary>
    static void Click(params string[] buttons) => buttons.ToList().ForEach(button => Scenes.buttons[button].click());

    [Fact]
    public void StartRound_swaps_building_for_monster_buttons_wakes_the_boss_and_spawns_the_wave_in_the_spawn_zone()
    {
        var game = Game();
        game.round_count = 5;
        // Round 5 with the warrior and cleric weights at 0 makes every hero a rogue, and the wave
        // is expected to hold four of them.
        game.warrior_rarity = game.cleric_rarity = 0;
        Click("Start Wave");
        Engine.Step();
        Assert.True(!building.Any(Shown) && monsters.All(Shown) && Shown("Sell Last Room"));
        var heroes = All<Hero>();
        Assert.Equal(4, heroes.Length);
        Assert.All(heroes, hero => Assert.Equal("Rogue(Clone)", hero.gameObject.name));
        // The spawn zone spans -3.5 to -0.5; the upper bound leaves room for the first step's
        // movement.
        Assert.All(heroes, hero => Assert.InRange(hero.transform.position.x, -3.5f, -0.45f));
        Assert.Single(All<Monster>());
    }

    [Fact]
    public void spawnMonster_takes_its_cost_and_places_it_in_the_end_room_but_not_on_too_little_gold()
    {
        var game = Game();
        Click("Start Wave", "Golem");
        // A golem costs 200 of the starting 1000. Later, 50 gold buys no kobold and changes
        // nothing.
        Assert.Equal(800, game.gold);
        Assert.InRange(All<Monster>().Single().transform.position.x, 4, 12);
        game.gold = 50;
        Click("Kobold");
        Assert.Equal(50, game.gold);
        Assert.Single(All<Monster>());
    }

    [Fact]
    public void A_hero_killed_bleeds_and_pays_10_gold_and_the_last_one_ends_the_wave()
    {
        var game = Game();
        Click("Start Wave", "Kobold");
        Engine.Step();
        All<Hero>().Single().SendMessage("Damage", 100);
        // 1000, minus 100 for the kobold, plus 10 for the kill.
        Assert.Equal(910, game.gold);
        Assert.Single(All<BloodFade>());
        Engine.Step();
        Assert.Equal(1, game.round_count);
        Assert.True(building.All(Shown) && !monsters.Any(Shown));
        // For 500 steps (10 s) no monster appears: the kobold is gone once the wave ends, and the
        // boss sends none between waves.
        for (int i = 0; i < 500; i++)
        {
            Engine.Step();
            Assert.Empty(All<Monster>());
        }
    }

    [Fact]
    public void The_boss_killed_is_gone_and_Game_Over_loads_3_seconds_later()
    {
        var game = Game();
        game.boss.SendMessage("Damage", 100);
        // A destroyed object compares equal to null.
        Assert.True(game.boss == null);
        Engine.Run(2.9f);
        Assert.Equal("Game", Scenes.current);
        // A total of 3.1 s passes the 3 s delay, and the new scene is built at the end of the
        // step.
        Engine.Run(0.2f);
        Assert.Equal("Game Over", Scenes.current);
        Assert.True(Shown("Play Again") && Shown("Quit"));
    }

    [Fact]
    public void Rooms_bought_stand_side_by_side_and_the_last_one_sold_is_gone_refunded_and_its_place_reused()
    {
        var game = Game();
        Click("Saw Room", "Dart Room", "Funnel Room");
        var rooms = All<SpriteRenderer>();
        // 500 each for the saw and dart rooms leaves 0 gold, so the 1000 Funnel Room is refused.
        Assert.Equal(0, game.gold);
        Assert.Equal(new[] { 2f, -2f }, rooms.Select(room => room.transform.position.x));
        Click("Sell Last Room");
        Assert.Equal(500, game.gold);
        Assert.True(rooms[0] != null && rooms[1] == null);
        Click("Flamethrower Room");
        Assert.Equal(-2, All<SpriteRenderer>().Last().transform.position.x);
        // Trace: selling the flamethrower room gives 500, selling the saw room gives 1000, the
        // funnel room brings it to 0, selling it gives 1000 again, and a sale with no room left
        // changes nothing.
        Click("Sell Last Room", "Sell Last Room", "Funnel Room", "Sell Last Room", "Sell Last Room");
        Assert.Equal(1000, game.gold);
        Assert.Empty(All<SpriteRenderer>());
    }

    [Fact]
    public void The_start_refuses_a_line_that_lacks_a_word_or_a_number_and_plays_on()
    {
        var shown = new System.IO.StringWriter();
        System.Console.SetIn(new System.IO.StringReader("click\nmouse 5\nscroll x\nwait\nclick Saw Room"));
        System.Console.SetOut(shown);
        typeof(Scenes).Assembly.EntryPoint.Invoke(null, new[] { new string[0] });
        // Each of the four bad lines prints a refusal and then the screen, with no step taken. The
        // last click buys a saw room and leaves 500 gold; a line reading 4 is printed while that
        // click is handled.
        Assert.Matches("(refused.*\n.*\n){4}4\n.*Gold: 500", shown.ToString());
    }
}
