// Mode "jam": the platform game of sc_mainframe_pierrot with its state machine
// sc_state_machine_jam on "_state_machine_pierrot" (UI entries, camera slots, buttons under an
// sc_button_manager), and the tile round of sc_mainframe_tile_crush with sc_mattonelle_boss, its
// tile and popup prefabs, materials, target tile, score, panic sound and "_state_machine_tile_crush";
// ztools, the cartridge with its manager and the version manager.
using System.Collections.Generic;
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static class JamMode
	{
		/// <summary>
		/// Builds the jam scene in one call, making each object before any setup that looks it up
		/// or points at it.
		/// </summary>
		static Texture Tex() { return new Texture2D(1, 1); }

		public static void Build()
		{
			var buttonBoss = Obj("buttonBoss");
			// ztools is made first because the pierrot mainframe's setup finds it by name with
			// Scene.Find; buttonBoss is the object that sc_tools switches on and off.
			Obj("ztools").Add<sc_tools>(t => t.buttonBoss = buttonBoss);

			// the platform game: the player, pierrot, the follower and the zombie cluster
			var player = Obj("player", null, 0, 1, 0);
			// Kinematic with no gravity, so the physics engine neither pushes nor drops the
			// player.
			player.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			player.Add<PlatformerPhysics>(); player.Add<PlatformerController>(); player.Add<PlatformerAnimation>();
			var pierrot = Obj("pierrot", player.transform);
			pierrot.Add<Animation>(a => { a.wrapMode = WrapMode.Loop; a.AddClip(AnimationClip.Of("corre", 1), "corre"); });
			var follower = Obj("follower", null, 0, 3, -10);
			var cluster = Obj("ZombieCluster", player.transform, -3, 0, 0);
			// The camera starts where the follower is, at (0, 3, -10), pitched 10 degrees down.
			// camSlot_0 sits at the follower's origin, so a move to slot 0 aims at that same spot.
			var cam = Cam("Main Camera", null, 0, 3, -10, 10, "MainCamera");

			// the tile round: the runner whose camera slot looks down on the board
			var runner = Obj("tilePlayer", null, 2, 0, 0);
			var slots = new Transform[4];
			slots[0] = Obj("camSlot_0", follower.transform).transform;
			slots[1] = Obj("camSlot_1", null, 0, 8, -12).transform;
			slots[2] = Obj("camSlot_2", null, 0, 5, -5).transform;
			// Slot 3 rides with the runner, 7 above it and 2 ahead. The 70-degree pitch turns the
			// camera down onto the tile board.
			slots[3] = Obj("camSlot_3", runner.transform, 0, 7, 2).transform;
			slots[3].rotation = Quaternion.Euler(70, 0, 0);

			var sm = Obj("_state_machine_pierrot");
			var mainframe = Obj("mainframe_pierrot");
			mainframe.Sound("musica_pierrot", 60).loop = true;
			var tileMain = Obj("mainframe_tile");

			// the UI camera, its anchors and the UI entries with their buttons
			var uiCam = Cam("UICamera", null, 1000, 0, -10, 0);
			uiCam.orthographic = true; uiCam.depth = 2;
			var upLeft = Obj("upLeft", uiCam.transform, -5, 4, 10).transform;
			var center = Obj("center", uiCam.transform, 0, 0, 10).transform;
			var centerUp = Obj("centerUp", uiCam.transform, 0, 4, 10).transform;
			// uiPos pairs with ui by index. sc_state_machine_jam places ui[0] at upLeft during
			// play, ui[1] at center for pause and ui[3] at center for game over. ui[2], which
			// holds the bullet-time text, pairs with centerUp.
			var uiPos = new[] { upLeft, center, centerUp, center };
			var ui = new Transform[4];
			// Every entry starts at (1000, 0, 0). The state machine hides them all at Start, and
			// PlaceUI moves the one it shows onto its anchor.
			for (int i = 0; i < 4; i++) ui[i] = Obj("ui_" + i, null, 1000, 0, 0).transform;
			var buttons = new List<GameObject>();
			Button("button_fullscreen", ui[0], buttons, 0, 0).Add<sc_button_fullscreen_toggle>();
			// 500 makes the jam state machine call BulletTime and go back to 110. Resume writes
			// 4100 and new game writes 100.
			Button("button_bullet_time", ui[0], buttons, 1.5f, 0).Add<sc_button_state_machine_pierrot>(b => b.OnPressedGoToState = 500);
			// resume and new game sit below the tile machine's centre GUI button
			Button("button_resume", ui[1], buttons, 0, -3).Add<sc_button_state_machine_pierrot>(b => b.OnPressedGoToState = 4100);
			Obj("text_bullet_time", ui[2]).Add<TextMesh>(t => t.text = "Bullet time!");
			Button("button_new_game", ui[3], buttons, 0, -3).Add<sc_button_state_machine_pierrot>(b => b.OnPressedGoToState = 100);
			// Clicks are cast through the UI camera. The manager sets pressed on the hit button's
			// sc_button_pressed, which Button adds to every button.
			Obj("button_manager").Add<sc_button_manager>(m => { m.buttons = buttons.ToArray(); m.cam = uiCam; });

			// The state machine fetches sc_mainframe_pierrot from mainframe in its Start. That
			// component is added next, in the same Build call, before Start can run.
			sm.Add<sc_state_machine_jam>(s => { s.mainframe = mainframe; s.ui = ui; s.uiPos = uiPos; s.cam = cam; s.camSlot = slots; });
			mainframe.Add<sc_mainframe_pierrot>(m =>
			{
				m.timez = 1; m.healthInizio = 3; m.player = player; m.pierrot = pierrot; m.camera = cam; m.ZombieCluster = cluster;
				m.mainframeTile = tileMain; m.follower = follower.transform; m.pauseTex = Tex(); m.stateMachine = sm; m.ztools = Scene.Find("ztools");
			});

			// the tiles: five colours, one for each of a row's five tiles, the prefab tile and the popups
			var mats = new Material[5];
			for (int i = 0; i < 5; i++) mats[i] = Mat("colore_" + i);
			var tile = Obj("mattonella");
			tile.transform.localScale = new Vector3(0.95f, 0.1f, 0.95f);
			tile.Add<BoxCollider>();
			tile.Add<MeshRenderer>(r => r.sharedMaterial = mats[0]);
			// The collider and sc_mattonella_normal let sc_mattonelle_boss's raycast score a hit.
			// colorId stays 0, which matches mats[0] on the renderer.
			tile.Add<sc_mattonella_normal>();
			Scene.Prefab(tile);
			var plus = Popup("popup_plus");
			var minus = Popup("popup_minus");
			var target = Obj("mattonellaRef", uiCam.transform, 5, -4, 10);
			target.Add<MeshRenderer>();
			var score = Obj("punti", uiCam.transform, 5, 4, 10);
			score.Add<tk2dTextMesh>();
			var refRotation = Obj("refRotation");
			refRotation.Sound("panico", 2);
			refRotation.Add<sc_panic_sound>(p => p.mainframe = tileMain);
			var bonus = Obj("bonus1000"); bonus.Sound("bonus", 1);
			// Plays on creation, and its destroyTime of 0.6 s is longer than the 0.5 s clip.
			var change = Obj("changeColorSound"); change.Sound("cambia", 0.5f, true); change.Add<destroyThisTimed>(d => d.destroyTime = 0.6f);
			Scene.Prefab(change);
			tileMain.Sound("musica_tile", 120).loop = true;
			var pavi = Mat("pavimento");
			Obj("pavimento").Add<MeshRenderer>(r => r.sharedMaterial = pavi);
			// Starts disabled because sc_state_machine_tile_crush moves from 0 to 1000 on its own
			// once this is enabled, treating that as a round already running. Taps are cast
			// through the main camera.
			tileMain.Add<sc_mattonelle_boss>(b => { b.cam = cam; b.enabled = false; });
			tileMain.Add<sc_mainframe_tile_crush>(m =>
			{
				m.mainframeJam = mainframe; m.popupScrittaPuntiPlus = plus; m.popupScrittaPuntiMinus = minus; m.player = runner;
				m.tileCluster = Obj("tileCluster").transform; m.playerSpeed = 1; m.stopPosition = 90;
				m.mattonellaRef = target; m.prefabMattonella = tile; m.puntiObj = score; m.mat = mats; m.matExplosion = Mat("esplosione");
				m.bonus1000 = bonus; m.changeColorSound = change; m.refRotation = refRotation.transform;
				m.pavi = pavi; m.pauseTex = Tex();
			});
			// A single texture object serves all three GUI buttons.
			Obj("_state_machine_tile_crush").Add<sc_state_machine_tile_crush>(s => { s.mainframe = tileMain; s.startTex = s.resumeTex = s.restartTex = Tex(); });

			// the cartridge, its manager and the edition
			var chartElement = Obj("chartElementBoard");
			chartElement.Add<tk2dTextMesh>();
			chartElement.Add<sc_element_chart>();
			var titolo = Obj("titolo", uiCam.transform, 0, 3, 10);
			titolo.Add<tk2dTextMesh>(t => t.text = "JAM");
			var cartuccia = Obj("cartuccia");
			cartuccia.Add<sc_cartuccia>(c =>
			{
				c.textureNormal = Tex(); c.texturePanic = Tex(); c.textureExplode = Tex(); c.textureCrush = Tex();
				c.paviNormal = Tex(); c.paviPanic = Tex(); c.Titolone = Tex(); c.UI_buttons = Tex(); c.texBarraClassifica = Tex();
				c.textATop = new Color32(255, 200, 0, 255); c.textABottom = new Color32(255, 80, 0, 255);
				c.puntiPlusTop = new Color32(0, 255, 0, 255); c.puntiPlusBottom = new Color32(0, 128, 0, 255);
				c.puntiMinusTop = new Color32(255, 0, 0, 255); c.puntiMinusBottom = new Color32(128, 0, 0, 255);
				c.tileOkSound = Clip("tile_ok", 0.3f); c.tileWrongSound = Clip("tile_wrong", 0.3f); c.versionID = 1;
			});
			var version = Obj("version_manager");
			version.Add<sc_version_manager>(v => v.platformId = 6);
			Obj("cartuccia_manager").Add<sc_cartuccia_manager_tile_crush>(m =>
			{
				m.cartuccia = cartuccia; m.mainframe = tileMain; m.versionManager = version; m.textA = new[] { titolo };
				// GetChild(0) is the "scritta" child, which Popup creates first.
				m.textPuntiPlus = plus.transform.GetChild(0).gameObject; m.textPuntiMinus = minus.transform.GetChild(0).gameObject;
				m.popUpPlus = plus; m.popUpMinus = minus; m.chartElementBoard = chartElement;
				m.m_barraChartElementBoard = Mat("barra"); m.Titolone = Mat("titolone"); m.UI_buttons = Mat("ui_buttons");
			});
		}

		static GameObject Button(string name, Transform parent, List<GameObject> buttons, float x, float y)
		{
			// The box sits 1 unit in front of its parent at z = -1 and is 0.2 deep, with the
			// collider that the button manager's raycast needs. Buttons keep their creation order
			// in the list.
			var b = Box(name, parent, x, y, -1, 1, 1, 0.2f);
			b.Add<sc_button_pressed>();
			buttons.Add(b);
			return b;
		}

		// a points popup: a child with its renderer and text, the scale-up and a sound
		static GameObject Popup(string name)
		{
			var p = Obj(name);
			// Created first so that it is child 0, the child sc_popup_scaleup scales and fades.
			var text = Obj("scritta", p.transform);
			text.Add<MeshRenderer>();
			text.Add<tk2dTextMesh>();
			p.Add<sc_popup_scaleup>();
			p.Sound(name, 0.3f);
			return Scene.Prefab(p);
		}
	}
}
