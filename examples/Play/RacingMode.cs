// Mode "racing": sc_mainframe_best_lap with its state machine sc_state_machine_best_lap on
// "_state_machine_best_lap" (seven UI entries under the wakeup's UI camera, the main camera and its
// slots, pinVedo), the HUD and throttle, the spline, the prefabs registered by name (car, bot,
// central timer, connector), "_totem" with its grid, boards, message board and traffic light,
// ztools, the paint holder and a board of tagged cars.
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static class RacingMode
	{
		static Texture Tex() { return new Texture2D(1, 1); }

		public static void Build()
		{
			// the UI camera whose view the wakeup object marks with its anchors
			var uiCam = Cam("UICamera", null, 1000, 0, -10, 0);
			uiCam.orthographic = true; uiCam.depth = 2;
			var plane = Box("bigPlane", null, 0, 0, 0, 100, 100, 0.1f);
			plane.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			var point = Obj("point");
			Scene.Prefab(plane); Scene.Prefab(point);
			Obj("wakeup").Add<sc_wakeup_celegui>(w => { w.camera = uiCam; w.bigPlanePrefab = plane; w.point = point; w.distanzaBigPlane = 10; });
			var noPos = Obj("noPos", uiCam.transform, 0, 0, 10);
			Obj("ztools").Add<sc_tools>(t => { t.buttonBoss = Obj("buttonBoss"); t.noPos = noPos.transform; });

			// the main camera, its slots and the pin it must see
			var cam = Cam("Main Camera", null, 0, 10, -30, 0, "MainCamera");
			cam.fieldOfView = 17;
			var slots = new Camera[5];
			for (int i = 0; i < 5; i++)
			{
				var rig = Obj("rig_" + i, null, 10 * i, 20, -20);
				slots[i] = Cam("cameraSlot_" + i, rig.transform, 0, 0, 0, 30);
				slots[i].fieldOfView = 40 + i;
				slots[i].enabled = false;
			}
			var pin = Obj("pinVedo", null, 0, 14.75f, 0);
			pin.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			pin.Add<MeshRenderer>();
			pin.Add<sc_visible_or_not>();

			// the track: a loop of points; the start line is the first
			var spline = Obj("splineRoot");
			for (int i = 0; i < 8; i++)
			{
				float a = i * Mathf.PI / 4;
				Obj("point_" + i, spline.transform, 20 * Mathf.Sin(a), 0, 20 * Mathf.Cos(a));
			}
			var startPlayer = Obj("postoInizialePlayer", null, -6, 0, 18);
			var startBot = Obj("postoInizialeBot", null, -8, 0, 17);

			// the UI entries: 0 main panel, 2 throttle, 3 speed and power, 4 lap times, 5 nickname entry, 6 km
			var ui = new Transform[7];
			for (int i = 0; i < 7; i++) ui[i] = Obj("ui_" + i, null, 1100, 0, 0).transform;
			Obj("text_main", ui[0]).Add<tk2dTextMesh>(t => t.text = "Best Lap");
			var throttle = Box("throttle", ui[2], -1.2f, 1.2f, -1, 1.5f, 1.5f, 0.2f);
			throttle.Add<sc_button_sono_pressato>(b => b.cam = uiCam);
			var speedText = Text("tachimetroSpeed", ui[3], 0); var powerText = Text("tachimetroPower", ui[3], -0.5f);
			var masterText = Text("masterMesh", ui[3], -1);
			var best = Text("bestLapMesh", ui[4], 0); var current = Text("currentLapMesh", ui[4], -0.5f); var last = Text("lastLapMesh", ui[4], -1);
			Text("text_nickname_entry", ui[5], 0).text = "Type your nickname and press Enter";
			var km = Text("kmTotaliMesh", ui[6], 0); var nick = Text("nicknameMesh", ui[6], -0.5f);
			ui[6].position = new Vector3(995, -3, 0);

			var sm = Obj("_state_machine_best_lap");
			var mainframe = Obj("mainframe");
			var totem = Obj("_totem");

			// the paint holder and the prefabs made by name
			var paints = new Material[6];
			for (int i = 0; i < 6; i++) paints[i] = Mat("vernice_" + i);
			var carrozziere = Obj("carrozziere");
			carrozziere.Add<sc_carrozziere>(c => c.vernici = paints);
			Scene.Prefab("car", Car("car", false, carrozziere));
			Scene.Prefab("bot", Car("bot", true, carrozziere));
			var timer = Obj("centralTime");
			timer.Add<PhotonView>();
			timer.Sound("sirena", 1);
			timer.Add<sc_central_time_broadcast>(c => { c.giriGara = 2; c.durataQualificazioni = 20; c.durataPrimaChePartaSemaforo = 3; c.durataAspettaUltimo = 5; c.durataFesteggiamenti = 5; });
			Scene.Prefab("centralTime", timer);
			var connector = Obj("connector");
			connector.Add<sc_ConnectAndJoinRandom>();
			Scene.Prefab("connector", connector);

			mainframe.Add<sc_mainframe_best_lap>(m =>
			{
				m.botBastardActive = false; m.giriGara = 2; m.PhotonConnectPrefab = connector; m.carPrefab = (GameObject)Resources.Load("car");
				m.numeroMaxBot = 3; m.botPrefab = (GameObject)Resources.Load("bot"); m.centralTimePrefab = timer; m.splineRoot = spline;
				m.throttle = throttle; m.tachimetroSpeed = speedText.gameObject; m.tachimetroPower = powerText.gameObject;
				m.bestLapMesh = best.gameObject; m.currentLapMesh = current.gameObject; m.lastLapMesh = last.gameObject;
				m.kmTotaliMesh = km.gameObject; m.nicknameMesh = nick.gameObject; m.masterMesh = masterText.gameObject;
				m.powerMax = 300; m.speedAcceleratore = 5; m.refreshInterval = 0.5f;
				m.postoInizialePlayer = startPlayer.transform; m.postoInizialeBot = startBot.transform;
				m.totem = totem; m.stateMachine = sm; m.ztools = Scene.Find("ztools");
			});
			sm.Add<sc_state_machine_best_lap>(s => { s.ui = ui; s.cameraMain = cam; s.pinVedo = pin; s.cameraPosizioni = slots; s.mainframe = mainframe; s.ztools = Scene.Find("ztools"); });

			// the totem: the grid (a child a car), the boards, the message board and the light
			var grid = Obj("grigliaDiPartenza");
			for (int i = 0; i < 4; i++) Obj("slot_" + i, grid.transform, -3 - 2.5f * i, 0, 19 - 0.8f * i);
			var board = Obj("listone");
			foreach (var n in new[] { "nickname", "giri", "lastlap", "bestlap", "totalTime" }) Obj(n, board.transform).Add<tk2dTextMesh>();
			var flash = Obj("listoFlash", board.transform);
			flash.Add<MeshRenderer>(r => r.sharedMaterial = Mat("flash"));
			flash.Add<sc_listoflash_dissolve>(f => { f.startOpacity = 1; f.speedDissolve = 2; });
			flash.SetActive(false);
			var foto = Obj("FB_foto", board.transform);
			foto.Add<MeshRenderer>();
			board.Sound("beep", 0.2f);
			board.Add<sc_manager_listoni_bestlap>(b =>
			{
				b.nicknameMesh = board.transform.Find("nickname").gameObject; b.giriMesh = board.transform.Find("giri").gameObject;
				b.lastlapMesh = board.transform.Find("lastlap").gameObject; b.bestlapMesh = board.transform.Find("bestlap").gameObject;
				b.totalTimeLapsMesh = board.transform.Find("totalTime").gameObject; b.listoFlash = flash; b.FB_foto = foto;
			});
			Scene.Prefab(board);
			var message = Obj("messageBoard", uiCam.transform, 0, 2, 9);
			message.Add<tk2dTextMesh>();
			var light = Obj("semaforo", null, 0, 5, 22);
			var rossi = new GameObject[3]; var verdi = new GameObject[2];
			for (int i = 0; i < 3; i++) { rossi[i] = Obj("rosso_" + i, light.transform, i, 0, 0); rossi[i].Add<MeshRenderer>(); }
			for (int i = 0; i < 2; i++) { verdi[i] = Obj("verde_" + i, light.transform, i, -1, 0); verdi[i].Add<MeshRenderer>(); }
			light.Sound("horn", 0.5f);
			light.Add<sc_semaforo>(s =>
			{
				s.rossi = rossi; s.verdi = verdi; s.tempoTraRossi = 1; s.tempoTraRossiEVerdi = 1; s.tempoSemaforoSparisce = 2;
				s.rossoSpento = Mat("rossoSpento"); s.rossoAcceso = Mat("rossoAcceso"); s.verdeSpento = Mat("verdeSpento"); s.verdeAcceso = Mat("verdeAcceso");
				s.horn1 = Clip("horn1", 0.5f); s.horn2 = Clip("horn2", 1); s.cameraSemaforo = Cam("cameraSemaforo", light.transform, 0, 0, -5, 0).gameObject;
			});
			totem.Sound("podio", 1.5f);
			var fotoMats = new Material[4];
			for (int i = 0; i < 4; i++) fotoMats[i] = Mat("fb_" + i);
			totem.Add<sc_totem_bestlap>(t =>
			{
				t.maxPlayer = 4; t.cameraM = cam; t.grigliaDiPartenza = grid; t.chartListonePrefab = board; t.messageBoard = message;
				t.interlineaListoni = 0.8f; t.mainframe = mainframe; t.vernici = paints; t.matFB_Foto = fotoMats; t.ztools = Scene.Find("ztools"); t.semaforo = light;
			});

			// a board of the tagged cars
			var line = Obj("scritta");
			line.Add<TextMesh>(); line.Add<MeshRenderer>(r => r.sharedMaterial = Mat("scritta"));
			Scene.Prefab(line);
			Obj("tabellone", null, 30, 10, 0).Add<sc_tabellone>(t => { t.scritta = line; t.scritte = new GameObject[4]; t.titolo = Obj("titolo", null, 30, 10, 0).transform; t.interlinea = 1; t.daiAggiorna = true; });
		}

		static tk2dTextMesh Text(string name, Transform parent, float y)
		{
			return Obj(name, parent, 0, y, -1).Add<tk2dTextMesh>();
		}

		// a car: its renderer, the driving and broadcast scripts, its paint and photo, its network
		// view, and the nickname pin with the label that follows it on screen
		static GameObject Car(string name, bool bot, GameObject carrozziere)
		{
			var car = Obj(name);
			car.tag = "cars";
			car.Add<MeshRenderer>(r => r.sharedMaterial = Mat(name));
			car.Add<PhotonView>();
			car.Add<sc_car>(c => c.bot = bot);
			car.Add<sc_car_broadcast>();
			car.Add<sc_change_color>(c => c.carrozziere = carrozziere);
			car.Add<sc_FB_texture>(f => f.FB_foto = Tex());
			var pin = Obj("pinNickname", car.transform, 0, 2, 0);
			pin.Add<sc_lookat_nickname>(l => l.taraturaLookAt = Vector3.up);
			var label = Obj("labelNickname", car.transform);
			label.Add<tk2dTextMesh>();
			label.Add<sc_world_to_celegui>(w => w.pinNickname = pin.transform);
			return car;
		}
	}
}
