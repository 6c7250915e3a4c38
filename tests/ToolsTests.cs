/*
 * Checks the XUtils Tools helpers: time text, float and vector checks, Swap, copying prefabs under
 * a parent, and destroying children. The assembly attribute below turns off parallel runs for
 * every test class, since they all share the static EngineLoop.
 */
using UnityEngine;
using Xunit;
using XUtils;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolsTests
{
	public ToolsTests() { EngineLoop.Clear(); }

	[Fact]
	public void TimeText()
	{
		// 65123 ms is 1 min, 5 s and 123 ms, shown with 12 hundredths; 720999 ms gives 12 min, 0 s
		// and 99 hundredths.
		Assert.Equal("01:05:12", Tools.convertToMinuteTime(65123));
		Assert.Equal("12:00:99", Tools.convertToMinuteTime(720999));
		// 3725000 ms is 1 h, 2 min and 5 s.
		Assert.Equal("01:02:05", Tools.convertToHourTime(3725000));
		Assert.Equal("10:00:59", Tools.convertToHourTime(36059999));
	}

	[Fact]
	public void NumberAndVectorHelpers()
	{
		Assert.True(Tools.FloatEqual(1f, 1.00005f));
		// A difference equal to the tolerance of 0.5 does not count as equal.
		Assert.False(Tools.FloatEqual(1f, 1.5f, 0.5f));
		Assert.True(Tools.FloatFlagEqual(-2, -3));
		// The helper compares signs, and zero counts as neither sign.
		Assert.False(Tools.FloatFlagEqual(0, 0));
		Assert.Equal(Tools.VectorDir.X, Tools.GetVectorDir(new Vector3(3, 1, 2)));
		Assert.Equal(Tools.VectorDir.Y, Tools.GetVectorDir(new Vector3(-1, 0, -2)));
		Assert.Equal(Tools.VectorDir.Z, Tools.GetVectorDir(new Vector3(1, 1, 0)));
		int a = 1, b = 2;
		Tools.Swap(ref a, ref b);
		Assert.Equal((2, 1), (a, b));
	}

	[Fact]
	public void PrefabCopies()
	{
		GameObject prefab = new GameObject("Prefab");
		prefab.transform.position = new Vector3(100, 0, 0);
		new GameObject("Child").transform.SetParent(prefab.transform, false);
		Transform parent = new GameObject("Parent").transform;
		parent.position = new Vector3(0, 5, 0);

		GameObject copy = Tools.Instantiate(prefab, parent, new Vector3(1, 0, 0));
		// The copy is placed at the parent's position plus the offset: (0,5,0) + (1,0,0).
		Assert.Equal(new Vector3(1, 5, 0), copy.transform.position);
		Assert.Equal("Child", copy.transform.GetChild(0).name);
		// Without an offset, the prefab's x of 100 is kept and shifted by the parent.
		Assert.Equal(new Vector3(100, 5, 0), Tools.instantiateUI(prefab, parent).transform.position);
		Assert.Equal(new Vector3(0, 7, 0), Tools.instantiateUI(prefab, parent, new Vector3(0, 2, 0)).transform.position);

		RectTransform rect = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
		RectTransform rectCopy = Tools.InstantiateRectTransform(rect, parent, new Vector2(3, 4), new Vector3(2, 2, 2));
		Assert.Equal((parent, 3f, 2f), (rectCopy.parent, rectCopy.anchoredPosition.x, rectCopy.localScale.y));

		Tools.DestroyChildren(parent);
		// Destruction waits for the next frame, so all four copies are still children here.
		Assert.Equal(4, parent.childCount);
		EngineLoop.Run(0.02f);
		Assert.Equal(0, parent.childCount);
		// A destroyed object converts to false.
		Assert.False(copy);
	}
}
