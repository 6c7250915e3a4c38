// Plays the race scene on the engine stand-in: the player car settles on its wheels, drives
// along the track (its velocity set here in place of the driver's input), drifts, picks up the
// nitro, knocks the obstacle and crosses the end flag twice; the AI car crosses it once.
using System;
using UnityEngine;

static class Program
{
	static Track track;
	static string last = "";

	static void Main()
	{
		track = new Track();
		Rigidbody player = track.player.GetComponent<Rigidbody>();
		Rigidbody ai = track.ai.GetComponent<Rigidbody>();
		Run(3);
		XGameConfigs.Match match = XGlobal.instance.curCfgMatch;
		Console.WriteLine($"match: {match.type}, {match.lap} laps; player's car {XUser.instance.GetCarData(0).carName}, top speed {XUser.instance.GetCarData(0).TopSpeed}");
		Console.WriteLine($"t={Time.time:F2} settled: player ride height {track.player.transform.position.y:F3}, AI {track.ai.transform.position.y:F3}");
		player.velocity = new Vector3(0, 0, 10);
		ai.velocity = new Vector3(0, 0, 8);
		Run(0.5f);
		track.player.transform.eulerAngles = new Vector3(0, 30, 0);
		Run(1);
		track.player.transform.eulerAngles = Vector3.zero;
		Mesh mesh = track.skidmarks.GetComponent<MeshFilter>().mesh;
		Console.WriteLine($"t={Time.time:F2} after the drift: {mesh.vertices.Length / 4} joined skidmark sections, {mesh.triangles.Length / 3} mesh triangles");
		Run(5.5f);
		// Round the loop: the car is put back before the flag for its second crossing.
		track.player.transform.position = new Vector3(0, track.player.transform.position.y, 45);
		Run(1.5f);
		ai.velocity = player.velocity = Vector3.zero;
		Run(30);
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 0.01f; t += Time.fixedDeltaTime)
		{
			EngineLoop.Run(Time.fixedDeltaTime);
			Transform display = track.flag.transform.Find("display");
			string banner = !display.gameObject.activeSelf ? "none" : display.Find("LAP2").gameObject.activeSelf ? "LAP2" : "FINISH";
			string now = $"player nitro {track.player.nitro}, lap {track.player.getCurLap()}; AI lap {track.ai.getCurLap()}; " +
				$"cityBreakCount {GameUI.instance.cityBreakCount}; obstacle {(track.obstacle.gameObject.activeSelf ? "shown" : "hidden")}; flag banner {banner}";
			if (now != last) Console.WriteLine($"t={Time.time:F2} {now}");
			last = now;
		}
	}
}
