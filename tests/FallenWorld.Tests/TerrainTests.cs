/*
 * Builds each of the ten terrain maps in turn on a loaded stage and checks the merged meshes the
 * generator leaves. The generator's stderr is captured for each build, so any error it prints
 * fails the test. Vertex and triangle counts are checked against the map's tile data, and the last
 * map's bounds are checked directly.
 */
using System.Linq;
using FallenWorld.Host;
using UnityEngine;
using Xunit;
using static FallenWorld.Tests.Play;

namespace FallenWorld.Tests
{
	public class TerrainTests
	{
		static Mesh Merged(string name) => GameObject.Find(name).GetComponent<MeshFilter>().mesh;

		[Fact]
		public void EveryMapBuildsItsMergedTerrain()
		{
			ToStage(1);
			var generator = GameObject.Find("terrainGenerator").GetComponent<SCR_terrainGenerator>();
			for (int map = 0; map < 10; map++)
			{
				var stderr = System.Console.Error;
				var errors = new System.IO.StringWriter();
				System.Console.SetError(errors);
				generator.generate(map);
				System.Console.SetError(stderr);
				Assert.Equal("", errors.ToString()); // every combined piece has its mesh
				string prefix = "terrain0" + map;
				var col = Merged(prefix + "_COL");
				var ground = Merged(prefix + "_ground");
				// Only tiles whose tileType0 value is below 71 add collision, and each one adds a
				// quad of 4 vertices.
				Assert.Equal(4 * generator.GetComponent<SCR_mapData>().tileType0.Count(t => t < 71), col.vertices.Length);
				// Every 4 vertices make 2 triangles, or 6 indices. For example, 40 vertices need
				// 60 indices.
				Assert.Equal(col.vertices.Length / 2 * 3, col.triangles.Length);
				Assert.NotEmpty(ground.vertices);
				// Each u coordinate equals x * 0.1, so the ground texture repeats every 10 units
				// along x.
				Assert.All(ground.vertices.Zip(ground.uv), p => Assert.Equal(p.First.x * 0.1f, p.Second.x, 4));
				Assert.NotNull(GameObject.Find(prefix + "_shadow"));
				Game.Frame();
				// After a frame, no object tagged Finish may remain.
				Assert.Empty(GameObject.FindGameObjectsWithTag("Finish"));
			}
			// each map is 8 by 7 tiles of one unit, centred on the origin and laid flat
			var last = Merged("terrain09_COL");
			// Rounds to 3 decimals so that tiny float errors do not break the bounds check.
			float R(float f) => (float)System.Math.Round(f, 3);
			Assert.Equal((-4f, 4f, -3.5f, 3.5f), (R(last.vertices.Min(v => v.x)), R(last.vertices.Max(v => v.x)), R(last.vertices.Min(v => v.z)), R(last.vertices.Max(v => v.z))));
			Assert.All(last.vertices, v => Assert.Equal(0, v.y, 3));
		}
	}
}
