// Mode "taptre": the menus, a round, the progress through rounds and levels, pause, the chart with
// its photo flow, the share panel, and the scripts beside them.
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play.Host;

namespace Games.Tests
{
	public class TapTreTests : Rig
	{
		/// <summary>
		/// Seed 7 fixes the cell draws, and the 0.2 s run lets the menu settle.
		/// </summary>
		public TapTreTests() { Random.seed = 7; Load("taptre"); Run(0.2f); }

		static sc_state_machine Sm { get { return Get<sc_state_machine>("_main_state_machine"); } }
		static sc_mainframe_taptre Mf { get { return Get<sc_mainframe_taptre>("mainframe"); } }
		/// <summary>
		/// viteRimaste is private, so it is read through Private.Field.
		/// </summary>
		static int Lives { get { return Mf.Field<int>("viteRimaste"); } }
		static string Label(string n) { return Get<TextMesh>("np_" + n).text; }
		static void Press(string button) { Do("tap " + button); Run(0.3f); }
		static void Start() { Press("button_01_Play"); Run(0.2f); }
		/// <summary>
		/// Tapping uno, due and tre in that order completes one step without losing a life.
		/// </summary>
		static void TapAll() { Do("tap t_uno"); Do("tap t_due"); Do("tap t_tre"); }

		[Fact]
		public void MenuIsLaidOutAndItsButtonsReachEachScreen()
		{
			Assert.Equal(0, Sm.stato);
			Assert.Equal(Scene.Find("center").transform.position, Scene.Find("menu_main").transform.position);
			Assert.True(Get<sc_button_manager>("menu_main").enabled);

			// Options is stato 210. Its toggles change their labels and set the mainframe volume
			// and the VoglioLaCamera pref to 0, and escape returns to 0.
			Press("button_02_Options");
			Assert.Equal(210, Sm.stato);
			Assert.Equal("Music: on", Scene.Find("button_07_Music").transform.Find("text").GetComponent<TextMesh>().text);
			Press("button_07_Music");
			Assert.Equal("Music: off", Scene.Find("button_07_Music").transform.Find("text").GetComponent<TextMesh>().text);
			Assert.Equal(0f, Get<AudioSource>("mainframe").volume);
			Assert.Equal("Camera: on", Scene.Find("button_08_Camera").transform.Find("text").GetComponent<TextMesh>().text);
			Press("button_08_Camera");
			Assert.Equal("Camera: off", Scene.Find("button_08_Camera").transform.Find("text").GetComponent<TextMesh>().text);
			Assert.Equal(0, PlayerPrefs.GetInt("VoglioLaCamera"));
			Do("key escape"); Run(0.1f);
			Assert.Equal(0, Sm.stato);

			Press("button_03_HowTo");
			Assert.Equal(310, Sm.stato);
			// The howto buttons sit under the text: the text's y, minus half its altezza, minus
			// half the menu's altezza.
			Assert.Equal(Scene.Find("howToPlayText").transform.position.y - Get<sc_wrap_text>("howToPlayText").altezza / 2f - Get<sc_button_manager>("menu_howto").altezza / 2f, Scene.Find("menu_howto").transform.position.y, 3);
			Press("button_back_howto");
			Press("button_04_Credits");
			Assert.Equal(610, Sm.stato);
			float credits = Get<sc_wrap_text>("creditsText").altezza;
			Assert.NotEqual(Get<sc_wrap_text>("howToPlayText").altezza, credits);
			// The credits layout starts at top, the centerUp y minus altezzaMax*0.01. For example,
			// with top 5, credits 2 and a menu of 1, the text sits at 4 and the menu at 2.5.
			float top = Scene.Find("centerUp").transform.position.y - Get<sc_wakeup_celegui>("wakeup").altezzaMax * 0.01f;
			Assert.Equal(top - credits / 2f, Scene.Find("creditsText").transform.position.y, 3);
			Assert.Equal(top - credits - Get<sc_button_manager>("menu_credits").altezza / 2f, Scene.Find("menu_credits").transform.position.y, 3);
			Do("key escape"); Run(0.1f);

			// News is stato 505 and shows a full-screen ad. Its link button opens the news URL,
			// the first escape returns to 0, and a second one quits.
			Press("button_05_News");
			Assert.Equal(505, Sm.stato);
			Assert.Contains("RevMob: full-screen ad shown", Log);
			Press("button_news_link");
			Assert.Contains("OpenURL http://www.studio.example/news", Log);
			Do("key escape"); Run(0.1f);
			Assert.Equal(0, Sm.stato);
			Do("key escape");
			Assert.True(Scene.Quit);
		}

		[Fact]
		public void CameraQuestionComesFirstWhenTheCameraIsOff()
		{
			// With PartiteGiocate at 3 and the camera pref off, a reload starts at stato -15 with
			// the camera question. Yes stores 1 and goes to the menu.
			PlayerPrefs.SetInt("PartiteGiocate", 3);
			PlayerPrefs.SetInt("VoglioLaCamera", 0);
			Load("taptre"); Run(0.2f);
			Assert.Equal(-15, Sm.stato);
			Assert.True(Get<sc_button_manager>("menu_camera").enabled);
			Press("button_yes");
			Assert.Equal(0, Sm.stato);
			Assert.Equal(1, PlayerPrefs.GetInt("VoglioLaCamera"));
		}

		[Fact]
		public void ARoundScoresTapsInOrderByCloseness()
		{
			Start();
			Assert.Equal(20, Sm.stato);
			var cells = Mf.arraNove.Take(3).ToArray();
			Assert.Equal(3, cells.Distinct().Count());
			// arraNove is a shuffle of 0..8, and its first three cells are distinct.
			Assert.Equal(Enumerable.Range(0, 9), Mf.arraNove.OrderBy(x => x));

			// out of order: a life, then no more within delay
			Do("tap t_due"); Do("tap t_tre");
			// Lives go from 3 to 2 on the first wrong tap, and then from 2 to 1 on a wrong tap
			// after 1.1 s.
			Assert.Equal(2, Lives);
			Run(1.1f);
			Do("tap t_tre");
			Assert.Equal(1, Lives);

			Do("tap t_uno");
			// A correct tap on the centre scores 90 to 100. A tap 30 pixels off t_due adds only 35
			// to 70 and sets cliccatoDue.
			Assert.InRange(Mf.puntiTot, 90, 100);
			var off = ScreenPoint("t_due") + new Vector3(30, 0, 0);
			Click(off);
			Assert.InRange(Mf.puntiTot - 90, 35, 70);
			Assert.True(Mf.Field<bool>("cliccatoDue"));
		}

		[Fact]
		public void UnfinishedCreaturesGetNewTargetsAndCrowdedOnesArePushedApart()
		{
			Start();
			var target = Mf.Field<Vector3>("vittorioUno");
			// After 3.2 s without taps, vittorioUno holds a new target.
			Run(3.2f);
			Assert.NotEqual(target, Mf.Field<Vector3>("vittorioUno"));

			// Putting uno on top of due pushes their tony positions more than 1 apart within 0.05
			// s.
			Mf.tUno.position = Mf.tDue.position;
			Mf.Field("vittorioUno", Mf.tUno.position);
			Run(0.05f);
			Assert.True(Vector2.Distance(Mf.Field<Vector2>("tonyUno"), Mf.Field<Vector2>("tonyDue")) > 1);
		}

		[Fact]
		public void ThreeStepsGiveTheBonusThenTheNextRoundSmaller()
		{
			Start();
			var scale = Mf.tUno.localScale.x;
			// The test waits 1.2 s between steps but only 0.1 s after the last, to catch stato 30
			// with the pitch above 2, the dragon and the fire.
			for (int s = 0; s < 3; s++) { TapAll(); Run(s < 2 ? 1.2f : 0.1f); }
			Assert.Equal(30, Mf.stato);
			Assert.True(Get<AudioSource>("mainframe").pitch > 2);
			Assert.True(Scene.Find("dragon").activeSelf);
			Assert.True(Scene.Find("fire").activeSelf);
			int before = Mf.puntiTot;
			Run(0.5f);
			int ramp = Mf.Field<int>("puntiRampa");
			// After 0.5 s puntiRampa lies strictly between the old total and old total plus bonus,
			// so the bonus is still counting up.
			Assert.InRange(ramp, before + 1, before + Mf.Field<int>("bonus") - 1);
			Run(3f);
			Assert.True(Mf.puntiTot > before);
			Assert.False(Scene.Find("dragon").activeSelf);
			// The round index starts at 0, so round 1 is labelled "Round 2". The creatures are
			// also smaller than before.
			Assert.Equal(1, Mf.Field<int>("round"));
			Assert.True(Mf.tUno.localScale.x < scale);
			Assert.Contains(Object.FindObjectsOfType<sc_puntix>(), p => p.puntix == "Round 2");
		}

		[Fact]
		public void NineRoundsRaiseTheLevelAndItsLabels()
		{
			Start();
			// With round at 8, the next round completed is the ninth and raises the level. Level 2
			// labels are ascending integers.
			Mf.Field("round", 8);
			for (int s = 0; s < 3; s++) { TapAll(); Run(s < 2 ? 1.2f : 4f); }
			Assert.Equal(2, Mf.Field<int>("level"));
			var n = new[] { Label("uno"), Label("due"), Label("tre") }.Select(int.Parse).ToArray();
			Assert.True(n[0] < n[1] && n[1] < n[2]);

			Mf.Field("round", 8);
			for (int s = 0; s < 3; s++) { TapAll(); Run(s < 2 ? 1.2f : 4f); }
			Assert.Equal(3, Mf.Field<int>("level"));
			// the products ascend from Uno to Tre in every step of level 3, draw after draw
			for (int r = 0; r < 9; r++)
			{
				// Each of the nine rounds is reseeded so that the level 3 "a x b" labels are
				// checked over different draws. Lives stay at 3 throughout.
				Random.seed = 100 + r;
				for (int s = 0; s < 3; s++)
				{
					var labels = new[] { Label("uno"), Label("due"), Label("tre") };
					var p = labels.Select(l => l.Split('x').Select(int.Parse).Aggregate((a, b) => a * b)).ToArray();
					Assert.True(p[0] <= p[1] && p[1] <= p[2], string.Join(" ", labels));
					TapAll(); Run(s < 2 ? 1.2f : 4f);
				}
			}
			Assert.Equal(3, Lives);
		}

		[Fact]
		public void MusicEndingFailsTheRoundAndNoLivesEndTheGame()
		{
			Start();
			// When the music ends at about 20 s, the round fails: lives drop to 2 and round stays
			// 0. Forty more seconds use up the rest, giving stato 400 or above and a final score
			// of "0".
			Run(20.5f);
			Assert.Equal(2, Lives);
			Assert.Equal(0, Mf.Field<int>("round"));
			Assert.True(Get<AudioSource>("mainframe").isPlaying);
			Run(40.5f);
			Assert.True(Sm.stato >= 400);
			Assert.Equal(0, Mf.stato);
			Assert.Equal("0", Get<TextMesh>("puntiFinali").text);
		}

		[Fact]
		public void PauseFreezesTheRoundWithoutLosingLives()
		{
			Start();
			// Pause is stato 100 with timeScale 0, and 25 s pass with no life lost and no
			// movement. Escape resumes at 20.
			Press("button_pause");
			Assert.Equal(100, Sm.stato);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0, Mf.stato);
			var at = Mf.tUno.position;
			Run(25f);
			Assert.Equal(3, Lives);
			Assert.Equal(at, Mf.tUno.position);
			Do("key escape"); Run(0.1f);
			Assert.Equal(20, Sm.stato);
			Assert.Equal(1f, Time.timeScale);
			Assert.NotEqual(0, Mf.stato);
			Assert.True(Get<AudioSource>("mainframe").isPlaying);

			Do("key escape"); Run(0.1f);
			Assert.Equal(100, Sm.stato);
			// From pause, stato 110 goes back to menu 0, stops the music and parks tUno at (20,
			// 20, 20). A new start begins from 0 points.
			Sm.stato = 110; Run(0.1f);
			Assert.Equal(0, Sm.stato);
			Assert.False(Get<AudioSource>("mainframe").isPlaying);
			Assert.Equal(new Vector3(20, 20, 20), Mf.tUno.position);
			Start();
			Assert.Equal(0, Mf.puntiTot);
		}

		[Fact]
		public void GameOverEntersTheChartTakesThePhotoAndShowsIt()
		{
			PlayerPrefs.SetInt("PlayerScore0", 50);
			PlayerPrefs.SetInt("PlayerFoto0", 9);
			Start();
			Do("tap t_uno");
			Mf.stato = 300;
			Run(0.2f);
			// The new higher score takes slot 0 with a new photo id, and the seeded 50 with photo
			// 9 shifts to slot 1. The photo state 2210 writes id.png within 6 s and reaches 3010
			// after 4.5 s more.
			Assert.True(PlayerPrefs.GetInt("PlayerScore0") > 50);
			Assert.Equal(50, PlayerPrefs.GetInt("PlayerScore1"));
			Assert.Equal(9, PlayerPrefs.GetInt("PlayerFoto1"));
			int id = PlayerPrefs.GetInt("PlayerFoto0");
			Assert.Equal(2210, Sm.stato);
			Run(6f);
			Assert.True(File.Exists(Path.Combine(dataPath, id + ".png")));
			Run(4.5f);
			Assert.Equal(3010, Sm.stato);

			Press("button_photo_chart");
			Run(0.5f);
			Assert.Equal(410, Sm.stato);
			Assert.Equal(128, Sm.materialScore[0].mainTexture.width);
			// Slot 1's photo id 9 has no file in the new data folder, and it shows fotoVuota.
			Assert.Same(Sm.fotoVuota, Sm.materialScore[1].mainTexture);
			// the chart manager's slots: the saved photo, textureNulla for the empty ones
			var chart = Get<sc_chart_manager>("chartManager");
			Assert.Equal(10, Scene.Find("pinChart").transform.childCount);
			Assert.Equal(128, chart.chartMaterials[0].mainTexture.width);
			Assert.Same(chart.textureNulla, chart.chartMaterials[2].mainTexture);
			var first = chart.chartElements[0];
			// Setting riprova rebuilds the chart: the old first element compares false as
			// destroyed, and there are still ten children.
			chart.riprova = true;
			Run(0.1f);
			Assert.False(first);
			Assert.Equal(10, Scene.Find("pinChart").transform.childCount);
			// Continuing from here shows no ad and returns to menu 0 within 2.1 s. Going from 400
			// to 420 does show one.
			Press("button_chart_continue");
			Assert.DoesNotContain("full-screen ad shown", Log);
			Run(2.1f);
			Assert.Equal(0, Sm.stato);
			Sm.stato = 400; Run(0.2f);
			Sm.stato = 420; Run(0.5f);
			Assert.Contains("full-screen ad shown", Log);
		}

		[Fact]
		public void ShareSavesTheScreenshotAndLoadsItIntoThePanel()
		{
			// webcamTexture is set through reflection. By 3 s, stato 4000 has saved Screenshot.png
			// and reached 4250, and the panel texture is screen-wide.
			Sm.Field("webcamTexture", new WebCamTexture());
			Sm.stato = 4000;
			Run(3f);
			Assert.True(File.Exists(Path.Combine(dataPath, "Screenshot.png")));
			Assert.Equal(4250, Sm.stato);
			Assert.Equal(Screen.width, Get<Renderer>("pannelloFotoShare").material.mainTexture.width);
			Assert.True(Get<sc_button_manager>("menu_share").enabled);
		}

		[Fact]
		public void TalkHomePostsVersionAndGamesPlayed()
		{
			var listener = new HttpListener();
			// The port is 20000 plus the process id modulo 20000, so it falls between 20000 and
			// 39999.
			int port = 20000 + System.Environment.ProcessId % 20000;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			string body = null;
			// The listener serves exactly one request, keeps its body and answers "ok". SpiaUrl is
			// restored in the finally block even if loading throws.
			var served = Task.Run(() =>
			{
				var c = listener.GetContext();
				body = new StreamReader(c.Request.InputStream).ReadToEnd();
				var b = Encoding.UTF8.GetBytes("ok");
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			});
			global::Play.TapTreMode.SpiaUrl = "http://127.0.0.1:" + port + "/spia";
			try
			{
				Load("taptre");
				for (int i = 0; i < 100 && !Log.Contains("WWW Ok"); i++) { System.Threading.Thread.Sleep(20); Scene.Step(); }
			}
			finally { listener.Stop(); global::Play.TapTreMode.SpiaUrl = "http://localhost:8765/spia"; }
			// The body is a URL-encoded form with the single field mex, carrying the version and
			// the games-played count.
			Assert.Equal("mex=taptre%201.0%20par%3A1", body);
			Assert.Contains("*****************WWW Ok!: ok", Log);
		}

		[Fact]
		public void WrapTextFitsTheWakeupWidthAndTheStateIsShown()
		{
			float limit = Get<sc_wakeup_celegui>("wakeup").larghezzaMax * 0.9f;
			var how = Get<TextMesh>("howToPlayText");
			Assert.Contains("\n", how.text);
			// Each wrapped line, trimmed, at 0.65 per character, must fit 90% of larghezzaMax plus
			// about one character. Apart from spaces and breaks, the text matches the language
			// string.
			Assert.All(how.text.Split('\n'), l => Assert.True(l.Trim().Length * 0.65f <= limit + 0.65f * 1.01f));
			Assert.Equal(Language.Get("_HOW_TO_PLAY").Replace(" ", ""), how.text.Replace("\n", "").Replace(" ", ""));

			var g = new GameObject("fit");
			g.AddComponent<TextMesh>();
			g.AddComponent<MeshRenderer>();
			var w = g.AddComponent<sc_wrap_text>();
			// With scaleText set, the credits font shrinks below 13 until the width is within 110%
			// of the limit.
			w.languageGet = "_CREDITS"; w.scaleText = true; w.text = g; w.textMeshz = g;
			Run(0.05f);
			Assert.Empty(Scene.errors);
			Assert.True(g.GetComponent<TextMesh>().fontSize < 13);
			Assert.True(w.larghezza <= limit * 1.1f);
			// a text too long for any font size stops at size 1
			var g2 = new GameObject("fit2");
			g2.AddComponent<TextMesh>();
			g2.AddComponent<MeshRenderer>();
			var w2 = g2.AddComponent<sc_wrap_text>();
			// The string is limit*40+1 W's long, so a limit of 9 gives 361 characters.
			w2.languageGet = new string('W', (int)(limit * 40) + 1); w2.scaleText = true; w2.text = g2; w2.textMeshz = g2;
			Run(0.05f);
			Assert.Equal(1, g2.GetComponent<TextMesh>().fontSize);

			Assert.Equal("0", Get<TextMesh>("stato_display").text);
		}
	}
}
