// Mode "truck": the tutorial, driving, the run and its fuel, the stops, the tile puzzle and the
// buttons.
using System.Linq;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;
using static Play.Host;

namespace Games.Tests
{
	/// <summary>
	/// Every fact gets a fresh instance, so each one starts from the constructor's seeded and
	/// loaded "truck" scene rather than from another test's leftovers.
	/// </summary>
	public class TruckTests : Rig
	{
		/// <summary>
		/// Setting Random.seed to 3 before loading makes the scene's random choices repeat from run
		/// to run, and the single Scene.Step lets the loaded objects run a first frame before a
		/// test acts.
		/// </summary>
		public TruckTests() { Random.seed = 3; Load("truck"); Scene.Step(); }

		/// <summary>
		/// These lookups run on every access, so they always return the live component; Sm and Tut
		/// both read the "_main_state_machine" object.
		/// </summary>
		static sc_state_machine_dick Sm { get { return Get<sc_state_machine_dick>("_main_state_machine"); } }
		static sc_tutorial_manager Tut { get { return Get<sc_tutorial_manager>("_main_state_machine"); } }
		static sc_muovi_player Pl { get { return Get<sc_muovi_player>("PLAYER"); } }
		static sc_muovi_tile Tiles { get { return Get<sc_muovi_tile>("tiles_0"); } }
		/// <summary>
		/// activeInHierarchy is false when the object or any parent is inactive, so a hidden parent
		/// also makes its children count as not shown.
		/// </summary>
		static bool Shown(string name) { return Scene.Find(name).activeInHierarchy; }

		/// <summary>
		/// The 5.2 s wait lets tutorial_4 appear (the first fact sees it between 1.1 s and 5.1 s)
		/// before its button is tapped, and the 0.3 s lets the tap take effect.
		/// </summary>
		static void StartPlay() { Run(5.2f); Do("tap button_tutorial"); Run(0.3f); }
		static void ToPuzzle()
		{
			StartPlay();
			// Steps one frame at a time until Sm.stato reaches 1140, capped at 1500 steps so a run
			// that never reaches the puzzle stops looping and fails in the asserts instead of
			// hanging.
			for (int i = 0; i < 1500 && Sm.stato != 1140; i++) Scene.Step();
			Do("tap button_shuffle");
			Run(1.5f);
		}

		[Fact]
		public void TutorialHintsThenItsButtonStartsPlayAndTheFirstSteeringMovesItOn()
		{
			Run(1.1f);
			Assert.True(Shown("tutorial_3"));
			Assert.False(Shown("tutorial_4"));
			Run(4f);
			Assert.True(Shown("tutorial_4"));
			Assert.Equal(50, Sm.stato);
			Do("tap button_tutorial"); Run(0.3f);
			Assert.Equal(410, Tut.stato);
			Assert.Equal(110, Sm.stato);
			Assert.True(Shown("ui_0"));
			Assert.Equal(Scene.Find("upLeft").transform.position, Scene.Find("ui_0").transform.position);
			Assert.False(Shown("tutorial_4"));
			Assert.True(Pl.speed >= Pl.speedMinima);
			Run(1f);
			Assert.True(Shown("tutorial_1") && Shown("tutorial_2"));
			Run(4f);
			Assert.False(Shown("tutorial_1") || Shown("tutorial_2"));

			// Setting both states directly skips the driving needed to reach them; a 0.1 s hold of
			// right must then move the player to 100 and the tutorial to 410.
			Pl.stato = 90; Tut.stato = 300;
			Do("hold right 0.1");
			Assert.Equal(100, Pl.stato);
			Assert.Equal(410, Tut.stato);
		}

		[Fact]
		public void PlayerRunsItsStates()
		{
			StartPlay();
			float s = Pl.speed;
			Run(2f);
			Assert.True(Pl.speed > s);
			float needle = Pl.lancettaPerno.localEulerAngles.z;
			// localEulerAngles.z comes back in 0..360, so readings above 180 are shifted by -360
			// before comparing with -180 * speed / speedMassima; at half the top speed the
			// expected -90 is read as 270 and mapped back to -90.
			Assert.Equal(-180 * Pl.speed / Pl.speedMassima, needle > 180 ? needle - 360 : needle, 1);

			Pl.stato = 90; Run(0.1f);
			Assert.Equal(Pl.speedMassima * Pl.percSpeed, Pl.speed);
			Pl.stato = 250; Run(0.2f);
			// Shortly after state 250 the camera roll sits between 250 and 350 degrees, and state
			// 260 must bring it back to 0 and return the player to 100.
			Assert.InRange(Pl.cam.transform.eulerAngles.z, 250, 350);
			Pl.stato = 260; Run(2f);
			Assert.Equal(100, Pl.stato);
			Assert.Equal(0f, Pl.cam.transform.eulerAngles.z, 2);

			// State 300 must reach 400 with speed 0, and the unchanged z over a further half
			// second shows the truck really stands still.
			Pl.stato = 300; Run(1f);
			Assert.Equal(400, Pl.stato);
			Assert.Equal(0f, Pl.speed);
			float z = Pl.transform.position.z;
			Run(0.5f);
			Assert.Equal(z, Pl.transform.position.z);
			Pl.stato = 500; Run(0.1f);
			Assert.Equal(600, Pl.stato);
			Assert.Equal(0.02f, Pl.speed);
		}

		[Fact]
		public void PlayerSteersFromHeldButtonsOrTheAxisWithinTheRoad()
		{
			StartPlay();
			Input.MoveMouse(ScreenPoint("button_right"));
			Input.Press(KeyCode.Mouse0);
			Run(0.2f);
			Assert.True(Pl.right);
			Assert.True(Pl.transform.position.x > 0);
			Run(5f);
			Assert.Equal(Pl.limiteRight, Pl.transform.position.x);
			Input.Release(KeyCode.Mouse0);
			Run(0.1f);
			Assert.False(Pl.right);
			Do("hold left 6");
			Assert.Equal(Pl.limiteLeft, Pl.transform.position.x);
		}

		[Fact]
		public void TheRunDrainsFuelAndEndsWithTheRecord()
		{
			StartPlay();
			Run(2f);
			float fuel = Sm.fuel;
			Assert.True(fuel < 100);
			// Light intensity follows fuel linearly, so fuel 96 gives 2 * 96 / 100 = 1.92.
			Assert.Equal(2 * fuel / 100, Get<Light>("faroSX").intensity, 3);
			Assert.Equal(0.5f + Pl.speed / 30f, Get<AudioSource>("_main_state_machine").pitch, 2);
			Assert.Equal(Mathf.Round(fuel) + "%", Get<TextMesh>("text_fuel").text);
			Assert.Equal("100", Get<TextMesh>("text_coin").text);
			Assert.Equal(Mathf.Floor(Pl.transform.position.z).ToString(), Get<TextMesh>("text_distance").text);

			// Leaving only 0.01 fuel forces the run to end; ui_20 shows at once, and state 2100
			// arrives after 3 s but by 3.6 s.
			Sm.fuel = 0.01f;
			Run(0.1f);
			Assert.True(Shown("ui_20"));
			Run(3f);
			Assert.NotEqual(2100, Sm.stato);
			Run(0.6f);
			Assert.Equal(2100, Sm.stato);
			// The score is rounded to two decimals, so z 123.456 becomes 12345.6, then 12346, then
			// 123.46.
			float t = Mathf.Round(Pl.transform.position.z * 100) / 100;
			Assert.Equal("Your score is " + t, Get<TextMesh>("text_distance_partita").text);
			Assert.Equal(t, PlayerPrefsObscured.GetFloat("op_distance"));
			Assert.Equal("Record " + t, Get<TextMesh>("text_record_distance").text);
			// The raw PlayerPrefs string stored under "obscured_" plus the Base64 of the key must
			// not contain the score's text, so the record is not kept as plain text.
			Assert.DoesNotContain(PlayerPrefs.GetString("obscured_" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("op_distance"))), t.ToString());

			// State 9000 leads back to 110 within one short step, and restart then refills fuel to
			// 100 and puts the truck back near the start.
			Sm.stato = 9000; Run(0.05f);
			Assert.Equal(110, Sm.stato);
			Do("tap button_restart"); Run(0.3f);
			Assert.Equal(100f, Sm.fuel, 0);
			Assert.True(Pl.transform.position.z < 5);
		}

		[Fact]
		public void AStopOpensThePuzzleAndMovesOn()
		{
			StartPlay();
			// Either 1120 or 1140 means a stop has been reached, and the player must then be
			// between states 300 and 400.
			for (int i = 0; i < 1500 && Sm.stato != 1120 && Sm.stato != 1140; i++) Scene.Step();
			Assert.InRange(Pl.stato, 300, 400);
			Assert.True(Shown("stage_0"));
			Assert.True(Shown("tiles_0"));
			Assert.Equal(Scene.Find("camPosStage_0").transform.position, Scene.Find("camRender").transform.position);
			Run(5.1f);
			Assert.Equal(300f, Scene.Find("p_stop_main").transform.position.z);

			// Placing the truck 11.5 past the stop at z 300 while in state 600 must keep it in 600
			// with speed 0.
			Pl.stato = 600;
			Pl.transform.position = new Vector3(0, 0, 300 + 11.5f);
			Run(0.1f);
			Assert.Equal(600, Pl.stato);
			Assert.Equal(0f, Pl.speed);
		}

		[Fact]
		public void TilesSnapToFreeSlotsMarkRightAndWrongAndTheMagnetSolves()
		{
			ToPuzzle();
			Assert.Equal(1050, Tiles.stato);
			Assert.True(Scene.Find("tv_tiles_0").activeSelf);
			float fuel = Sm.fuel;

			Do("drag tile_0 slot_0");
			Assert.Equal(Scene.Find("slot_0").transform.position, Scene.Find("tile_0").transform.position);
			Assert.True(Scene.Find("tile_0").transform.Find("marker").gameObject.activeSelf);
			Assert.Same(Tiles.m_ok, Scene.Find("tile_0").transform.Find("marker").renderer.sharedMaterial);

			Do("drag tile_1 slot_2");
			Assert.Equal(2, Tiles.tileStatus[1]);
			Assert.Same(Tiles.m_no, Scene.Find("tile_1").transform.Find("marker").renderer.sharedMaterial);
			// A wrong placement costs 100 fuel; the ±1 range allows for the fuel that drains while
			// the drag runs.
			Assert.InRange(Sm.fuel, fuel - 101, fuel - 99);

			// a drop far from any slot leaves the tile unassigned
			Click(ScreenPoint("tile_3"));
			// 999 in tileStatus marks a tile with no slot.
			Assert.Equal(999, Tiles.tileStatus[3]);

			// tile_2's position is kept to show that the magnet moves only the tile it solves and
			// leaves the wrongly placed tile_1 in slot_2.
			var untouched = Scene.Find("tile_2").transform.position;
			Do("drag magnet slot_3");
			Assert.Equal(3, Tiles.tileStatus[3]);
			Assert.Same(Tiles.m_ok, Scene.Find("tile_3").transform.Find("marker").renderer.sharedMaterial);
			Run(0.5f);
			Assert.Equal(untouched, Scene.Find("tile_2").transform.position);
			Assert.Equal(Scene.Find("slot_2").transform.position, Scene.Find("tile_1").transform.position);
		}

		[Fact]
		public void SolvingThePuzzlePlaysTheFanfareAndMovesToTheNextStep()
		{
			ToPuzzle();
			// Tiles 0 to 2 go to their matching slots, which leaves only tile_3 for the magnet.
			for (int i = 0; i < 3; i++) Do("drag tile_" + i + " slot_" + i);
			// the magnet solves the last tile, which snaps and completes the puzzle
			Do("drag magnet slot_3");
			Assert.Equal(Scene.Find("slot_3").transform.position, Scene.Find("tile_3").transform.position);
			Run(0.05f);
			Assert.Equal(1110, Tiles.stato);
			Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "fanfara(Clone)");
			float top = Pl.speedMassima;
			// the solve time is posted while the solved clip plays
			for (int i = 0; i < 45 && !Log.Contains("WWW Error"); i++) { System.Threading.Thread.Sleep(20); Scene.Step(); }
			Assert.Contains("******************WWW Error: ", Log);
			Run(1.1f);
			Assert.Equal(1, Sm.puzzleStep);
			// Each solved puzzle raises speedMassima by 5 and advances puzzleStep.
			Assert.Equal(top + 5, Pl.speedMassima);
			Assert.Equal(110, Sm.stato);
			Assert.False(Shown("tiles_0"));
			Assert.Equal(100, Pl.stato);
		}

		[Fact]
		public void HintCostsCoinsOnceAndFixesTappedTilesAndMagicSolvesAll()
		{
			ToPuzzle();
			// tile_0 in slot_1 is a wrong placement that costs fuel, so 100 is added back to keep
			// the run from ending.
			Do("drag tile_0 slot_1");
			Sm.fuel += 100;
			Do("tap button_hint"); Run(0.3f);
			// The first hint takes coins from 100 to 80; a second tap while tiemblaSpia is still
			// true charges nothing.
			Assert.Equal(80, Sm.coin);
			Assert.True(Tiles.tiemblaSpia);
			Do("tap button_hint"); Run(0.3f);
			Assert.Equal(80, Sm.coin);
			// tile 1 takes back its slot from tile 0
			Click(ScreenPoint("tile_1"));
			// tile_0 loses slot_1 and falls back to 999.
			Assert.Equal(new[] { 999, 1 }, Tiles.tileStatus.Take(2));
			Click(ScreenPoint("tile_2"));
			Assert.Equal(2, Tiles.tileStatus[2]);
			Assert.Same(Tiles.m_ok, Scene.Find("tile_2").transform.Find("marker").renderer.sharedMaterial);
			Run(5f);
			Assert.False(Tiles.tiemblaSpia);
			Assert.Equal(Scene.Find("slot_2").transform.position, Scene.Find("tile_2").transform.position);
			// Once tiemblaSpia has cleared after 5 s, a new hint is charged again, from 80 to 60.
			Do("tap button_hint"); Run(0.3f);
			Assert.Equal(60, Sm.coin);
			Run(5f);

			Do("tap button_magic"); Run(0.3f);
			// Magic must place all four tiles on their own slots; one more click on a tile then
			// completes the puzzle.
			Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(Scene.Find("slot_" + i).transform.position, Scene.Find("tile_" + i).transform.position));
			Click(ScreenPoint("tile_1"));
			Run(0.05f);
			Assert.Equal(1110, Tiles.stato);
		}

		[Fact]
		public void PauseTvAndOuyaButtons()
		{
			StartPlay();
			var engine = Get<AudioSource>("_main_state_machine");
			engine.Play();
			Run(0.5f);
			Do("tap button_pause");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("camPause"));
			Assert.False(engine.isPlaying);
			float z = Pl.transform.position.z;
			Run(1f);
			// With timeScale at 0 the truck's z must not change, even across a full second of
			// steps.
			Assert.Equal(z, Pl.transform.position.z);
			float at = engine.time;
			Do("tap button_pause_exit");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(engine.isPlaying);
			// Resuming continues the engine clip from where it paused, while pause restart rewinds
			// it to near 0.
			Assert.True(engine.time >= at);
			Run(0.3f);
			Assert.False(Shown("camPause"));

			Do("tap button_pause");
			Do("tap button_pause_restart");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(engine.time < 0.1f);

			var pin = Scene.Find("pin_tv").transform;
			Assert.Equal(1f, pin.localScale.x);
			Do("tap button_tv"); Run(0.3f);
			// Each tap of button_tv toggles pin_tv's x scale between 1 and 4.
			Assert.Equal(4f, pin.localScale.x);
			Do("tap button_tv"); Run(0.3f);
			Assert.Equal(1f, pin.localScale.x);

			Sm.stato = 50;
			// In state 50, joystick button 0 starts play just like the tutorial button does,
			// moving the machine to 110.
			Do("key joystickbutton0");
			Assert.Equal(110, Sm.stato);
		}
	}
}
