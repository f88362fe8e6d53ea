using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests {

	[Fact]
	public void CreatePlaneIsAGridCentredOnTheOrigin() {
		Mesh mesh = MeshFactory.CreatePlane(80f, 60f, 1f);
		Assert.Equal(81 * 61, mesh.vertices.Length);
		Assert.Equal(28800, mesh.triangles.Length);
		Assert.Equal(new Vector3(-40f, -30f, 0f), mesh.vertices[0]);
		Assert.Equal(new Vector3(40f, 30f, 0f), mesh.vertices[81 * 61 - 1]);
		Assert.Equal(new Vector2(0f, 0f), mesh.uv[0]);
		Assert.Equal(new Vector2(1f, 1f), mesh.uv[81 * 61 - 1]);
		Assert.All(mesh.normals, n => Assert.Equal(Vector3.back, n));
		// The first cell, 81 vertices a row: (0,0), (0,1), (1,0), then (1,0), (0,1), (1,1).
		Assert.Equal(new[] { 0, 81, 1, 1, 81, 82 }, mesh.triangles.Take(6));
	}

	[Fact]
	public void AnglesEqualWrapsRound() {
		Assert.True(Utilities.AnglesEqual(359.98f, 0.01f));
		Assert.False(Utilities.AnglesEqual(10f, 11f));
	}
}
