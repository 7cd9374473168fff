// Mode "road": the player's truck with sc_muovi_player on the road of sc_road_manager (beside it
// sc_mainframe_zombie_beat), its houses and pickups, the direction and state buttons under an
// sc_button_manager, the Taj, the cartridge and version managers, the zombie creator, and the small
// scripts that any scene may carry.
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static class RoadMode
	{
		public static void Build()
		{
			var road = Obj("_road_manager");
			var player = Player(road, 10, 40, 1);
			var cam = player.GetComponentInChildren<Camera>();

			Road(road, player, road.Sound("idilliaco", 3));

			// the buttons: pressed through the camera, each a direction or the state
			var left = Box("button_left", cam.transform, -2, -1.5f, 5, 1, 1, 0.2f);
			var right = Box("button_right", cam.transform, 2, -1.5f, 5, 1, 1, 0.2f);
			var state = Box("button_state", cam.transform, 0, -1.5f, 5, 1, 1, 0.2f);
			foreach (var b in new[] { left, right, state }) b.Add<sc_button_pressed>();
			left.Add<sc_button_direction_zombie_race>(d => { d.left = true; d.mainframe = road; });
			right.Add<sc_button_direction_zombie_race>(d => { d.right = true; d.mainframe = road; });
			state.Add<sc_button_state_machine_zombie_race>(s => s.OnPressedGoToState = 100);
			Obj("_state_machine_zombie_race");
			Obj("button_manager").Add<sc_button_manager>(m => { m.buttons = new[] { left, right, state }; m.cam = cam; });

			// the Taj at the end of the road
			var taj = Obj("taj", null, 0, 1, 1200);
			taj.transform.localScale = new Vector3(20, 10, 2);
			var particelle = Obj("particelle", taj.transform);
			taj.Add<BoxCollider>(c => c.isTrigger = true);
			taj.Add<sc_collider_taj>(t => { t.player = player; t.particelle = particelle; t.mainframe = road; });

			// cartridge and edition
			var version = Obj("version_manager");
			version.Add<sc_version_manager>(v => { v.paid = false; v.platformId = 6; });
			var cartuccia = Obj("cartuccia");
			cartuccia.Add<sc_cartuccia_zombie_race>();
			Obj("cartuccia_manager").Add<sc_cartuccia_manager_zombie_race>(c => { c.mainframe = road; c.versionManager = version; c.cartuccia = cartuccia; });

			// zombies: prefabs that destroy themselves after their time
			var zombieA = Box("zombie_walker", null, 0, 0.5f, 0);
			zombieA.Add<destroyThisTimed>(d => d.destroyTime = 1);
			var zombieB = Box("zombie_runner", null, 0, 0.5f, 0);
			zombieB.Add<s_autodistruggi_temp>(d => d.tempoDiMorire = 1.5f);
			Scene.Prefab(zombieA); Scene.Prefab(zombieB);
			Obj("zombie_creator", null, 0, 0, 80).Add<ZombieCreator>(z => { z.CD = 1; z.createThis = new[] { zombieA, zombieB }; });

			// the scripts any scene may carry
			Obj("esc_android").Add<s_esc_android>();
			var jukebox = Obj("jukebox");
			jukebox.Add<AudioSource>(a => a.playOnAwake = false);
			jukebox.Add<sc_jukebox>(j => j.clip = new[] { Clip("motore", 2), Clip("clacson", 0.5f) });
			Obj("mantain_y", null, 0, 2, 0).Add<sc_mantain_y>(m => m.y = 5);
			Obj("memo").Add<sc_memo_transform>();
			Obj("memo1").Add<sc_memo_transform1>();
			var stageCam = Cam("camRender", null, 0, 10, -10, 30);
			stageCam.enabled = false;
			var posCam = Obj("posCam", null, 0, 6, 1190);
			posCam.transform.rotation = Quaternion.Euler(20, 0, 0);
			Obj("stage_manager").Add<sc_stage_manager>(s => { s.camRender = stageCam; s.posCam = posCam.transform; });
			var wheels = Obj("wheels", null, 100, 0, 0);
			var w = new WheelCollider[4];
			for (int i = 0; i < 4; i++) w[i] = Obj("wheel_" + i, wheels.transform, i, 0, 0).Add<WheelCollider>();
			wheels.Add<s_setup_wheels>(s => { s.wheel = w; s.massa = 20; s.raggio = 0.4f; s.suspDist = 0.2f; s.suspSpringSpring = 5500; s.suspSpringDamper = 50; s.suspSpringTargetPos = 0.5f; s.fowFriStiffness = 0.9f; s.sideFriStiffness = 0.8f; });
			Obj("www_test").Add<s_test>();
		}

		// the player's truck: its mover with the speed needle, a collider, a kinematic body, the brake
		// sound, and the camera behind it
		public static GameObject Player(GameObject stateMachine, float speed, float speedMassima, float speedMinima)
		{
			var player = Obj("PLAYER");
			player.tag = "Player";
			var cam = Cam("Main Camera", player.transform, 0, 3, -6, 15, "MainCamera");
			var needle = Obj("lancettaPerno", cam.transform, 0, -1.8f, 3);
			player.Add<BoxCollider>();
			player.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			player.Sound("frenata", 1);
			player.Add<sc_muovi_player>(m =>
			{
				m.speed = speed; m.speedMassima = speedMassima; m.speedMinima = speedMinima; m.speedSterzoMax = 8; m.percSpeed = 0.5f;
				m.limiteLeft = -3; m.limiteRight = 3; m.decelleratorPCT = 90;
				m.lancettaPerno = needle.transform; m.stateMachine = stateMachine; m.cam = cam.gameObject;
			});
			return player;
		}

		// the road on its manager object (sc_mainframe_zombie_beat beside sc_road_manager), its pools
		// and the meshes whose vertices give the places; gives the pickups' parent
		public static GameObject Road(GameObject road, GameObject player, AudioSource idilliaco)
		{
			var tricks = Obj("tricks");
			var trick = Obj("box_trick", tricks.transform, 0, 0.11f, -50);
			var variants = new GameObject[6];
			for (int i = 0; i < 6; i++) variants[i] = Box("trick_" + i, trick.transform, 0, 0.5f, 0);
			trick.Add<sc_box_trick>(b => { b.meshT = variants; b.meshTWeight = new float[] { 10, 10, 10, 10, 10, 0 }; });

			var houses = Obj("houses");
			var house = Obj("house", houses.transform, 0, 0, -50);
			var props = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				props[i] = Obj("house_" + i, house.transform);
				props[i].Add<MeshFilter>(f => f.sharedMesh = Mesh(new Vector3(-1 - i, 0, -2), new Vector3(1 + i, 3 + i, 2)));
				props[i].Add<MeshRenderer>(r => r.sharedMaterial = Mat("house"));
			}
			house.Add<sc_house_main>(h => h.prop = props);

			var roads = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				roads[i] = Obj("road_" + i, null, 0, -0.05f, 0).transform;
				roads[i].localScale = new Vector3(8, 0.1f, 100);
				roads[i].gameObject.Add<MeshRenderer>(r => r.sharedMaterial = Mat("road"));
			}

			road.Add<sc_mainframe_zombie_beat>(m => { m.player = player; m.suonoIdilliaco = idilliaco; m.parametroSpeed = 0.1f; });
			road.Add<sc_road_manager>(r =>
			{
				r.player = player.transform;
				r.poolRoad = roads;
				r.poolTrick = new Transform[8];
				r.poolHouse = new Transform[6];
				r.p_box_trick_BOSS = tricks.transform; r.p_box_trick = trick;
				r.p_Boss_House = houses.transform; r.p_House = house;
				r.trickPositionMesh = new[] { Places(300, 30, 12, new[] { -1.5f, 0, 1.5f }), Places(300, 25, 15, new[] { -1.5f, 1.5f }) };
				r.housePositionMesh = new[] { Places(300, 10, 20, new[] { -6f, 6f }), Places(300, 15, 25, new[] { 7f, -7f }) };
			});

			return tricks;
		}

		// a layout mesh: n places from z0 every dz, x taking the lanes in turn, y a random variant
		static Mesh Places(int n, float z0, float dz, float[] lanes)
		{
			var v = new Vector3[n];
			for (int i = 0; i < n; i++) v[i] = new Vector3(lanes[i % lanes.Length], Random.Range(0f, 9999f), z0 + dz * i);
			return Mesh(v);
		}
	}
}
