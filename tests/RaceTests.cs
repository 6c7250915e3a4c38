/*
 * Race scenarios run on a Track fixture: each test lets three simulated seconds pass, places a car
 * with Drive and steps the engine to check obstacles that get knocked away, nitro pickups, lap
 * counting at the end flag, skidmarks and suspension. Sounds are checked through console output,
 * which the constructor redirects into a StringWriter. All the tests share the static engine and
 * the console, so they depend on the assembly attribute in ToolsTests that turns off parallel
 * runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
	readonly Track track;
	readonly StringWriter console = new StringWriter();

	public RaceTests()
	{
		EngineLoop.Clear();
		track = new Track();
		// Several tests compare the whole captured text, so any other console output would make
		// them fail.
		Console.SetOut(console);
		EngineLoop.Run(3);
	}

	// Puts the car on the track at z, driving along it at 10 m/s.
	static void Drive(XCarController car, float z)
	{
		// Only z changes, so the car keeps its lane and its resting height.
		car.transform.position = new Vector3(car.transform.position.x, car.transform.position.y, z);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
	}

	[Fact]
	public void PlayerCarKnocksObstacleThatComesBackLater()
	{
		Vector3 pose = track.obstacle.transform.position;
		// From z 37 at 10 m/s the car covers 2 m in the 0.2 s, and the test expects it to reach
		// the obstacle in that time.
		Drive(track.player, 37);
		EngineLoop.Run(0.2f);
		Assert.Equal(1, GameUI.instance.cityBreakCount);
		Assert.True(GameUI.instance.transform.Find("CityBreak").gameObject.activeSelf);
		// The obstacle moves off at half the car's 10 m/s.
		Assert.Equal(5, track.obstacle.GetComponent<Rigidbody>().velocity.z, 3);
		Assert.Equal("sound: crash", console.ToString().Trim());
		EngineLoop.Run(1.8f);
		Assert.True(track.obstacle.gameObject.activeSelf);
		// The obstacle hides between 2.0 and 2.1 s after the knock, and ten seconds later it is
		// back at the pose recorded at the start.
		EngineLoop.Run(0.1f);
		Assert.False(track.obstacle.gameObject.activeSelf);
		EngineLoop.Run(10);
		Assert.True(track.obstacle.gameObject.activeSelf);
		Assert.Equal(pose, track.obstacle.transform.position);

		// An AI car knocks it too, silently and without counting.
		track.ai.transform.position = new Vector3(0, track.ai.transform.position.y, 0);
		// Drive keeps x, so the line above first puts the AI at x 0, where it meets the obstacle.
		Drive(track.ai, 37);
		EngineLoop.Run(0.2f);
		Assert.Equal(5, track.obstacle.GetComponent<Rigidbody>().velocity.z, 3);
		Assert.Equal(1, GameUI.instance.cityBreakCount);
		// The console still holds only the player's crash.
		Assert.Equal("sound: crash", console.ToString().Trim());
	}

	[Fact]
	public void CarPicksUpNitroThatComesBack()
	{
		Drive(track.player, 17);
		EngineLoop.Run(0.2f);
		Assert.Equal(20, track.player.nitro);
		Assert.False(track.nitro.gameObject.activeSelf);
		Assert.Equal("sound: nitro", console.ToString().Trim());
		EngineLoop.Run(2);
		Assert.True(track.nitro.gameObject.activeSelf);
	}

	[Fact]
	public void EndFlagCountsLapsAndShowsBanners()
	{
		Transform display = track.flag.transform.Find("display");
		Drive(track.player, 57);
		// The first pass over the flag leaves the lap at 0.
		EngineLoop.Run(0.3f);
		Assert.Equal(0, track.player.getCurLap());
		EngineLoop.Run(14.9f);
		Assert.True(display.Find("LAP2").gameObject.activeSelf);
		Assert.False(display.Find("FINISH").gameObject.activeSelf);
		Drive(track.player, 57);
		Drive(track.ai, 57);
		EngineLoop.Run(15.2f);
		// The AI is crossing for the first time, so it is still on lap 0.
		Assert.Equal((1, 0), (track.player.getCurLap(), track.ai.getCurLap()));
		Assert.True(display.Find("FINISH").gameObject.activeSelf);
		Assert.False(display.Find("LAP2").gameObject.activeSelf);
		Drive(track.player, 57);
		EngineLoop.Run(5);
		Assert.True(display.gameObject.activeSelf);
		// The banners stay up between 5 and 5.3 s and then the display hides.
		EngineLoop.Run(0.3f);
		Assert.False(display.gameObject.activeSelf);
	}

	[Fact]
	public void EliminationCountsLapsWithoutBanners()
	{
		// Clearing drops the Track that the constructor built, so matchIndex can be set before the
		// start.
		EngineLoop.Clear();
		Track elimination = new Track();
		elimination.race.matchIndex = 2;
		EngineLoop.Run(3);
		Drive(elimination.player, 57);
		EngineLoop.Run(15.5f);
		Assert.Equal(0, elimination.player.getCurLap());
		Assert.False(elimination.flag.transform.Find("display").gameObject.activeSelf);
	}

	[Fact]
	public void OnlyADriftingWheelLaysSkidmarks()
	{
		Mesh mesh = track.skidmarks.GetComponent<MeshFilter>().mesh;
		Drive(track.player, 0);
		EngineLoop.Run(0.5f);
		Assert.Empty(mesh.triangles);
		// Turning the car 30° while its velocity stays along z makes it slide, and that slide
		// angle is what carAngleABS reports.
		track.player.transform.eulerAngles = new Vector3(0, 30, 0);
		EngineLoop.Run(0.5f);
		Assert.Equal(30, track.player.carAngleABS, 3);
		// Four wheels, 25 steps each, every section but a strip's first joined to the one before.
		Assert.Equal(4 * 24 * 2, mesh.triangles.Length / 3);
		// Still drifting, but lifted off the road: the wheels lay no marks.
		track.player.transform.position += new Vector3(0, 3, 0);
		EngineLoop.Run(0.2f);
		Assert.Equal(4 * 24 * 2, mesh.triangles.Length / 3);
	}

	[Fact]
	public void WithoutSkidmarksManagerWheelsLogAndDrawNothing()
	{
		EngineLoop.Clear();
		Track bare = new Track();
		// With the manager inactive, the wheels find no skidmarks object and only log the message.
		bare.skidmarks.gameObject.SetActive(false);
		bare.player.transform.eulerAngles = new Vector3(0, 30, 0);
		Drive(bare.player, 0);
		EngineLoop.Run(1);
		Assert.Contains("No skidmarks object found", console.ToString());
	}

	[Fact]
	public void CarsSettleOnTheirWheelsAndOnlyThePlayersShakeOnceReady()
	{
		EngineLoop.Clear();
		Track idle = new Track();
		// With the race disabled, GameUI.isReady stays false while the cars settle.
		idle.race.enabled = false;
		GameUI.isReady = false;
		EngineLoop.Run(1);
		// The AI's wheels damp at a tenth, so its body is still bouncing.
		Assert.Equal(0.325f, idle.player.transform.position.y, 3);
		Assert.NotEqual(0.325f, idle.ai.transform.position.y, 2);
		EngineLoop.Run(3);
		Assert.Equal(0.325f, idle.player.transform.position.y, 3);
		Assert.Equal(0.325f, idle.ai.transform.position.y, 3);
		Assert.True(Math.Abs(idle.ai.GetComponent<Rigidbody>().velocity.y) < 0.01f);
		Transform playerWheel = idle.player.transform.GetChild(0), aiWheel = idle.ai.transform.GetChild(0);
		// Before the race is ready, the player's wheel sits still.
		Assert.Equal(0, playerWheel.localPosition.y);

		idle.race.enabled = true;
		EngineLoop.Run(0.1f);
		Assert.True(GameUI.isReady);
		Assert.NotEqual(0, playerWheel.localPosition.y);
		Assert.Equal(0, aiWheel.localPosition.y);
	}
}
