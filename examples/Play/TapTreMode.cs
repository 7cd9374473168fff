// Mode "taptre": sc_mainframe_taptre with its state machine sc_state_machine on
// "_main_state_machine": the camera, the wakeup object with its big plane and point prefabs, the
// menus (each an sc_button_manager whose buttons carry sc_button_pressed and
// sc_button_state_machine_old), the texts, the chart, the three creatures, the dragon, the
// background, ztools, talkHome, revMob, ciccio, the photo objects and the state label.
using System.Collections.Generic;
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static class TapTreMode
	{
		// where sc_talk_home posts: the GAMES_SPIA_URL setting, else this machine
		public static string SpiaUrl = System.Environment.GetEnvironmentVariable("GAMES_SPIA_URL") ?? "http://localhost:8765/spia";

		/// <summary>
		/// Each call makes a fresh 1×1 texture, so fields given Tex() in separate calls never share
		/// one.
		/// </summary>
		static Texture Tex() { return new Texture2D(1, 1); }

		/// <summary>
		/// Order matters: the Scene.Find calls below see only objects already built, so the menus
		/// come before the option texts and before the state machine that look buttons up by name.
		/// </summary>
		public static void Build()
		{
			var cam = Cam("Main Camera", null, 0, 0, -10, 0, "MainCamera");
			cam.orthographic = true; cam.orthographicSize = 5; cam.nearClipPlane = 3.96f;

			// the wakeup object: a big plane in front of the camera, rays to its corners
			var plane = Box("bigPlane", null, 0, 0, 0, 100, 100, 0.1f);
			// A kinematic body without gravity keeps the plane where it is placed.
			plane.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			var point = Obj("point");
			Scene.Prefab(plane); Scene.Prefab(point);
			Obj("wakeup").Add<sc_wakeup_celegui>(w => { w.camera = cam; w.bigPlanePrefab = plane; w.point = point; w.distanzaBigPlane = 10; });
			var buttonBoss = Obj("buttonBoss");
			Obj("ztools").Add<sc_tools>(t => t.buttonBoss = buttonBoss);

			var sm = Obj("_main_state_machine");
			var mainframe = Obj("mainframe");
			// x 100 is where Menu and Text also park their objects, away from the main camera at x
			// 0.
			var aDestra = Obj("aDestra", null, 100, 0, 0);

			// the menus: each button moves the state machine to its state
			var menus = new GameObject[14];
			// Each menu's index in this array is the slot sc_state_machine receives it in. After
			// the name come pairs of button name and state number: button_yes moves to -13 and
			// button_no to -12.
			menus[0] = Menu("menu_camera", cam, "button_yes", -13, "button_no", -12);
			menus[1] = Menu("menu_main", cam, "button_01_Play", 10, "button_02_Options", 200, "button_03_HowTo", 300, "button_04_Credits", 600, "button_05_News", 500, "button_06_Chart", 400);
			menus[2] = Menu("menu_options", cam, "button_07_Music", 220, "button_08_Camera", 230, "button_back_options", -10);
			menus[3] = Menu("menu_howto", cam, "button_back_howto", -10);
			menus[4] = Menu("menu_credits", cam, "button_back_credits", -10);
			menus[5] = Menu("menu_news_top", cam, "button_news_close", 507);
			menus[6] = Menu("menu_news", cam, "button_news_link", 520, "button_news_back", 507);
			// With no pairs, this menu gets an empty button array and an altezza of 0.
			menus[7] = Menu("menu_more", cam);
			menus[8] = Menu("menu_photo", cam, "button_retake", 3030, "button_flip", 3040, "button_share", 4000, "button_photo_chart", 400);
			menus[9] = Menu("menu_chart", cam, "button_chart_continue", 420);
			menus[10] = Menu("menu_game", cam, "button_pause", 90);
			menus[11] = Menu("menu_pause", cam, "button_resume", 120, "button_quit", 110);
			menus[12] = Menu("menu_share_top", cam, "button_share_back", 3000);
			menus[13] = Menu("menu_share", cam, "button_facebook", 4300, "button_twitter", 4400);
			// Runs after the menus so that Scene.Find sees the two option buttons; each text sits
			// 0.1 in front of its button.
			foreach (var b in new[] { "button_07_Music", "button_08_Camera" })
				Obj("text", Scene.Find(b).transform, 0, 0, -0.1f).Add<TextMesh>();

			// the texts, fitted by sc_wrap_text
			var camActivation = Text("camActivation", "_CAMERA_QUESTION", false);
			var howTo = Text("howToPlayText", "_HOW_TO_PLAY", false);
			var credits = Text("creditsText", "_CREDITS", false);
			var finali = Obj("punteggiFinaliText");
			var puntiFinali = Obj("puntiFinali", finali.transform);
			puntiFinali.Add<TextMesh>();
			// Box gives these panels a BoxCollider, which is destroyed right away so that only
			// their shape and sc_dim remain.
			var news = Box("pannelloNews", null, 100, 0, 0, 8, 4, 0.1f); news.Add<sc_dim>();
			var share = Box("pannelloFotoShare", null, 100, 0, 0, 8, 4, 0.1f); share.Add<sc_dim>();
			Object.Destroy(news.GetComponent<BoxCollider>()); Object.Destroy(share.GetComponent<BoxCollider>());

			// the chart: ten elements under the pin, each slot a material
			var chart = Obj("chartManager");
			var pin = Obj("pinChart", chart.transform);
			var element = Obj("chartElement", chart.transform);
			element.Add<MeshRenderer>(r => r.sharedMaterial = Mat("chartElement"));
			var chartMaterials = new Material[10];
			// Ten materials, chart_0 to chart_9, one per chart slot, matching the ten entries of
			// the ranking arrays given to the state machine.
			for (int i = 0; i < 10; i++) chartMaterials[i] = Mat("chart_" + i);
			var textureNulla = Tex();
			chart.Add<sc_chart_manager>(c =>
			{
				c.prefabChartElement = element; c.pinChart = pin; c.chartMaterials = chartMaterials; c.textureNulla = textureNulla;
				// Starts disabled, like the ciccio controller; the state machine is given both
				// objects.
				c.stepDistance = 0.8f; c.altoDiscance = 0.5f; c.pinChartRescale = 1; c.enabled = false;
			});

			// the photo objects and the character that counts down to the snapshot
			var ciccio = Obj("ciccio");
			var conta = Obj("conta", ciccio.transform).Add<TextMesh>();
			ciccio.Add<sc_ciccio_controller>(c => { c.stateMachine = sm; c.conta = conta; c.enabled = false; });
			ciccio.SetActive(false);
			var foto = Obj("fotoSviluppo", null, 0, 0, -1);
			foto.Add<MeshRenderer>(r => r.sharedMaterial = Mat("foto"));
			foto.Add<Animation>(a => a.AddClip(AnimationClip.Of("sviluppa_foto", 3), "sviluppa_foto"));
			// The click is set up once and registered with Scene.Prefab; it carries its own sound
			// and removes itself after 0.5 s.
			var click = Obj("cameraClick");
			click.Sound("click", 0.3f, true);
			click.Add<destroyThisTimed>(d => d.destroyTime = 0.5f);
			Scene.Prefab(click);
			var materialScore = new Material[10];
			for (int i = 0; i < 10; i++) materialScore[i] = Mat("score_" + i);

			var talkHome = Obj("talkHome");
			// The version string keeps its trailing space. urlSpia comes from SpiaUrl, which reads
			// the environment only once, when TapTreMode is initialised.
			talkHome.Add<sc_talk_home>(t => { t.version = "taptre 1.0 "; t.materialNews = Mat("news"); t.newsTexture = Tex(); t.newsURL = "http://www.studio.example/news"; t.urlSpia = SpiaUrl; });
			var revMob = Obj("revMob");
			revMob.Add<sc_revmob_cele>();

			var logo = Obj("logo");
			// Added after every object it references exists; button_twitter and button_facebook
			// are found by name from menu_share.
			sm.Add<sc_state_machine>(s =>
			{
				s.mainCamera = cam; s.fotoSviluppo = foto; s.buttonTwitter = Scene.Find("button_twitter"); s.buttonFacebook = Scene.Find("button_facebook");
				s.camScattoPos = new Vector3(0, 0, -10); s.camScattoRot = Vector3.zero;
				s.ciccio = ciccio; s.cameraClick = click; s.mainframe = mainframe; s.logo = logo; s.menus = menus;
				s.wakeup = Scene.Find("wakeup"); s.howToPlayText = howTo; s.punteggiFinaliText = finali; s.creditsText = credits;
				s.pannelloNews = news; s.pannelloFotoShare = share; s.camActivation = camActivation; s.chartManager = chart;
				s.playHavenMoreGames = Obj("playHavenMoreGames"); s.revMob = revMob; s.playHavenAfterChart = Obj("playHavenAfterChart"); s.talkHome = talkHome;
				// classificaLength 10 matches the ten slots of idFoto and classificaPunti.
				s.aDestra = aDestra.transform; s.classificaLength = 10; s.fotoVuota = Tex(); s.idFoto = new int[10]; s.classificaPunti = new int[10];
				s.materialScore = materialScore; s.materialFoto = Mat("materialFoto"); s.fotofli = Obj("fotofli");
				s.cameraSalvaFoto = Cam("cameraSalvaFoto", null, 0, 0, -10, 0).gameObject;
			});
			// With orthographicSize 5 and the camera at y 0, the view spans y -5 to 5, so at y 4.5
			// the label sits just inside the top-left; it is found back by name to attach the
			// display.
			Obj("stato_display", null, -6, 4.5f, -1).Add<TextMesh>();
			Scene.Find("stato_display").Add<sc_stato_display>(d => d.stateMachine = sm);

			// the round: three creatures with their labels, eggs and spiders
			var t = new Transform[3]; var bala = new Transform[3]; var np = new GameObject[3]; var egg = new GameObject[3];
			var paletto = new GameObject[3]; var spider = new Transform[3]; var spiderMesh = new GameObject[3];
			string[] names = { "uno", "due", "tre" };
			// Creature i stands at x -2 + 2i, so uno, due and tre are at -2, 0 and 2, at z -5 and
			// half scale; every other part hangs under its creature.
			for (int i = 0; i < 3; i++)
			{
				t[i] = Obj("t_" + names[i], null, -2 + 2 * i, 0, -5).transform;
				t[i].localScale = new Vector3(0.5f, 0.5f, 0.5f);
				bala[i] = Obj("bala_" + names[i], t[i]).transform;
				bala[i].gameObject.Add<MeshRenderer>(r => r.sharedMaterial = Mat("bala"));
				np[i] = Obj("np_" + names[i], t[i], 0, 0, -0.1f);
				np[i].Add<TextMesh>();
				egg[i] = Obj("egg_" + names[i], t[i]);
				paletto[i] = Obj("eggPaletto_" + names[i], t[i]);
				spider[i] = Obj("spider_" + names[i], t[i]).transform;
				spiderMesh[i] = Obj("spiderMesh_" + names[i], spider[i]);
				spiderMesh[i].Add<Animation>(a => { a.wrapMode = WrapMode.Loop; a.AddClip(AnimationClip.Of("Spider_run", 1), "Spider_run"); });
			}
			var punti = Obj("punti");
			punti.Add<tk2dTextMesh>();
			var puntix = Obj("puntiPrefab");
			Obj("text", puntix.transform).Add<TextMesh>();
			puntix.Add<sc_puntix>();
			var round = Obj("roundPrefab");
			Obj("text", round.transform).Add<TextMesh>();
			// The round prefab matches the puntix prefab but has vita set to 2 and its own text
			// child.
			round.Add<sc_puntix>(p => p.vita = 2);
			Scene.Prefab(puntix); Scene.Prefab(round);
			var dragon = Obj("dragon");
			var jaw = Obj("jaw", dragon.transform);
			var fire = Obj("fire", dragon.transform);
			// Fire starts hidden inside a dragon that is itself inactive.
			fire.SetActive(false);
			dragon.Add<sc_jaw_manager>(j => { j.jaw = jaw.transform; j.fire = fire; });
			dragon.SetActive(false);
			// The background sits at z 5, farther from the camera than everything else, and turns
			// at speed 10.
			var fondo = Obj("fondo", null, 0, 0, 5);
			fondo.Add<MeshRenderer>(r => r.sharedMaterial = Mat("fondoNormale"));
			fondo.Add<sc_rotare_sol_levante>(r => r.speed = 10);
			var loops = new AudioClip[9];
			// Nine loops, loop_0 to loop_8, the same count as arraNove and sei.
			for (int i = 0; i < 9; i++) loops[i] = Clip("loop_" + i, 20);
			mainframe.Add<AudioSource>(a => a.playOnAwake = false);
			mainframe.Add<sc_mainframe_taptre>(m =>
			{
				m.stateMachine = sm; m.pavimento = Obj("pavimento").transform; m.guiSkin = new GUISkin();
				// The chained assignment gives all five fields one shared texture.
				m.crocino = m.rossoBar = m.verdeBar = m.cuoricino = m.bomb = Tex();
				m.bordinoSu = 60; m.cuoricinoLarge = 30; m.bombLarge = 40; m.altezzaBar = 10; m.pixelCrocino = 20;
				m.punti = punti; m.puntiPrefab = puntix; m.roundPrefab = round; m.arraNove = new int[9]; m.sei = new int[9];
				m.loopAudio = loops; m.pitch = 1; m.matTriangolo = Mat("triangolo");
				m.roundMarker = Obj("roundMarker", null, 0, 2, -2).transform; m.levelMarker = Obj("levelMarker", null, 0, 1, -2).transform;
				m.soundRiparte = Effect("soundRiparte"); m.scoppio = Effect("scoppio"); m.cerchioWrong = Effect("cerchioWrong");
				m.cerchioPreso = Effect("cerchioPreso"); m.soundSbaglio = Effect("soundSbaglio");
				m.colorUno = Color.red; m.colorDue = Color.green; m.colorTre = Color.blue;
				m.materialUno = Mat("uno"); m.materialDue = Mat("due"); m.materialTre = Mat("tre");
				m.npUno = np[0]; m.npDue = np[1]; m.npTre = np[2];
				m.eggUno = egg[0]; m.eggDue = egg[1]; m.eggTre = egg[2];
				m.eggPalettoUno = paletto[0]; m.eggPalettoDue = paletto[1]; m.eggPalettoTre = paletto[2];
				m.puntiFinali = puntiFinali; m.dragon = dragon; m.dragonTitolo = Obj("dragonTitolo");
				m.tUno = t[0]; m.tDue = t[1]; m.tTre = t[2]; m.balaUno = bala[0]; m.balaDue = bala[1]; m.balaTre = bala[2];
				m.delay = 1; m.viteIniziali = 3; m.tolleranzaTap = 60; m.tolleranzaDistanzaTraPalline = 100;
				m.timeCambioDir = 3; m.tempoFesteggiamenti = 1; m.tempoFestaBonus = 2; m.speedMin = 0.5f; m.speedMax = 1;
				m.incrementoSpeed = 0.1f; m.incrementoIncrementoSpeed = 0.05f; m.parametroDiminuzione = 1.05f;
				m.xBase = 1024; m.yBase = 768; m.speedFondoIniziale = 10; m.speedFondoParametro = 30; m.fondo = fondo;
				m.fondoNormale = Mat("fondoNormale"); m.fondoBonus = Mat("fondoBonus");
				m.spiderUno = spider[0]; m.spiderDue = spider[1]; m.spiderTre = spider[2];
				m.spiderUnoMesh = spiderMesh[0]; m.spiderDueMesh = spiderMesh[1]; m.spiderTreMesh = spiderMesh[2];
			});
		}

		// a menu of buttons in a column, each pressed through the menu's sc_button_manager
		static GameObject Menu(string name, Camera cam, params object[] buttonStates)
		{
			// buttonStates must be pairs of a string and a boxed int: an odd count runs past the
			// end, and any other number type fails the int cast.
			var menu = Obj(name, null, 100, 0, 0);
			var buttons = new List<GameObject>();
			for (int i = 0; i < buttonStates.Length; i += 2)
			{
				// Buttons stack downward 1.2 apart, so menu_main's six sit at y 0 down to -6.0 and
				// its altezza is 7.2.
				var b = Box((string)buttonStates[i], menu.transform, 0, -1.2f * (i / 2), -1, 3, 1, 0.2f);
				b.Add<sc_button_pressed>();
				// The state is copied into a local declared inside the loop so that each lambda
				// keeps its own number; capturing the shared for variable i would not.
				int stato = (int)buttonStates[i + 1];
				b.Add<sc_button_state_machine_old>(s => s.stato = stato);
				buttons.Add(b);
			}
			menu.Add<sc_button_manager>(m => { m.buttons = buttons.ToArray(); m.cam = cam; m.altezza = 1.2f * buttons.Count; });
			return menu;
		}

		static GameObject Text(string name, string key, bool scale)
		{
			var g = Obj(name, null, 100, 0, 0);
			g.Add<TextMesh>(); g.Add<MeshRenderer>();
			// Both text and textMeshz point at the same object, which carries the TextMesh.
			g.Add<sc_wrap_text>(w => { w.languageGet = key; w.scaleText = scale; w.text = g; w.textMeshz = g; });
			return g;
		}

		// a sound or mark that goes by itself
		static GameObject Effect(string name)
		{
			// Each call adds a new prefab of that name, with its sound, a material of the same
			// name and a 0.5 s self-destruct.
			var g = Obj(name);
			g.Sound(name, 0.5f, true);
			g.Add<MeshRenderer>(r => r.sharedMaterial = Mat(name));
			g.Add<destroyThisTimed>(d => d.destroyTime = 0.5f);
			return Scene.Prefab(g);
		}
	}
}
