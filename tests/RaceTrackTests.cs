/*
 * Drives the race-track Items and DestorySelf by hand. The constructor sets a two-lap Normal
 * match, a GameUI with one hidden tip, an AudioPlayer holding a single "crash" clip, and player
 * and AI car controllers that each carry a child Body collider; RaceScene is pointed at the
 * player. Each test makes its items and runs the host a tenth of a second so they start. It then
 * sends collision or trigger messages in place of physics and runs the host on to check the timed
 * effects.
 */
using UnityEngine;
using Xunit;

public class RaceTrackTests : Scene
{
	readonly XCarController player, ai;
	readonly Collider playerBody, aiBody;
	/// <summary>
	/// The tip that an obstacle hit by the player is expected to show; it starts hidden.
	/// </summary>
	readonly GameObject tip = new GameObject("CityBreakTip");
	readonly AudioSource sound;

	public RaceTrackTests()
	{
		Add<XGlobal>("XGlobal").curCfgMatch = new XGameConfigs.Match { type = XGameConfigs.MatchType.Normal, lap = 2 };
		tip.SetActive(false);
		Add<GameUI>("GameUI").tips = new[] { tip };
		AudioPlayer audio = Add<AudioPlayer>("AudioPlayer");
		audio.clips = new[] { new AudioClip { name = "crash" } };
		sound = audio.GetComponent<AudioSource>();
		player = Add<XCarController>("Player");
		playerBody = Add<Collider>("Body", player.transform);
		ai = Add<XCarController>("AI");
		ai.isAI = true;
		aiBody = Add<Collider>("Body", ai.transform);
		Add<RaceScene>("RaceScene").playerCarEngine = player;
	}

	/// <summary>
	/// Names the object after the item type. The hit sound name defaults to the one clip the
	/// AudioPlayer holds.
	/// </summary>
	Item NewItem(Item.ItemType type, string sound = "crash")
	{
		Item item = Add<Item>(type.ToString());
		item.iType = type;
		item.hitCarSndName = sound;
		return item;
	}

	/// <summary>
	/// Sends OnCollisionEnter from the car's Body collider, with the speed as the relative velocity
	/// along z.
	/// </summary>
	static void Hit(Item item, Collider car, float speed)
	{
		item.gameObject.SendMessage("OnCollisionEnter", new Collision(car.transform, new Vector3(0, 0, speed)));
	}

	/// <summary>
	/// Sends OnTriggerEnter with the car's Body collider, as a pickup or finish line would get it.
	/// </summary>
	static void Touch(Item item, Collider car) { item.gameObject.SendMessage("OnTriggerEnter", car); }

	[Fact]
	public void ObstacleHitByThePlayerRaisesTheTipIsPushedHidesAndComesBack()
	{
		Item obstacle = NewItem(Item.ItemType.Obstacle);
		Rigidbody body = obstacle.gameObject.AddComponent<Rigidbody>();
		obstacle.transform.position = new Vector3(5, 0, 50);
		// Lets the obstacle start while it is at z 50, the place it is expected to return to.
		Host.Run(0.1f);
		// A contact speed of 20 is expected to leave the body moving at 10 along z.
		Hit(obstacle, playerBody, 20);
		// Moving it away checks that the reset puts it back at its start.
		obstacle.transform.position = new Vector3(5, 0, 60);
		Assert.True(tip.activeSelf);
		Assert.Equal(1, GameUI.instance.cityBreakCount);
		Assert.Equal(10f, body.velocity.z);
		// After the hit the obstacle is still shown at 1.9 s, hidden by 2.1 s, still hidden at
		// 11.9 s, and back by 12.2 s at z 50 and at rest. The second hit then counts again, so the
		// reset rearms it.
		Host.Run(1.9f);
		Assert.True(obstacle.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(obstacle.gameObject.activeSelf);
		Host.Run(9.8f);
		Assert.False(obstacle.gameObject.activeSelf);
		Host.Run(0.3f);
		Assert.True(obstacle.gameObject.activeSelf);
		Assert.Equal(50f, obstacle.transform.position.z);
		Assert.Equal(0f, body.velocity.z);
		Hit(obstacle, playerBody, 20);
		Assert.Equal(2, GameUI.instance.cityBreakCount);
	}

	[Fact]
	public void ObstacleReactsOnceUntilResetAndOnlyThePlayerCountsAndOnlyDynamicBodiesMove()
	{
		Item obstacle = NewItem(Item.ItemType.Obstacle);
		Rigidbody body = obstacle.gameObject.AddComponent<Rigidbody>();
		// A kinematic body is expected to get no velocity from the hit.
		body.isKinematic = true;
		Host.Run(0.1f);
		// The AI's contact comes first and the player's second. Neither shows the tip or counts,
		// since, as the name says, the obstacle reacts once until reset and only the player
		// counts.
		Hit(obstacle, aiBody, 20);
		Hit(obstacle, playerBody, 20);
		Assert.False(tip.activeSelf);
		Assert.Equal(0, GameUI.instance.cityBreakCount);
		Assert.Equal(0f, body.velocity.z);
	}

	[Fact]
	public void NitroPickupFillsTheCarHidesAndIsBackAfterTwoSeconds()
	{
		Item nitro = NewItem(Item.ItemType.NitroYellow);
		Host.Run(0.1f);
		Touch(nitro, playerBody);
		// A yellow nitro pickup is expected to give the car 20 nitro.
		Assert.Equal(20f, player.nitro);
		Assert.False(nitro.gameObject.activeSelf);
		// The pickup stays hidden until between 1.9 and 2.1 s later; once it is back, the AI can
		// take it too.
		Host.Run(1.9f);
		Assert.False(nitro.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(nitro.gameObject.activeSelf);
		Touch(nitro, aiBody);
		Assert.Equal(20f, ai.nitro);
	}

	/// <summary>
	/// Builds an EndFlag with a hidden display child holding LAP2 and FINISH banners, and lets it
	/// start.
	/// </summary>
	Item FinishLine(out GameObject display)
	{
		Item finish = NewItem(Item.ItemType.EndFlag);
		display = new GameObject("display");
		display.transform.parent = finish.transform;
		new GameObject("LAP2").transform.parent = display.transform;
		new GameObject("FINISH").transform.parent = display.transform;
		display.SetActive(false);
		Host.Run(0.1f);
		return finish;
	}

	/// <summary>
	/// Reports the visible banner, or none when the display is hidden; LAP2 is checked before
	/// FINISH.
	/// </summary>
	static string Banner(GameObject display)
	{
		return !display.activeSelf ? "none" : display.transform.Find("LAP2").gameObject.activeSelf ? "LAP2"
			: display.transform.Find("FINISH").gameObject.activeSelf ? "FINISH" : "empty";
	}

	[Fact]
	public void FinishLineCountsEachCrossingAndShowsLap2ThenFinishThenHides()
	{
		GameObject display;
		Item finish = FinishLine(out display);
		// The first crossing leaves the lap count at 0 and the third reaches 2.
		Touch(finish, playerBody);
		Assert.Equal(0, player.getCurLap());
		// The LAP2 banner appears between 14.9 and 15.1 s after the crossing, not at once.
		Host.Run(14.9f);
		Assert.Equal("none", Banner(display));
		Host.Run(0.2f);
		Assert.Equal("LAP2", Banner(display));
		Touch(finish, playerBody);
		// In a two-lap match the second crossing is expected to bring FINISH instead of LAP2.
		Host.Run(15.1f);
		Assert.Equal("FINISH", Banner(display));
		Touch(finish, playerBody);
		Assert.Equal(2, player.getCurLap());
		// FINISH is still up 4.9 s after the third crossing and gone by 5.1 s.
		Host.Run(4.9f);
		Assert.Equal("FINISH", Banner(display));
		Host.Run(0.2f);
		Assert.Equal("none", Banner(display));
	}

	[Fact]
	public void FinishLineShowsFinishFirstInAOneLapMatchAndNoBannerForAiOrElimination()
	{
		GameObject display;
		Item finish = FinishLine(out display);
		// In a one-lap match, the AI's crossing shows no banner and leaves its lap at 0.
		XGlobal.instance.curCfgMatch.lap = 1;
		Touch(finish, aiBody);
		Host.Run(15.1f);
		Assert.Equal(0, ai.getCurLap());
		Assert.Equal("none", Banner(display));
		// In an Elimination match, the player's crossing shows no banner and leaves the lap at 0.
		XGlobal.instance.curCfgMatch.type = XGameConfigs.MatchType.Elimination;
		Touch(finish, playerBody);
		Host.Run(15.1f);
		Assert.Equal(0, player.getCurLap());
		Assert.Equal("none", Banner(display));
		XGlobal.instance.curCfgMatch.type = XGameConfigs.MatchType.Normal;
		// After updateLap(-1) on the player, a crossing in the one-lap Normal match is expected to
		// show FINISH, not LAP2.
		player.updateLap(-1);
		Touch(finish, playerBody);
		Host.Run(15.1f);
		Assert.Equal("FINISH", Banner(display));
	}

	[Fact]
	public void HitSoundPlaysOnEveryContactByThePlayerOnlyAndNotWithoutAName()
	{
		Item obstacle = NewItem(Item.ItemType.Obstacle);
		Item silent = NewItem(Item.ItemType.Obstacle, "");
		Host.Run(0.1f);
		// Unlike the tip, the sound plays on every player contact. The two player hits play; the
		// AI hit and the item with an empty sound name play nothing.
		Hit(obstacle, playerBody, 5);
		Hit(obstacle, playerBody, 5);
		Hit(obstacle, aiBody, 5);
		Hit(silent, playerBody, 5);
		Assert.Equal(2, sound.played.Count);
		Assert.Equal("crash", sound.played[0].name);
	}

	[Fact]
	public void DestorySelfRemovesItsObjectAfterItsTimeFromTheFirstFrame()
	{
		DestorySelf debris = Add<DestorySelf>("Debris");
		debris.destorySelfTime = 1.5f;
		// The timer is expected to start at the first frame, so the object is still there after
		// 1.5 s of running and gone 0.06 s later.
		Host.Run(1.5f);
		Assert.True(debris.gameObject != null);
		Host.Run(0.06f);
		Assert.True(debris.gameObject == null);
	}
}
