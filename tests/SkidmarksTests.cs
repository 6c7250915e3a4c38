using UnityEngine;
using Xunit;

public class SkidmarksTests
{
	public SkidmarksTests() { EngineLoop.Clear(); }

	[Fact]
	public void StripOfMarksBuildsOneQuadPerJoinedPairInARing()
	{
		GameObject manager = new GameObject("SkidmarksManager");
		Mesh mesh = new Mesh();
		manager.AddComponent<MeshFilter>().mesh = mesh;
		XSkidmarks skidmarks = manager.AddComponent<XSkidmarks>();
		skidmarks.maxMarks = 4;
		EngineLoop.Run(0.02f);

		int last = -1;
		for (int i = 0; i < 3; i++)
			last = skidmarks.AddSkidMark(new Vector3(0, 0, i), Vector3.up, 2, last);
		Assert.Equal(-1, skidmarks.AddSkidMark(Vector3.zero, Vector3.up, -0.5f, last));
		EngineLoop.Run(0.02f);
		Assert.Equal(12, mesh.triangles.Length);
		Assert.Equal(1, mesh.colors[0].a);
		// The strip's first section takes its side points from the second: the quad is markWidth wide.
		Assert.Equal(skidmarks.markWidth, (mesh.vertices[0] - mesh.vertices[1]).magnitude, 4);

		// Marks 3 and 4 fill slots 3 and 0; only sections whose predecessor is newer than 1 stay.
		last = skidmarks.AddSkidMark(new Vector3(0, 0, 3), Vector3.up, 1, last);
		Assert.Equal(4, skidmarks.AddSkidMark(new Vector3(0, 0, 4), Vector3.up, 1, last));
		EngineLoop.Run(0.02f);
		Assert.Equal(new Vector3(0, 0.02f, 4), (mesh.vertices[2] + mesh.vertices[3]) / 2);
		Assert.Equal(12, mesh.triangles.Length);
	}
}
