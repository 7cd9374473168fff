// Mode "jam": the jam machine with the pierrot mainframe, bullet time, the tile round, its pause,
// the cartridge and the buttons.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play.Host;

namespace Games.Tests
{
	/// <summary>
	/// Every test runs on the "jam" scene loaded by the constructor. The assertions read state
	/// straight off the scene's components, and the buttons are driven only to trigger changes.
	/// </summary>
	public class JamTests : Rig
	{
		/// <summary>
		/// Random.seed is fixed before Load so that tile colours and targets repeat from run to
		/// run, which lets colour-based tile picks stay stable. The 0.1 s Run lets start-up code
		/// settle before any test begins.
		/// </summary>
		public JamTests() { Random.seed = 5; Load("jam"); Run(0.1f); }

		static sc_state_machine_jam Sm { get { return Get<sc_state_machine_jam>("_state_machine_pierrot"); } }
		static sc_mainframe_pierrot Pierrot { get { return Get<sc_mainframe_pierrot>("mainframe_pierrot"); } }
		static sc_mainframe_tile_crush Round { get { return Get<sc_mainframe_tile_crush>("mainframe_tile"); } }
		static sc_state_machine_tile_crush TileSm { get { return Get<sc_state_machine_tile_crush>("_state_machine_tile_crush"); } }
		/// <summary>
		/// Reads the round's private tilePool field, so tests see the same GameObjects that the
		/// round moves and recolours.
		/// </summary>
		static GameObject[] Pool { get { return Round.Field<GameObject[]>("tilePool"); } }
		static void PauseCorner() { Click(new Vector3(20, Screen.height - 20, 0)); }
		/// <summary>
		/// Keeps tiles whose colour matches the round's reference colour (target true) or differs
		/// from it (false), then takes the one nearest to five units ahead of the player in z. With
		/// the player at z 0, a tile at z 5 beats one at z 3. First throws if no tile qualifies.
		/// </summary>
		static GameObject TileOf(bool target)
		{
			return Pool.Where(t => (t.GetComponent<sc_mattonella_normal>().colorId == Round.mattonellaRefColorId) == target)
				.OrderBy(t => Mathf.Abs(t.transform.position.z - Round.player.transform.position.z - 5)).First();
		}
		static void Tap(GameObject tile)
		{
			// Projects to screen space and drops depth, so Click gets a plain screen point. This
			// only hits the tile when the camera frames it, which ToBoard arranges.
			var s = Camera.main.WorldToScreenPoint(tile.transform.position);
			Click(new Vector3(s.x, s.y, 0));
		}
		/// <summary>
		/// Starts the round, copies camSlot_3's position and rotation onto the main camera, then
		/// steps once so the board exists and is in view before any tap.
		/// </summary>
		static void ToBoard() { Round.GameStart(); Camera.main.transform.position = Scene.Find("camSlot_3").transform.position; Camera.main.transform.rotation = Scene.Find("camSlot_3").transform.rotation; Scene.Step(); }

		[Fact]
		public void JamMachineStartsPausesResumesAndEnds()
		{
			Assert.Equal(110, Sm.stato);
			Assert.Equal(110, Pierrot.statoMain);
			Assert.True(Pierrot.player.rigidbody.detectCollisions);
			Assert.True(Pierrot.player.GetComponent<PlatformerController>().enabled);
			Assert.True(Pierrot.pierrot.animation.enabled);
			Assert.Equal(3, Pierrot.health);
			Assert.Equal(Scene.Find("upLeft").transform.position, Scene.Find("ui_0").transform.position);
			// Moves the player and lets a frame pass to check that the follower takes the player's
			// x.
			Pierrot.player.transform.position = new Vector3(7, 1, 0);
			Run(0.05f);
			Assert.Equal(7f, Pierrot.follower.position.x);

			// The pause control sits 20 pixels in from the top-left corner.
			PauseCorner();
			Assert.Equal(4010, Sm.stato);
			Run(0.5f);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Scene.Find("ui_1").activeSelf);
			Do("tap button_resume"); Run(0.1f);
			Assert.Equal(110, Sm.stato);
			Assert.Equal(0, TileSm.stato);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Pierrot.audio.isPlaying);

			// GameOver stops the audio at once, while the machine's state changes only after a
			// frame has run.
			Pierrot.GameOver();
			Assert.False(Pierrot.audio.isPlaying);
			Run(0.05f);
			Assert.Equal(8010, Sm.stato);
			Assert.True(Scene.Find("ui_3").activeSelf);
			Do("tap button_new_game"); Run(0.1f);
			Assert.Equal(110, Sm.stato);
			Assert.Equal(110, Pierrot.statoMain);
		}

		[Fact]
		public void HoldingZSlowsTimeAndMovesTheCameraToItsSlot()
		{
			var slot = Scene.Find("camSlot_3").transform;
			// Pierrot.timez and Time.timeScale are expected to agree while z is held.
			Do("hold z 0.5");
			Assert.Equal(0.02f, Pierrot.timez);
			Assert.Equal(0.02f, Time.timeScale);
			// Three seconds gives the camera time to arrive. The x angle is compared to one
			// decimal place.
			Run(3f);
			Assert.Equal(slot.position, Camera.main.transform.position);
			Assert.Equal(70f, Camera.main.transform.eulerAngles.x, 1);
		}

		[Fact]
		public void BulletTimeStartsTheRoundAndTheRoundBringsTimeBack()
		{
			// Bullet time lowers fixedDeltaTime together with timeScale and unparents the cluster.
			Do("tap button_bullet_time"); Run(0.1f);
			Assert.Equal(0.01f, Time.timeScale);
			Assert.Equal(0.00001f, Time.fixedDeltaTime);
			var cluster = Scene.Find("ZombieCluster");
			Assert.True(cluster.activeSelf);
			Assert.Null(cluster.transform.parent);
			Assert.True(Scene.Find("ui_2").activeSelf);
			Assert.True(Round.GetComponent<sc_mattonelle_boss>().enabled);
			Assert.Equal(1000, TileSm.stato);

			// Raising punti past 1000 ends bullet time. Scale and fixed step return to normal, and
			// the cluster is parented under the player.
			Round.punti = 1001;
			Run(0.05f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0.05f, Time.fixedDeltaTime);
			Assert.Same(Pierrot.player.transform, cluster.transform.parent);

			Pierrot.Muoro();
			Run(0.05f);
			Assert.Equal(1f, Pierrot.timez);
			Assert.False(cluster.activeSelf);
		}

		[Fact]
		public void TheRoundLaysOutRowsOfFiveColoursAndRecyclesThem()
		{
			ToBoard();
			// Each of the first 100 rows must hold colours 0 to 4 once each, in any order. The
			// pool starts out covering every z from 0 to 14.
			var rows = Round.Field<int[,]>("tileArray");
			for (int i = 0; i < 100; i++)
				Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(j => rows[i, j]).OrderBy(x => x));
			Assert.Equal(Enumerable.Range(0, 15).Select(z => (float)z), Pool.Select(t => t.transform.position.z).Distinct().OrderBy(z => z));
			// At z 8.5 the player has passed the first row, so pool tile 0 is recycled to z 15 and
			// takes row 15, column 0's colour.
			Round.player.transform.position = new Vector3(2, 0, 8.5f);
			Run(0.05f);
			Assert.Equal(15f, Pool[0].transform.position.z);
			Assert.Equal(rows[15, 0], Pool[0].GetComponent<sc_mattonella_normal>().colorId);
		}

		[Fact]
		public void TapsScoreTheStreakOrCostAndExplode()
		{
			ToBoard();
			// The streak scores 10 and then 20, giving 30. A wrong tap costs 100, giving -70, and
			// swaps in the explosion material. After 2.1 s the old material is back, and the next
			// correct tap scores 10 again, giving -60.
			Tap(TileOf(true));
			Assert.Equal(10, Round.punti);
			Tap(TileOf(true));
			Assert.Equal(30, Round.punti);
			var wrong = TileOf(false);
			var was = wrong.renderer.sharedMaterial;
			Tap(wrong);
			Assert.Equal(-70, Round.punti);
			Assert.Same(Round.matExplosion, wrong.renderer.sharedMaterial);
			var popup = Object.FindObjectsOfType<sc_popup_scaleup>().First(p => p.GetComponentInChildren<tk2dTextMesh>().text == "-100");
			Assert.True(popup.audio.isPlaying);
			Run(2.1f);
			Assert.Same(was, wrong.renderer.sharedMaterial);
			Tap(TileOf(true));
			Assert.Equal(-60, Round.punti);

			// From 995, a correct tap crosses 1000 and should play the bonus1000 sound.
			Round.punti = 995;
			Tap(TileOf(true));
			Run(0.05f);
			Assert.True(Round.bonus1000.audio.isPlaying);
		}

		[Fact]
		public void PanicSoundChangesTheTargetAndTheEndStartsANewRound()
		{
			ToBoard();
			int target = Round.mattonellaRefColorId;
			// Until 4.9 s the panic sound is silent. By about 10 s either it plays or the target
			// has already changed, and after 12 s the target must differ.
			Run(4.9f);
			Assert.False(Scene.Find("refRotation").audio.isPlaying);
			Run(5.2f);
			Assert.True(Scene.Find("refRotation").audio.isPlaying || Round.mattonellaRefColorId != target);
			Run(2.1f);
			Assert.NotEqual(target, Round.mattonellaRefColorId);

			// z 91 takes the player past the board's end. A centre click then starts a fresh round
			// with punti reset to 0.
			Round.player.transform.position = new Vector3(2, 0, 91);
			Run(0.05f);
			Assert.Equal(5000, TileSm.stato);
			Assert.False(Round.GetComponent<sc_mattonelle_boss>().enabled);
			Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			Assert.Equal(1000, TileSm.stato);
			Assert.Equal(0, Round.punti);
			Assert.True(Round.GetComponent<sc_mattonelle_boss>().enabled);
		}

		[Fact]
		public void RoundPausesWithItsButtonAndResumesFromTheTileMachine()
		{
			ToBoard();
			// Pausing hides every pool tile, silences the round and shows buttonBoss. A centre
			// click undoes all of it.
			PauseCorner();
			Assert.Equal(2000, TileSm.stato);
			Assert.Equal(0f, Time.timeScale);
			Assert.All(Pool, t => Assert.False(t.renderer.enabled));
			Assert.False(Round.audio.isPlaying);
			Assert.True(Scene.Find("buttonBoss").activeSelf);
			Click(new Vector3(Screen.width / 2, Screen.height / 2, 0));
			Assert.Equal(1000, TileSm.stato);
			Assert.All(Pool, t => Assert.True(t.renderer.enabled));
			Assert.True(Round.audio.isPlaying);
			Assert.False(Scene.Find("buttonBoss").activeSelf);

			// The sound is played by hand so that GameStop is shown to stop it.
			Scene.Find("refRotation").audio.Play();
			Round.GameStop();
			Assert.False(Scene.Find("refRotation").audio.isPlaying);
			Assert.All(Pool, t => Assert.False(t.renderer.enabled));
		}

		[Fact]
		public void CartridgeThemesTheRound()
		{
			var c = Get<sc_cartuccia>("cartuccia");
			Assert.Same(c.textureNormal, Round.textureNormal);
			Assert.Same(c.paviPanic, Round.paviPanic);
			Assert.Equal(new Vector2(5, 25), Round.pavi.mainTextureScale);
			Assert.Equal((Color)c.textATop, Get<tk2dTextMesh>("titolo").color);
			Assert.Equal((Color)c.textABottom, Get<tk2dTextMesh>("chartElementBoard").color2);
			Assert.Same(c.tileOkSound, Pool.Length > 0 ? Object.FindObjectsOfType<sc_popup_scaleup>().First(p => p.name.StartsWith("popup_plus")).audio.clip : null);
			Assert.Same(c.Titolone, Get<sc_cartuccia_manager_tile_crush>("cartuccia_manager").Titolone.mainTexture);

			// versionID is set inside the build callback, before the round reads the cartridge, so
			// the single Step picks up the 1×25 floor scale.
			Scene.Load(() => { global::Play.JamMode.Build(); Scene.Find("cartuccia").GetComponent<sc_cartuccia>().versionID = 2; });
			Scene.Step();
			Assert.Equal(new Vector2(1, 25), Round.pavi.mainTextureScale);
		}

		[Fact]
		public void FullscreenAndStateButtons()
		{
			// The toggle is checked against the starting state, so the test holds whether or not
			// it starts fullscreen.
			bool full = Screen.fullScreen;
			Do("tap button_fullscreen");
			Assert.Equal(!full, Screen.fullScreen);
			Assert.Contains("entra", Log);
			Do("tap button_fullscreen");
			Assert.Equal(full, Screen.fullScreen);
			// The state button is expected to leave timez at 0.01, the same as bullet time.
			Do("tap button_bullet_time");
			Assert.Equal(0.01f, Pierrot.timez);
		}
	}
}
