// Mode "truck": sc_state_machine_dick on "_main_state_machine" with sc_tutorial_manager and the road
// (sc_road_manager with sc_mainframe_zombie_beat beside it), the player with sc_muovi_player and
// sc_stop_and_puzzle, the screen anchors and the 21 UI entries under a UI camera, the stops, two
// puzzle stages (tile groups with sc_muovi_tile) seen by the render camera, and the pause camera.
using System.Collections.Generic;
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static class TruckMode
	{
		public static void Build()
		{
			var sm = Obj("_main_state_machine");
			// The engine sound on the state machine object is set to loop.
			sm.Sound("motore", 4).loop = true;
			// The player comes from RoadMode, and its camera is the first Camera among its
			// children.
			var player = RoadMode.Player(sm, 0, 30, 8);
			var cam = player.GetComponentInChildren<Camera>();

			// the UI camera and its anchors; noPos leaves an entry where it is
			var uiCam = Cam("UICamera", null, 1000, 0, -10, 0);
			// The UI camera sits at x 1000, far from the road. Its depth 2 puts it between
			// camRender (1) and camPause (3), the order in which Host.ScreenPoint tries cameras,
			// highest first.
			uiCam.orthographic = true; uiCam.orthographicSize = 5; uiCam.depth = 2;
			// Anchors are children of the UI camera, 10 units in front of it; x ±5.5 and y ±4 keep
			// them inside an orthographic half-height of 5, and noPos sits at the centre like
			// center.
			var anchors = new Dictionary<string, Vector3>
			{
				{ "center", new Vector3(0, 0, 0) }, { "centerUp", new Vector3(0, 4, 0) }, { "centerDown", new Vector3(0, -4, 0) },
				{ "centerLeft", new Vector3(-5.5f, 0, 0) }, { "centerRight", new Vector3(5.5f, 0, 0) }, { "upLeft", new Vector3(-5.5f, 4, 0) },
				{ "upRight", new Vector3(5.5f, 4, 0) }, { "downLeft", new Vector3(-5.5f, -4, 0) }, { "downRight", new Vector3(5.5f, -4, 0) },
				{ "noPos", new Vector3(0, 0, 0) },
			};
			foreach (var a in anchors) Obj(a.Key, uiCam.transform, a.Value.x, a.Value.y, 10);

			// Both headlights start at intensity 2, the same as intensityIniziale.
			var faroSX = Obj("faroSX", player.transform, -0.5f, 0.5f, 1); faroSX.Add<Light>(l => l.intensity = 2);
			var faroDX = Obj("faroDX", player.transform, 0.5f, 0.5f, 1); faroDX.Add<Light>(l => l.intensity = 2);

			var idilliaco = Obj("idilliaco").Sound("idilliaco", 3);
			// RoadMode.Road returns the objects later given to the state machine as p_box_trick.
			var tricks = RoadMode.Road(sm, player, idilliaco);

			// the stops: p_stop inside p_stop_main, p_stop_safe just after it
			var stopMain = Obj("p_stop_main");
			// p_stop and p_stop_safe are 8×2×2 triggers under p_stop_main, with the safe one 12
			// units further along z.
			var stop = Obj("p_stop", stopMain.transform);
			stop.transform.localScale = new Vector3(8, 2, 2);
			stop.Add<BoxCollider>(c => c.isTrigger = true);
			var safe = Obj("p_stop_safe", stopMain.transform, 0, 0, 12);
			safe.transform.localScale = new Vector3(8, 2, 2);
			safe.Add<BoxCollider>(c => c.isTrigger = true);
			player.Add<sc_stop_and_puzzle>(s => { s.p_stop = stop; s.p_stop_main = stopMain; s.p_stop_safe = safe; s.player = player; s.stateMachine = sm; });

			// the render camera that sees the puzzle stages, and the stages
			var camRender = Cam("camRender", null, 500, 0, -5, 0);
			// camRender sits at x 500, where the stages and tile groups are placed.
			camRender.depth = 1;
			Obj("stage_manager").Add<sc_stage_manager>(s => { s.camRender = camRender; s.posCam = Obj("posCam_0", null, 500, 0, -5).transform; });
			var stages = new GameObject[4];
			var camPos = new GameObject[4];
			var groups = new GameObject[2];
			// Stages alternate between x 500 and 520 by i % 2, so stages 0 and 2 share a place, as
			// do 1 and 3; each has a camera position 5 units in front.
			for (int i = 0; i < 4; i++)
			{
				stages[i] = Obj("stage_" + i, null, 500 + 20 * (i % 2), 0, 0);
				stages[i].SetActive(false);
				camPos[i] = Obj("camPosStage_" + i, null, 500 + 20 * (i % 2), 0, -5);
			}
			// The two tile groups sit at the same two x values, and seqTileGroup's 0, 1, 0, 1
			// repeats that alternation.
			for (int g = 0; g < 2; g++) groups[g] = TileGroup("tiles_" + g, 500 + 20 * g, camRender);

			// the 21 UI entries, the buttons among them
			var ui = new Transform[21];
			// All 21 entries start at x 1000 with no parent; uiPos is given a separate array of 21
			// empty slots.
			for (int i = 0; i < 21; i++) ui[i] = Obj("ui_" + i, null, 1000, 0, 0).transform;
			var buttons = new List<GameObject>();
			var camPause = Cam("camPause", null, 2000, 0, -10, 0);
			camPause.orthographic = true; camPause.depth = 3;
			// Buttons passed a list are handed to button_manager; left and right get null and are
			// driven by their own sc_button_sterzo.
			var pause = UiButton("button_pause", ui[0], buttons);
			pause.Add<sc_button_pause>(b => b.camPause = camPause);
			Obj("text_coin", ui[3]).Add<TextMesh>();
			// Both steering buttons hang under ui[4], at x -5.5 and 5.5, y -3.
			var left = UiButton("button_left", ui[4], null, -5.5f, -3);
			var right = UiButton("button_right", ui[4], null, 5.5f, -3);
			left.Add<sc_button_sterzo>(s => { s.cam = uiCam; s.player = player; s.left = true; });
			right.Add<sc_button_sterzo>(s => { s.cam = uiCam; s.player = player; s.right = true; });
			Obj("text_fuel", ui[5], 0, 3.5f).Add<TextMesh>();
			var tv = Obj("tv", null, 600, 0, 0);
			var pinTv = Obj("pin_tv", tv.transform);
			pinTv.transform.localScale = new Vector3(2, 2, 2);
			// Each sc_button_state_machine_old carries the state its button moves to: shuffle
			// 1150, magic 1300, hint 1190, restart 100.
			UiButton("button_shuffle", ui[8], buttons).Add<sc_button_state_machine_old>(b => b.stato = 1150);
			Obj("text_distance", ui[9]).Add<TextMesh>();
			UiButton("button_tv", ui[11], buttons).Add<sc_button_tv>(b => { b.pin_tv = pinTv.transform; b.scalaMinima = 0.5f; b.scalaMassima = 2; });
			// magic sits above centerRight, clear of the puzzle's magnet
			UiButton("button_magic", ui[2], buttons, 0, 2.5f).Add<sc_button_state_machine_old>(b => b.stato = 1300);
			UiButton("button_hint", ui[15], buttons, 0, 1.2f).Add<sc_button_state_machine_old>(b => b.stato = 1190);
			Obj("text_tip", ui[13]).Add<TextMesh>(t => t.text = "Drag each tile onto its slot");
			Obj("text_distance_partita", ui[17]).Add<TextMesh>();
			UiButton("button_restart", ui[17], buttons, 0, -1.5f).Add<sc_button_state_machine_old>(b => b.stato = 100);
			Obj("text_record_distance", ui[18]).Add<TextMesh>();
			Obj("text_fuel_out", ui[20], 0, 1).Add<TextMesh>(t => t.text = "Out of fuel!");

			// the tutorial: two hints, the second with the button that starts the game
			var tut = new Transform[5];
			// Five tutorial entries; only 3 and 4 get content here.
			for (int i = 0; i < 5; i++) tut[i] = Obj("tutorial_" + i, null, 1000, 0, 0).transform;
			Obj("text_hint_1", tut[3]).Add<TextMesh>(t => t.text = "This is your truck");
			var go = UiButton("button_tutorial", tut[4], buttons, 0, -2);
			go.Add<sc_button_tutorial_machine>(b => b.stato = 200);
			// Comes after the last managed button is added, since ToArray takes the list as it
			// stands.
			Obj("button_manager", null, 1000, 0, 0).Add<sc_button_manager>(m => { m.buttons = buttons.ToArray(); m.cam = uiCam; });

			// the pause menu, seen by the pause camera
			var pauseButtons = new List<GameObject>();
			UiButton("button_pause_exit", Obj("pause_menu", null, 2000, 1, 0).transform, pauseButtons).Add<sc_button_pause_exit>(b => b.camPause = camPause);
			// The second pause button finds pause_menu by name, so it must follow the line that
			// creates it.
			UiButton("button_pause_restart", Scene.Find("pause_menu").transform, pauseButtons, 0, -2).Add<sc_button_pause_exit_restarting>(b => b.camPause = camPause);
			Obj("button_manager_pause", null, 2000, 0, 0).Add<sc_button_manager>(m => { m.buttons = pauseButtons.ToArray(); m.cam = camPause; });
			// camPause is configured first and then deactivated, so the pause view stays off until
			// something turns it on.
			camPause.gameObject.SetActive(false);
			Obj("ouya").Add<sc_button_OUYA_state_machine>(o => { o.stateMachine = sm; o.stato = 100; });

			// The throttle hangs under the player's camera, at (1, -1.8, 3) from it.
			var asta = Obj("astaAcceleratore", cam.transform, 1, -1.8f, 3);
			asta.Add<sc_accelleratore>(a => a.player = player);
			// One scream prefab serves as both scream1 and scream2.
			var scream = Obj("scream");
			scream.Sound("scream", 1, true);
			scream.Add<destroyThisTimed>(d => d.destroyTime = 1);
			Scene.Prefab(scream);

			// center is the anchor made under the UI camera above, found back by name.
			sm.Add<sc_tutorial_manager>(t => { t.player = player; t.ui = tut; t.center = Scene.Find("center").transform; });
			sm.Add<sc_state_machine_dick>(d =>
			{
				// Stop positions run from 100 to 900 in steps of 200.
				d.consumo = 0.02f; d.camRender = camRender; d.posStopPuzzle = new float[] { 100, 300, 500, 700, 900 };
				d.ui = ui; d.uiPos = new Transform[21]; d.tileGroup = groups; d.stage = stages; d.camPosStage = camPos;
				// The texts are found by name, so they must already exist from the UI section.
				d.player = player; d.text_coin = Scene.Find("text_coin"); d.text_distance = Scene.Find("text_distance");
				d.text_record_distance = Scene.Find("text_record_distance"); d.text_distance_partita = Scene.Find("text_distance_partita");
				d.text_fuel = Scene.Find("text_fuel"); d.seqTileGroup = new[] { 0, 1, 0, 1 }; d.p_box_trick = tricks;
				d.astaAcceleratore = asta.transform; d.faroSX = faroSX; d.faroDX = faroDX; d.intensityIniziale = 2;
				d.scream1 = scream; d.scream2 = scream; d.trampa = true;
			});
		}

		/// <summary>
		/// A 1×1 box, 0.2 deep, at z -1 from its parent; managed may be null to leave it out of
		/// every button manager.
		/// </summary>
		static GameObject UiButton(string name, Transform parent, List<GameObject> managed, float x = 0, float y = 0)
		{
			var b = Box(name, parent, x, y, -1, 1, 1, 0.2f);
			b.Add<sc_button_pressed>();
			if (managed != null) managed.Add(b);
			return b;
		}

		// a puzzle: four tiles tagged "tile" (each with a marker child) away from their four slots,
		// the magnet, the TV, the arrival and solved clips
		static GameObject TileGroup(string name, float x, Camera cam)
		{
			var g = Obj(name, null, x, 0, 0);
			var main = Obj("mainTile", g.transform);
			main.Add<Animation>(a => { a.AddClip(AnimationClip.Of("arrivo", 1), "arrivo"); a.AddClip(AnimationClip.Of("risolto", 1), "risolto"); });
			var tiles = new GameObject[4];
			var slots = new Transform[4];
			Vector3[] start = { new Vector3(-2, 1.5f, 0), new Vector3(2, -1.5f, 0), new Vector3(2, 1.5f, 0), new Vector3(-2, -1.5f, 0) };
			for (int i = 0; i < 4; i++)
			{
				// Slot i sits at ((i % 2) - 0.5, 0.5 - i / 2) with integer division, so slots 0 to
				// 3 are (-0.5, 0.5), (0.5, 0.5), (-0.5, -0.5) and (0.5, -0.5), while the tiles
				// start at the corners ±2, ±1.5.
				slots[i] = Obj("slot_" + i, g.transform, (i % 2) - 0.5f, 0.5f - (i / 2), 0).transform;
				tiles[i] = Obj("tile_" + i, g.transform, start[i].x, start[i].y, 0);
				tiles[i].tag = "tile";
				tiles[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.1f);
				tiles[i].Add<MeshRenderer>(r => r.sharedMaterial = Mat("tile"));
				Obj("marker", tiles[i].transform, 0, 0, -0.5f).Add<MeshRenderer>();
			}
			var magnetBase = Obj("magnetBase", g.transform, 3, 0, 0);
			var magnet = Box("magnet", g.transform, 3, 0, 0, 0.5f, 0.5f, 0.5f);
			magnet.tag = "magnet";
			var line = Obj("magnetLine", g.transform);
			line.Add<LineRenderer>().SetVertexCount(2);
			var tv = Obj("tv_" + name, g.transform);
			g.Add<sc_muovi_tile>(m =>
			{
				m.quantoMischio = 2; m.fadeSpeed = 1; m.vizzi = Vector3.up; m.a = new Vector3(0, 0, 1);
				m.fanfara = Sfx("fanfara"); m.ding = Sfx("ding"); m.wrong = Sfx("wrong"); m.cam = cam;
				m.mainTile = main; m.sfondoTile = Obj("sfondoTile", g.transform); m.tv = tv.transform;
				m.magnet = magnet.transform; m.magnetBase = magnetBase.transform; m.tile = tiles; m.tileStatus = new int[4];
				// caosTile is the same array as tile, not a copy, so writes through either show in
				// both.
				m.caosTile = tiles; m.posTile = slots; m.caosId = new int[4];
				m.m_ok = Mat("ok"); m.m_no = Mat("no"); m.m_bo = Mat("bo"); m.tiembla = AnimationClip.Of("tiembla", 5); m.magnetLine = line;
			});
			// The group is returned inactive.
			g.SetActive(false);
			return g;
		}

		/// <summary>
		/// Like TapTreMode's Effect, but without a material and with a 0.6 s lifetime.
		/// </summary>
		static GameObject Sfx(string name)
		{
			var g = Obj(name);
			g.Sound(name, 0.5f, true);
			g.Add<destroyThisTimed>(d => d.destroyTime = 0.6f);
			return Scene.Prefab(g);
		}
	}
}
