// Mode "racing": the start flow, offline and online races, driving and the HUD, the session of
// the central timer with the totem, the boards, the paint and the nickname pin.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play.Host;

namespace Games.Tests
{
	public class RacingTests : Rig
	{
		/// <summary>
		/// Every test starts from a fresh load of the "racing" mode with Random.seed fixed at 11
		/// and a 0.1 s warm-up, so bot timing, paint picks and lap times are the same on every run.
		/// </summary>
		public RacingTests() { Random.seed = 11; Load("racing"); Run(0.1f); }

		/// <summary>
		/// These helpers call Scene.Find on every access, so they always reach the object currently
		/// in the scene, even after the mode has respawned it.
		/// </summary>
		static sc_state_machine_best_lap Sm { get { return Get<sc_state_machine_best_lap>("_state_machine_best_lap"); } }
		static sc_mainframe_best_lap Mf { get { return Get<sc_mainframe_best_lap>("mainframe"); } }
		static sc_totem_bestlap Totem { get { return Get<sc_totem_bestlap>("_totem"); } }
		static string Message { get { return Get<tk2dTextMesh>("messageBoard").text; } }
		static bool Shown(string n) { return Scene.Find(n).activeSelf; }
		static void Nickname() { Do("type Ace"); Do("key return"); Run(0.1f); }
		/// <summary>
		/// Offline first confirms a nickname, which leaves the machine at stato 80, and then jumps
		/// straight to stato 105, the offline race.
		/// </summary>
		static void Offline() { Nickname(); Sm.stato = 105; Run(0.1f); }
		/// <summary>
		/// The condition is checked before each frame, so no frame runs if it is already true.
		/// There is no failure on timeout, so callers assert afterwards; with frames of 0.02 s, max
		/// 20 allows at most 1000 steps.
		/// </summary>
		static void RunUntil(System.Func<bool> done, float max) { for (int i = 0; i < max / Scene.frameLength && !done(); i++) Scene.Step(); }

		[Fact]
		public void StartFlowAsksTheNicknameThenShowsTheMainPanel()
		{
			// At load the machine waits at stato 60 with the nickname panel ui_5 shown and the
			// main panel ui_0 hidden.
			Assert.Equal(60, Sm.stato);
			Assert.True(Shown("ui_5"));
			Assert.False(Shown("ui_0"));
			Do("type Ace");
			// Typing alone does not move the state; only the return key confirms and stores the
			// pref.
			Assert.Equal(60, Sm.stato);
			Do("key return"); Run(0.1f);
			Assert.Equal(80, Sm.stato);
			Assert.Equal("Ace", PlayerPrefs.GetString("nickname"));
			Assert.True(Shown("ui_0"));
			Assert.False(Shown("ui_5"));
			Assert.Equal(Scene.Find("center").transform.position, Scene.Find("ui_0").transform.position);

			// Stato 90 goes back to the nickname prompt (60), and confirming again returns to 80.
			Sm.stato = 90; Run(0.1f);
			Assert.Equal(60, Sm.stato);
			Assert.True(Shown("ui_5"));
			Do("key return"); Run(0.1f);
			Assert.Equal(80, Sm.stato);

			// Stato 95 tries a login. Here it fails, logs the failure, leaves the logged flag of
			// ztools false and falls back to 80.
			Sm.stato = 95; Run(0.1f);
			Assert.Contains("FB login failed", Log);
			Assert.False(Get<sc_tools>("ztools").FacebookLogged);
			Assert.Equal(80, Sm.stato);
		}

		[Fact]
		public void OfflineRaceMakesTheCarsAndFitsTheCamera()
		{
			Offline();
			Assert.True(PhotonNetwork.offlineMode);
			Assert.NotNull(Mf.car);
			Assert.NotNull(Mf.centralTime);
			Assert.Equal("MASTER", Get<tk2dTextMesh>("masterMesh").text);
			// Bots arrive one per second: bot[1] just after 1 s and bot[2] a second later. That
			// makes four cars under the totem, with the camera's field of view fitted into the
			// 16.05 to 19.5 range.
			Assert.Null(Mf.bot[1]);
			Run(1.05f);
			Assert.NotNull(Mf.bot[1]);
			Run(1f);
			Assert.NotNull(Mf.bot[2]);
			Assert.Equal(4, Totem.GetComponentsInChildren<sc_car_broadcast>().Length);
			Assert.InRange(Camera.main.fieldOfView, 16.05f, 19.5f);
			Assert.True(Get<sc_visible_or_not>("pinVedo").isVisible);
			Assert.Contains("fine stringi", Log);
		}

		[Fact]
		public void OnlineRaceJoinsOrCreatesARoomAfterTheLoginWait()
		{
			Nickname();
			// The online path holds at stato 100 for a login wait between 3.9 and 4.2 s, then
			// moves to 110. About 0.2 s later, finding no room, it creates one and spawns a car
			// with a positive view ID owned by this client.
			Sm.stato = 100;
			Run(3.9f);
			Assert.Equal(100, Sm.stato);
			Run(0.3f);
			Assert.Equal(110, Sm.stato);
			Run(0.2f);
			Assert.Contains("no room to join", Log);
			Assert.NotNull(PhotonNetwork.room);
			Assert.True(Mf.car.GetComponent<PhotonView>().viewID > 0);
			Assert.True(Mf.car.GetComponent<PhotonView>().isMine);
			Assert.NotNull(Mf.bot[0]);
			Assert.NotNull(Mf.centralTime);
			Assert.Equal("MASTER", Get<tk2dTextMesh>("masterMesh").text);
		}

		[Fact]
		public void ThrottleDrivesTheCarAndTheHudFollows()
		{
			Offline();
			var car = Mf.car.GetComponent<sc_car>();
			Input.Press(KeyCode.Space);
			Run(0.2f);
			// Holding space ramps power by about 250 per second (50 after 0.2 s), and speed stays
			// at one tenth of power. Power caps at 300, which the HUD shows as "100 %".
			Assert.Equal(50f, car.power, 1);
			Assert.Equal(car.power * 0.1f, car.speed, 3);
			Run(2f);
			Assert.Equal(300f, car.power);
			Assert.Equal("100 %", Get<tk2dTextMesh>("tachimetroPower").text);
			Input.Release(KeyCode.Space);
			Run(0.2f);
			// On release, power drops about 500 per second: 300 falls to 200 in 0.2 s, then stops
			// at exactly 0 rather than going negative.
			Assert.Equal(200f, car.power, 1);
			Run(1f);
			Assert.Equal(0f, car.power);

			// The on-screen throttle held with the mouse drives the car the same way until the
			// first lap closes, for up to 20 s.
			Input.MoveMouse(ScreenPoint("throttle"));
			Input.Press(KeyCode.Mouse0);
			RunUntil(() => car.lastLap > 0, 20);
			Run(0.05f);
			Assert.True(car.lastLap > 0);
			Assert.Equal(car.lastLap, car.bestLap);
			// The HUD rounds to two decimals through Round(x*100)/100, for example 12.3456 becomes
			// 1234.56, then 1235, then 12.35.
			Assert.Equal(" Last Lap : " + (Mathf.Round((float)car.lastLap * 100) / 100), Get<tk2dTextMesh>("lastLapMesh").text);
			Assert.Equal(Mathf.Round(car.speed).ToString(), Get<tk2dTextMesh>("tachimetroSpeed").text);
			Assert.EndsWith(" KM", Get<tk2dTextMesh>("kmTotaliMesh").text);
			Assert.True(car.kmTotali > 1);
			var broadcast = Mf.car.GetComponent<sc_car_broadcast>();
			Assert.Equal(1, broadcast.giri);
			Assert.Equal(car.lastLap, broadcast.lastLap);

			// With botBastardActive set, the test waits for another lap result and then expects
			// power to stay between 120 and 300.
			Mf.botBastardActive = true;
			RunUntil(() => car.lastLap != broadcast.totalTimeLaps, 20);
			Run(0.05f);
			Assert.InRange(car.power, 120f, 300f);
		}

		[Fact]
		public void TheSessionQualifiesPlacesTheGridStartsRacesAndEnds()
		{
			Offline();
			var timer = Mf.centralTime.GetComponent<sc_central_time_broadcast>();
			Run(0.5f);
			// Half a second in, the central timer and the totem are both at stato 10,
			// qualification, and the board shows the countdown.
			Assert.Equal(10, timer.stato);
			Assert.Equal(10, Totem.stato);
			Assert.StartsWith("Qualifications end up in : ", Message);
			Input.Press(KeyCode.Space);
			RunUntil(() => timer.stato >= 30, 25);
			// Holding space keeps the player lapping through qualification. Once the timer reaches
			// 30, the room is closed to newcomers.
			Assert.False(PhotonNetwork.room.open);
			var cars = Totem.playerCars.ToArray();
			var byBest = cars.OrderBy(c => c.bestLap).ToArray();
			// The grid wait is 5 s plus 0.3 s for each of four cars plus a margin. Cars then stand
			// on grid slots from index 1 in order of best lap, disabled, with lastLap set to
			// 88888.
			Run(5f + 4 * 0.3f + 0.1f);
			for (int i = 0; i < cars.Length; i++)
				Assert.Equal(Totem.grigliaArray[i + 1].position, byBest[i].transform.position);
			Assert.All(cars, c => Assert.False(c.GetComponent<sc_car>().enabled));
			Assert.All(cars, c => Assert.Equal(88888, c.lastLap));

			RunUntil(() => timer.stato == 50, 10);
			var light = Get<sc_semaforo>("semaforo");
			// At timer stato 50, the first red light is on, the third not yet, and the board reads
			// "READY?". Once partenza is set, the green shows, then "GO!", and the cars are
			// enabled again.
			Assert.Same(light.rossoAcceso, light.rossi[0].renderer.sharedMaterial);
			Assert.NotSame(light.rossoAcceso, light.rossi[2].renderer.sharedMaterial);
			Assert.Equal("READY?", Message);
			RunUntil(() => light.partenza, 5);
			Assert.Same(light.verdeAcceso, light.verdi[1].renderer.sharedMaterial);
			Run(0.05f);
			Assert.Equal("GO!", Message);
			Assert.All(cars, c => Assert.True(c.GetComponent<sc_car>().enabled));

			// "LAST! LAP!" appears as soon as any car finishes lap 1, so the race is two laps and
			// the winner is the car with giri 2. When the totem reaches stato 0, the room is left
			// and the machine returns to 80.
			RunUntil(() => cars.Any(c => c.giri == 1), 30);
			Run(0.05f);
			Assert.Equal("LAST! LAP!", Message);
			RunUntil(() => Totem.giriRestanti == 0, 30);
			Assert.Equal(" *** FINISH! ***", Message);
			RunUntil(() => Message.StartsWith("The Winner is: "), 10);
			Assert.Contains(cars.First(c => c.giri == 2).nickname, Message);
			RunUntil(() => Totem.stato == 0, 12);
			Assert.Null(PhotonNetwork.room);
			Run(0.1f);
			Assert.Equal(80, Sm.stato);
			Input.Release(KeyCode.Space);
		}

		[Fact]
		public void BoardsShowFlashAndBeepOnceAndClearEmptyRows()
		{
			Offline();
			var board = Totem.chartListoni[0].GetComponent<sc_manager_listoni_bestlap>();
			var car = Mf.car.GetComponent<sc_car_broadcast>();
			car.nickname = "Ace"; car.giri = 2; car.lastLap = 12.3456; car.bestLap = 11.111; car.justBeep = true;
			// The qualifying view rounds to two decimals: 12.3456 shows as "12.35". The
			// totalTimeLaps mesh shows the best lap, 11.111 as "11.11". justBeep triggers one
			// flash and one sound and is then cleared.
			board.RefreshTextQualifiche(car);
			Assert.Equal("Ace", board.nicknameMesh.GetComponent<tk2dTextMesh>().text);
			Assert.Equal("2", board.giriMesh.GetComponent<tk2dTextMesh>().text);
			Assert.Equal("12.35", board.lastlapMesh.GetComponent<tk2dTextMesh>().text);
			Assert.Equal("11.11", board.totalTimeLapsMesh.GetComponent<tk2dTextMesh>().text);
			Assert.True(board.listoFlash.activeSelf);
			Assert.True(board.audio.isPlaying);
			Assert.False(car.justBeep);
			Run(0.6f);
			Assert.False(board.listoFlash.activeSelf);
			// With justBeep already cleared, a second refresh does not flash again.
			board.RefreshTextQualifiche(car);
			Assert.False(board.listoFlash.activeSelf);

			car.totalTimeLaps = 25.555;
			// The race view shows the best lap in its own mesh and the total time, 25.555, as
			// "25.56".
			board.RefreshTextGara(car);
			Assert.Equal("11.11", board.bestlapMesh.GetComponent<tk2dTextMesh>().text);
			Assert.Equal("25.56", board.totalTimeLapsMesh.GetComponent<tk2dTextMesh>().text);
			// A lastLap of 88888 empties the row's texts and hides its photo.
			car.lastLap = 88888;
			board.RefreshTextGara(car);
			Assert.Equal("", board.nicknameMesh.GetComponent<tk2dTextMesh>().text);
			Assert.False(board.FB_foto.activeSelf);

			// After 2.1 s all four cars exist. The tabellone lists them by giri, highest first,
			// then by lower totalTimeLaps: 2-50, 1-20, 1-30, 0.
			Run(2.1f);
			var all = Totem.GetComponentsInChildren<sc_car_broadcast>();
			all[0].giri = 1; all[0].totalTimeLaps = 30;
			all[1].giri = 2; all[1].totalTimeLaps = 50;
			all[2].giri = 1; all[2].totalTimeLaps = 20;
			all[3].giri = 0;
			Run(0.1f);
			var lines = Get<sc_tabellone>("tabellone").scritte.Select(s => s.GetComponent<TextMesh>().text).ToArray();
			Assert.StartsWith("2 - 50", lines[0]);
			Assert.StartsWith("1 - 20", lines[1]);
			Assert.StartsWith("1 - 30", lines[2]);
			Assert.StartsWith("0 - ", lines[3]);
			// the race ranks by laps, then total time, for a long race too
			all[3].giri = 40;
			// With the totem set to stato 30, ChartRefresh reorders playerCars, and the car with
			// 40 laps goes first.
			Totem.stato = 30;
			Totem.ChartRefresh();
			Assert.Equal(new[] { all[3], all[1], all[2], all[0] }, Totem.playerCars);
		}

		[Fact]
		public void PaintNicknamePinAndCameraSlots()
		{
			Offline();
			var color = Mf.car.GetComponent<sc_change_color>();
			var paints = Get<sc_carrozziere>("carrozziere").vernici;
			Assert.Contains(Mf.car.renderer.sharedMaterial, paints);
			var write = new PhotonStream(true, null);
			// OnPhotonSerializeView is non-public, so it is called through reflection. Writing
			// sends the index of the current paint in vernici, and reading applies vernici at the
			// received index.
			var serialize = typeof(sc_change_color).GetMethod("OnPhotonSerializeView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			serialize.Invoke(color, new object[] { write, new PhotonMessageInfo() });
			int sent = (int)write.ToArray()[0];
			Assert.Same(paints[sent], Mf.car.renderer.sharedMaterial);
			// The modulo 6 keeps the index inside the six paints the test expects, so a sent 5
			// becomes 0.
			var read = new PhotonStream(false, new object[] { (sent + 1) % 6 });
			serialize.Invoke(Mf.bot[0].GetComponent<sc_change_color>(), new object[] { read, new PhotonMessageInfo() });
			Assert.Same(paints[(sent + 1) % 6], Mf.bot[0].renderer.sharedMaterial);

			Run(0.5f);
			var pin = Mf.car.transform.Find("pinNickname");
			Assert.True(Vector3.Angle(pin.forward, Camera.main.transform.position - pin.position) < 1);
			var label = Mf.car.transform.Find("labelNickname");
			var v = Camera.main.WorldToViewportPoint(pin.position);
			Vector3 dl = Scene.Find("downLeft").transform.position, ur = Scene.Find("upRight").transform.position;
			// The label maps the pin's viewport point linearly between downLeft and upRight. For
			// example, v.x 0.5 with dl.x -4 and ur.x 4 gives x 0.
			Assert.Equal(dl.x + v.x * (ur.x - dl.x), label.position.x, 2);
			Assert.Equal(dl.y + v.y * (ur.y - dl.y), label.position.y, 2);

			// Stato 501 puts the camera on cameraSlot_4 under rig_4 with a field of view of 44,
			// and 503 moves it under rig_3.
			Sm.stato = 501; Run(0.05f);
			Assert.Equal(Scene.Find("cameraSlot_4").transform.position, Camera.main.transform.position);
			Assert.Equal(44f, Camera.main.fieldOfView);
			Assert.Same(Scene.Find("rig_4").transform, Camera.main.transform.parent);
			Sm.stato = 503; Run(0.05f);
			Assert.Same(Scene.Find("rig_3").transform, Camera.main.transform.parent);
		}
	}
}
