// Mode "road": the road and its pools, the selectors, the buttons, the Taj, the cartridge link, the
// zombies, and the small scripts of any scene.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class RoadTests : Rig
	{
		/// <summary>
		/// One step after loading lets the scene's start-up code run before any assertion.
		/// </summary>
		public RoadTests() { Load("road"); Scene.Step(); }

		static float Z(string name) { return Scene.Find(name).transform.position.z; }
		static Transform Player { get { return Scene.Find("PLAYER").transform; } }

		[Fact]
		public void RoadLaysOutRecyclesSetsTheSpeedBandAndResets()
		{
			Assert.Equal(new[] { 0f, 100f, 200f }, new[] { Z("road_0"), Z("road_1"), Z("road_2") });
			// The pool counts leave out one child each: 8 tricks and 6 houses.
			Assert.Equal(8, Scene.Find("tricks").transform.childCount - 1);
			Assert.Equal(6, Scene.Find("houses").transform.childCount - 1);
			Assert.False(Scene.Find("box_trick").activeSelf);
			foreach (var h in Scene.Find("houses").GetComponentsInChildren<sc_house_main>().Where(h => h.gameObject.activeSelf))
				Assert.Equal(new[] { h.houseType }, Enumerable.Range(0, 3).Where(i => h.prop[i].activeSelf));
			var mainframe = Get<sc_mainframe_zombie_beat>("_road_manager");

			// At z 150, road_0 is recycled to 300, that is 0 plus three pieces of 100. The speed
			// band becomes 0.1 in both the manager and the player, and some houses behind the
			// player are recycled.
			Player.position = new Vector3(0, 0, 150);
			Run(0.1f);
			Assert.Equal(300f, Z("road_0"));
			Assert.Equal(0.1f, mainframe.parametroSpeed);
			Assert.Equal(0.1f, Get<sc_muovi_player>("PLAYER").parametroSpeed);
			var behind = Scene.Find("houses").GetComponentsInChildren<sc_house_main>().Count(h => h.transform.position.z < 150 && h.gameObject.activeSelf);
			Assert.True(behind < 6);

			Player.position = new Vector3(0, 0, 600);
			Run(0.1f);
			// The bands step up with distance: 600 gives 0.15, 1100 gives 0.2 and 1600 gives 0.3.
			// Reset restores the 0, 100, 200 layout.
			Assert.Equal(0.15f, mainframe.parametroSpeed);
			Player.position = new Vector3(0, 0, 1100);
			Run(0.1f);
			Assert.Equal(0.2f, mainframe.parametroSpeed);
			Player.position = new Vector3(0, 0, 1600);
			Run(0.1f);
			Assert.Equal(0.3f, mainframe.parametroSpeed);

			Get<sc_road_manager>("_road_manager").Reset();
			Assert.Equal(new[] { 0f, 100f, 200f }, new[] { Z("road_0"), Z("road_1"), Z("road_2") });
			Assert.Empty(Scene.errors);
		}

		[Fact]
		public void HouseSelectorPicksByYAndShiftsClearOfTheMiddle()
		{
			var house = (GameObject)Object.Instantiate(Scene.Find("house"), new Vector3(-6, 0, 0), Quaternion.identity);
			house.SetActive(true);
			var h = house.GetComponent<sc_house_main>();
			h.HideAll();
			h.Selector(7000);
			Assert.Equal(1, h.houseType);
			Assert.True(h.prop[1].activeSelf);
			Assert.False(h.prop[0].activeSelf);
			// prop 1 reaches x = 2 on its right: moved by -0.5 - 2
			Assert.Equal(-8.5f, house.transform.position.x, 3);
			// Selector(0) picks type 0 and hides the prop of the previous type.
			h.Selector(0);
			Assert.Equal(0, h.houseType);
			Assert.False(h.prop[1].activeSelf);
		}

		[Fact]
		public void BoxTrickSelectorChoosesByYOverTheWeights()
		{
			var b = Scene.Find("tricks").GetComponentsInChildren<sc_box_trick>().First(t => t.gameObject.activeSelf);
			// With weight 5 at zero, 9999 lands on type 4. Raising that weight to 12 stretches the
			// range so that 9999 reaches type 5 and hides mesh 4, while 0 and 2500 stay at types 0
			// and 1.
			b.meshTWeight[5] = 0;
			b.Selector(0);
			Assert.Equal(0, b.trickType);
			b.Selector(9999);
			Assert.Equal(4, b.trickType);
			Assert.True(b.meshT[4].activeSelf);
			b.meshTWeight[5] = 12;
			b.Selector(9999);
			Assert.Equal(5, b.trickType);
			Assert.False(b.meshT[4].activeSelf);
			b.Selector(2500);
			Assert.Equal(1, b.trickType);
		}

		[Fact]
		public void DirectionButtonsMoveALaneAndGrowWhilePressed()
		{
			var button = Scene.Find("button_right").transform;
			Input.MoveMouse(Play.Host.ScreenPoint("button_right"));
			Input.Press(KeyCode.Mouse0);
			Scene.Step();
			// The button grows past 1.05 while pressed and settles back to 1 within 0.3 s of
			// release. One lane is 1.5 units.
			Assert.True(button.localScale.x > 1.05f);
			Input.Release(KeyCode.Mouse0);
			Run(0.3f);
			Assert.Equal(1f, button.localScale.x, 3);
			Assert.Equal(1.5f, Player.position.x, 3);

			// Each tap moves the player 1.5 units to the left: 1.5, then 0, then -1.5, then -3.
			Play.Host.Do("tap button_left");
			Play.Host.Do("tap button_left");
			Play.Host.Do("tap button_left");
			Run(0.1f);
			// two lanes left of the start, then the road's edge
			Assert.Equal(-3f, Player.position.x, 3);
		}

		[Fact]
		public void StateButtonLogsEntraThenEsce()
		{
			// The tap logs "entra" at once and "esce" later, within 0.2 s.
			Play.Host.Do("tap button_state");
			Assert.Contains("entra", Log);
			Assert.DoesNotContain("esce", Log);
			Run(0.2f);
			Assert.True(Log.IndexOf("esce") > Log.IndexOf("entra"));
		}

		[Fact]
		public void TajBrakesThePlayerAtOnceThenShowsParticlesAndSound()
		{
			// From z 1199 the player reaches the taj within 0.05 s and is set to stato 300 at
			// once. After about 2 s come the particles, the road manager's sound and stato 400.
			Player.position = new Vector3(0, 0, 1199);
			Run(0.05f);
			Assert.Equal(300, Get<sc_muovi_player>("PLAYER").stato);
			Assert.False(Scene.Find("particelle").activeSelf);
			Run(2.1f);
			Assert.True(Scene.Find("particelle").activeSelf);
			Assert.True(Get<AudioSource>("_road_manager").isPlaying);
			Assert.Equal(400, Get<sc_muovi_player>("PLAYER").stato);
		}

		[Fact]
		public void TajRayCollisionTakesTheSamePath()
		{
			Get<sc_collider_taj>("taj").RayCollision();
			Assert.Equal(300, Get<sc_muovi_player>("PLAYER").stato);
			Run(2.1f);
			Assert.True(Scene.Find("particelle").activeSelf);
		}

		[Fact]
		public void CartridgeManagerPicksTheStoreLinkByEdition()
		{
			Assert.Equal("http://links.example/store-b", Get<sc_cartuccia_manager_zombie_race>("cartuccia_manager").redirectLink);
			var v = Get<sc_version_manager>("version_manager");
			v.platformId = 0;
			// A new manager is added each time so that its link choice runs again on the next
			// step, once for platformId 0 and once for paid. Each case must give a different link.
			var m = Scene.Find("cartuccia_manager").AddComponent<sc_cartuccia_manager_zombie_race>();
			m.versionManager = v.gameObject;
			Scene.Step();
			Assert.Equal("http://links.example/store-c", m.redirectLink);
			v.paid = true;
			m = Scene.Find("cartuccia_manager").AddComponent<sc_cartuccia_manager_zombie_race>();
			m.versionManager = v.gameObject;
			Scene.Step();
			Assert.Equal("http://links.example/store-a", m.redirectLink);
		}

		static int Zombies() { return Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("zombie_") && t.name.EndsWith("(Clone)")); }

		[Fact]
		public void ZombieCreatorSpawnsOnItsTimerAndNineOnSpaceAndTheyGo()
		{
			// The first zombie spawns between 0.9 and 1.1 s and the next one 0.2 s later. Space
			// adds at least nine at once.
			Run(0.9f);
			Assert.Equal(0, Zombies());
			Run(0.2f);
			Assert.Equal(1, Zombies());
			Run(0.2f);
			Assert.Equal(2, Zombies());
			int before = Zombies();
			Play.Host.Do("key space");
			Assert.True(Zombies() >= before + 9);
			Run(2f);
			// each lives 1 or 1.5 s: only those of the last 1.5 s remain
			Assert.InRange(Zombies(), 1, 8);
			// No zombie may stand beyond z 93, that is 80 plus 13.
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("zombie_") && t.position.z > 80 + 13);
		}

		[Fact]
		public void AnySceneScriptsDoWhatTheirCodeSays()
		{
			var jukebox = Get<sc_jukebox>("jukebox");
			// Clip 1 is "clacson", and it stops within 0.6 s.
			jukebox.PlayClipN(1);
			Assert.Equal("clacson", jukebox.audio.clip.name);
			Assert.True(jukebox.audio.isPlaying);
			Run(0.6f);
			Assert.False(jukebox.audio.isPlaying);

			Assert.Equal(5f, Scene.Find("mantain_y").transform.position.y, 3);
			Assert.Equal(new Vector3(1.43f, -2.43f, 0), Scene.Find("memo").transform.position);
			Assert.Equal(new Vector3(0.1f, 3.83f, -3.19f), Scene.Find("memo1").transform.position);
			Assert.Equal(352f, Scene.Find("memo1").transform.eulerAngles.y, 2);

			Get<sc_stage_manager>("stage_manager").PosizionaCam();
			Assert.Equal(Scene.Find("posCam").transform.position, Scene.Find("camRender").transform.position);

			var wheels = Scene.Find("wheels").GetComponentsInChildren<WheelCollider>();
			Assert.All(wheels, w => { Assert.Equal(20f, w.mass); Assert.Equal(5500f, w.suspensionSpring.spring); Assert.Equal(50f, w.suspensionSpring.damper); Assert.Equal(0.8f, w.sidewaysFriction.stiffness); });

			// This loop waits up to 200 rounds of 50 ms sleeps and steps, about 10 s of real time,
			// for the web request's error line.
			for (int i = 0; i < 200 && !Log.Contains("WWW"); i++) { System.Threading.Thread.Sleep(50); Scene.Step(); }
			Assert.Contains("..........................WWW Error: ", Log);

			Play.Host.Do("key escape");
			Assert.True(Scene.Quit);
		}
	}
}
