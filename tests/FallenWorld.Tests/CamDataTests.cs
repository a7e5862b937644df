/*
 * Checks SCR_camData's culling by x range on renderers placed along the x axis. It covers the
 * camera's own child renderer, a dynamic camera that shows everything and pauses culling, and
 * culling switched off at start. Tests run one at a time, and each starts from Engine.Reset.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FallenWorld.Tests
{
	public class CamDataTests
	{
		static Renderer At(float x)
		{
			var g = new GameObject("prop");
			g.transform.position = new Vector3(x, 0, 0);
			return g.AddComponent<Renderer>();
		}

		[Fact]
		public void CullingHidesOutsideShowsInsideAndWaitsForTheDynamicCamera()
		{
			Engine.Reset();
			var cam = new GameObject("MainCamera");
			var data = cam.AddComponent<SCR_camData>();
			var own = new GameObject("camProp").AddComponent<Renderer>();
			own.transform.parent = cam.transform;
			// World x 50 is outside the limits, yet this renderer stays on because it sits under
			// the camera.
			own.transform.position = new Vector3(50, 0, 0);
			Renderer near = At(1), far = At(20);
			data.startUp(true);

			data.updateCullLimit(new float[] { -5, 5 });
			Assert.True(near.enabled);
			Assert.False(far.enabled);
			Assert.True(own.enabled);

			data.setCamDynamic(true);
			Assert.True(far.enabled);
			data.updateCullLimit(new float[] { -5, 5 });
			Assert.True(far.enabled);

			data.setCamDynamic(false);
			data.updateCullLimit(new float[] { -5, 5 });
			Assert.False(far.enabled);
			// With limits 15 to 25, far at x 20 is now inside and comes back on, while near at x 1
			// is switched off.
			data.updateCullLimit(new float[] { 15, 25 });
			Assert.True(far.enabled);
			Assert.False(near.enabled);
		}

		[Fact]
		public void CullingOffLeavesEverythingShown()
		{
			Engine.Reset();
			var data = new GameObject("MainCamera").AddComponent<SCR_camData>();
			Renderer far = At(20);
			data.startUp(false);
			data.updateCullLimit(new float[] { -5, 5 });
			Assert.True(far.enabled);
		}
	}
}
