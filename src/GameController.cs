/*
 * Runs the dungeon economy and the round cycle. In the build phase the player spends gold on trap
 * rooms, which are laid out in a row beside start_room. StartRound switches the UI to monster
 * buttons, spawns heroes and wakes the boss. Hero deaths reported through HeroDeath lower
 * hero_count, and FixedUpdate ends the round once it reaches zero. Gold changes are shown through
 * UpdateGold, which Update also calls every frame. A boss "GameOver" message loads the game over
 * scene after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    private List<GameObject> hero_spawn_points;

    // Gold tracking and related values
    public int gold;
    public Text gold_text;

    // Round-tracking and related values
    public int round_count;
    public int hero_count_constant; // Constant multiplier for hero spawn rate
    public GameObject start_button;

    public GameObject buy_saw_room_button;
    public GameObject buy_flamethrower_room_button;
    public GameObject buy_dart_room_button;
    public GameObject buy_funnel_room_button;
    public GameObject buy_antimagic_room_button;
    public GameObject buy_slow_room_button;
    public GameObject buy_weakness_room_button;
    public GameObject buy_Heck_Doggo_Button;
    public GameObject buy_zombie_button;
    public GameObject buy_kobold_button;
    public GameObject buy_golem_button;
    /// <summary>
    /// Gate for the round cycle: StartRound only runs while it is false, and FixedUpdate only ends
    /// a round while it is true.
    /// </summary>
    private bool round_active;

    // Room-building related values
    private Dictionary<string, int> room_costs;
    public int saw_room_cost;
    public int flamethrower_room_cost;
    public int dart_room_cost;
    public int antimagic_room_cost;
    public int weakness_room_cost;
    public int slow_room_cost;
    public int funnel_room_cost;

    private ArrayList room_slots;
	/// <summary>
	/// Bought rooms, newest first; SellLastRoom removes from the front, so rooms are sold in
	/// reverse order of purchase.
	/// </summary>
	private LinkedList<GameObject> rooms;
    public GameObject start_room;
    public GameObject end_room;

	// Room Prefabs
    public GameObject saw_room_prefab;
    public GameObject dart_room_prefab;
    public GameObject flamethrower_room_prefab;
    public GameObject funnel_room_prefab;
    public GameObject antimagic_room_prefab;
    public GameObject slow_room_prefab;
    public GameObject weakness_room_prefab;
    private Dictionary<string, GameObject> room_types;
    public int base_HP;
    public int base_speed;

    // Monster Building Related values
    private Dictionary<string, int> monsterCosts;

    // Monster Prefabs
    public GameObject warrior_prefab;
    public GameObject rogue_prefab;
    public GameObject cleric_prefab;
    public GameObject golem_prefab;
    public GameObject kobold_prefab;
    public GameObject zombie_prefab;
    public GameObject hellhound_prefab;
    public GameObject boss;

    // Hero Spawn Ratings (values are 0-100, and sum(rarities) should be <=100)
    public float warrior_rarity; 
    public float rogue_rarity;
    public float cleric_rarity;
    /// <summary>
    /// Heroes still alive in the current round; HeroDeath lowers it and FixedUpdate ends the round
    /// at zero or below.
    /// </summary>
    private int hero_count;

    public Transform spawn_zone;
    private Dictionary<string, GameObject> hero_prefabs;
    private Dictionary<string, GameObject> monster_prefabs;

    // Start is called before the first frame update
    void Start()
    {
        /* Stuff that will initialize a game */
        round_active = false; // Set to True when Start Round is hit
        round_count = 0;
        hero_count = 0; // Number of Heroes of in the current round

        room_types = new Dictionary<string, GameObject>();
        room_types.Add("Saw Room", saw_room_prefab);
        room_types.Add("Dart Room", dart_room_prefab);
        room_types.Add("Flamethrower Room", flamethrower_room_prefab);
        room_types.Add("Funnel Room", funnel_room_prefab);
        room_types.Add("Antimagic Room", antimagic_room_prefab);
        room_types.Add("Weakness Room", weakness_room_prefab);
        room_types.Add("Slow Room", slow_room_prefab);

        room_costs = new Dictionary<string, int>();
        room_costs.Add("Saw Room", saw_room_cost);
        room_costs.Add("Dart Room", dart_room_cost);
        room_costs.Add("Flamethrower Room", flamethrower_room_cost);
        room_costs.Add("Antimagic Room", antimagic_room_cost);
        room_costs.Add("Weakness Room", weakness_room_cost);
        room_costs.Add("Slow Room", slow_room_cost);
        room_costs.Add("Funnel Room", funnel_room_cost);

		room_slots = new ArrayList(3);
		room_slots.Add(end_room);
		rooms = new LinkedList<GameObject>();

        hero_prefabs = new Dictionary<string, GameObject>();
        hero_prefabs.Add("Warrior", warrior_prefab);
        hero_prefabs.Add("Cleric", cleric_prefab);
        hero_prefabs.Add("Rogue", rogue_prefab);

        monster_prefabs = new Dictionary<string, GameObject>();
        monster_prefabs.Add("Kobold", kobold_prefab);
        monster_prefabs.Add("Zombie", zombie_prefab);
        monster_prefabs.Add("Hellhound", hellhound_prefab);
        monster_prefabs.Add("Golem", golem_prefab);

        // Prices are fixed here rather than set in the inspector, and are spent by spawnMonster.
        monsterCosts = new Dictionary<string, int>();
        monsterCosts.Add("Kobold", 100);
        monsterCosts.Add("Zombie", 150);
        monsterCosts.Add("Hellhound", 100);
        monsterCosts.Add("Golem", 200);

        UpdateGold();
    }

    /// <summary>
    /// Wave phase: hides start and room-buying buttons and shows monster-buying ones; OpenUI does
    /// the reverse.
    /// </summary>
    void ClearUI()
    {
        // Clears buy, sell, and start buttons in the UI during Waves
        start_button.gameObject.SetActive(false);
        buy_saw_room_button.gameObject.SetActive(false);
        buy_flamethrower_room_button.gameObject.SetActive(false);
        buy_dart_room_button.gameObject.SetActive(false);
        buy_funnel_room_button.gameObject.SetActive(false);
        buy_antimagic_room_button.gameObject.SetActive(false);
        buy_slow_room_button.gameObject.SetActive(false);
        buy_weakness_room_button.gameObject.SetActive(false);
        buy_Heck_Doggo_Button.gameObject.SetActive(true);
        buy_zombie_button.gameObject.SetActive(true);
        buy_kobold_button.gameObject.SetActive(true);
        buy_golem_button.gameObject.SetActive(true);
    }

    void OpenUI()
    {
        // Opens buy, sell, and start buttons in the UI after a Wave
        start_button.gameObject.SetActive(true);
        buy_saw_room_button.gameObject.SetActive(true);
        buy_flamethrower_room_button.gameObject.SetActive(true);
        buy_dart_room_button.gameObject.SetActive(true);
        buy_funnel_room_button.gameObject.SetActive(true);
        buy_antimagic_room_button.gameObject.SetActive(true);
        buy_slow_room_button.gameObject.SetActive(true);
        buy_weakness_room_button.gameObject.SetActive(true);
        buy_Heck_Doggo_Button.gameObject.SetActive(false);
        buy_zombie_button.gameObject.SetActive(false);
        buy_kobold_button.gameObject.SetActive(false);
        buy_golem_button.gameObject.SetActive(false);
    }

    void UpdateGold()
    {
        // Updates the Gold UI each time Gold value is modified
        gold_text.text = "Gold: " + gold;
    }

    /// <summary>
    /// Negative values take gold away; no floor is applied.
    /// </summary>
    public void AddGold(int Value)
    {
        // Updates the amount of Gold
        gold += Value;
        UpdateGold();
    }

    public void BuyRoom(string roomName)
    {
		// Adds a Room to the Dungeon if player has enough gold
		if(room_costs[roomName] <= gold) {
			gold -= room_costs[roomName];
			// The new room is placed 2 units along x from start_room's current position, before
			// start_room is moved.
			GameObject new_room = Instantiate(room_types[roomName], start_room.transform.position + new Vector3(2.0F, 0.0F, 0.0F), start_room.transform.rotation);
            rooms.AddFirst(new_room);
            GameObject prefab = room_types[roomName];
            SpriteRenderer sr = prefab.GetComponent<SpriteRenderer>();
            Debug.Log(sr.bounds.size.x);
            // Uses the prefab's sprite width. With a width of 4, start_room moves 4 units along
            // -x, so the next room is built 4 units further along.
            start_room.transform.position -= new Vector3(sr.bounds.size.x, 0.0F, 0.0F); // moves next room position away from current one by the length of hitbox
  
		}
    }
	public void SellLastRoom() 
	{
		// Removes last Room added from dungeon and refunds Gold to the player
		if(rooms.Count > 0){
			// The refund depends only on the tag: 500 for "Trap Room", otherwise 1000, not what
			// the room cost.
			if(rooms.First.Value.tag == "Trap Room"){
				gold += 500;
			}
			else{
				gold += 1000;
			}
			// Moves start_room back by the width of the removed room, so the next purchase reuses
			// its spot.
			start_room.transform.position += new Vector3(rooms.First.Value.GetComponent<SpriteRenderer>().bounds.size.x, 0.0F, 0.0F);
			Destroy(rooms.First.Value);
			rooms.RemoveFirst();
		}
	}   

    private void SpawnHeroes(){
        // Spawns a set of Heroes. Number of heroes is based on the round count.
        // Heroes will randomly spawn based on a random number generator.
        // Warriors are more likely to spawn than Clerics.
        hero_count = Mathf.CeilToInt(Mathf.Sqrt(hero_count_constant * round_count+1));
        // Turns on the boss's zombie spawning and aura; FixedUpdate sends the same message again
        // to turn it off when the round ends.
        boss.SendMessage("ToggleState");

        BoxCollider2D bx = spawn_zone.GetComponent<BoxCollider2D>();
        for (int i = 0; i < hero_count; i++) {
            Vector3 spawnPosition = new Vector3(
                Random.Range(bx.bounds.min.x, bx.bounds.max.x),
                Random.Range(bx.bounds.min.y, bx.bounds.max.y),
                0
                );
            // OverlapSphere only sees 3D colliders. The point is drawn again until none lies
            // within 6 units of it.
            Collider[] hitColliders = Physics.OverlapSphere(spawnPosition, 6.0f);
            while(hitColliders.Length > 0){
            spawnPosition = new Vector3(
                Random.Range(bx.bounds.min.x, bx.bounds.max.x),
                Random.Range(bx.bounds.min.y, bx.bounds.max.y),
                0);

            hitColliders = Physics.OverlapSphere(spawnPosition, 6.0f);
            }
			// Integer Random.Range yields 0 to 99. With cleric 20 and warrior 50: 81–99 gives a
			// cleric (19 values), 31–80 a warrior (50), and 0–30 a rogue (31).
			int hero_type =  Random.Range(0, 100);
            if(hero_type > 100-cleric_rarity) {
                Instantiate(cleric_prefab, spawnPosition, new Quaternion(0, 0, 0, 1));
            } else if (hero_type > 100-cleric_rarity-warrior_rarity) {
                Instantiate(warrior_prefab, spawnPosition, new Quaternion(0, 0, 0, 1));
            } else {
                Instantiate(rogue_prefab, spawnPosition, new Quaternion(0, 0, 0, 1));
            }
        }
    }

    public void StartRound(){
        // Starts a Wave (round).
        if (round_active == false) {
            round_active = true;

            ClearUI();
            SpawnHeroes();
        }

    }
	
	/// <summary>
	/// Private, so it can be reached from outside only by messaging such as SendMessage; the count
	/// never goes below zero here.
	/// </summary>
	private void HeroDeath(){
        if(hero_count != 0) {
            hero_count--;
        }        
        gold = gold + 10;
	}
	
	/// <summary>
	/// Delays the scene switch by 3 seconds after the boss is destroyed.
	/// </summary>
	private void GameOver() {
		Invoke("GameOverScreen", 3.0f);
	}
	
	private void GameOverScreen() {
		SceneManager.LoadScene("Game Over");
	}

    // Update is called once per frame
    void Update()
    {
        UpdateGold();
    }

    void FixedUpdate()
    {
        // Ends the round: the next round spawns more heroes, and the boss is toggled back off.
        if (hero_count <= 0 && round_active == true){
            round_count++;
            round_active = false;
            boss.SendMessage("ToggleState");
        }
        // Runs on every physics step between rounds, so any Monster or Hero present then is
        // destroyed until StartRound is called.
        if(round_active == false){
            OpenUI();
            // Destroy all remaining monsters and heroes
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Monster"))
			{
				Destroy(g);
			}
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("Hero")){
                Destroy(g);
            }
        }
    }
	
	public void spawnMonster(string type){
		
		if(monsterCosts[type] <= gold){
            // Takes the first BoxCollider2D on end_room or its children as the spawn area, and
            // draws free points within 6 units as SpawnHeroes does.
            BoxCollider2D bx = end_room.GetComponentInChildren<BoxCollider2D>();
			Vector3 spawnPosition = new Vector3(
				Random.Range(bx.bounds.min.x, bx.bounds.max.x),
                Random.Range(bx.bounds.min.y, bx.bounds.max.y),
                0
			);
			Collider[] hitColliders = Physics.OverlapSphere(spawnPosition, 6.0f);
			while(hitColliders.Length > 0){
                spawnPosition = new Vector3(
                    Random.Range(bx.bounds.min.x, bx.bounds.max.x),
                    Random.Range(bx.bounds.min.y, bx.bounds.max.y),
                    0);
                hitColliders = Physics.OverlapSphere(spawnPosition, 6.0f);
			}
			// Monsters face the same way as the boss; gold is taken only after the spawn succeeds.
			Instantiate(monster_prefabs[type], spawnPosition, boss.transform.rotation);
			gold = gold - monsterCosts[type];
		}
	}
}
