/*
 * Builds a flat grid mesh centred on the origin and facing -z, with UVs running 0 to 1 across the
 * plane and a random grey tint per vertex. The integer overload stores its arguments in static
 * fields that the grid helpers read, so the helpers give correct values only during that call.
 */
using UnityEngine;

public static class MeshFactory {

	private static float _meshWidth;
	private static float _meshHeight;
	private static int _gridWidth;
	private static int _gridHeight;

	public static Mesh CreatePlane(float meshWidth, float meshHeight, float desiredGridSize) {
		// Cell counts are rounded, so 80 wide with size 1 gives 80 cells; the real cell size is
		// then width divided by count.
		int gridWidth = Mathf.RoundToInt(meshWidth / desiredGridSize);
		int gridHeight = Mathf.RoundToInt(meshHeight / desiredGridSize);
		return CreatePlane(meshWidth, meshHeight, gridWidth, gridHeight);
	}

	public static Mesh CreatePlane(float meshWidth, float meshHeight, int gridWidth, int gridHeight) {
		_meshWidth = meshWidth;
		_meshHeight = meshHeight;
		_gridWidth = gridWidth;
		_gridHeight = gridHeight;
		// For an 80 by 60 grid: 81 * 61 = 4941 vertices and 80 * 60 * 6 = 28800 indices, two
		// triangles per cell.
		int vertexCount = (gridWidth + 1) * (gridHeight + 1);
		int indexCount = gridWidth * gridHeight * 6;
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		int[] triangles = new int[indexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Color[] colors = new Color[vertexCount];
		int index = 0;
		for (int y = 0; y <= gridHeight; ++y) {
			for (int x = 0; x <= gridWidth; ++x) {
				vertices[index] = GridCorner(x, y);
				uv[index] = GridUV(x, y);
				normals[index] = Vector3.back;
				//slight random shade per vertex
				float rand = Random.Range(0.9f, 1f);
				colors[index] = new Color(rand, rand, rand);
				++index;
			}
		}
		index = 0;
		for (int y = 0; y < gridHeight; ++y) {
			for (int x = 0; x < gridWidth; ++x) {
				triangles[index++] = GridVertexIndex(x, y);
				triangles[index++] = GridVertexIndex(x, y + 1);
				triangles[index++] = GridVertexIndex(x + 1, y);
				triangles[index++] = GridVertexIndex(x + 1, y);
				triangles[index++] = GridVertexIndex(x, y + 1);
				triangles[index++] = GridVertexIndex(x + 1, y + 1);
			}
		}
		return new Mesh { vertices = vertices, uv = uv, triangles = triangles, normals = normals, colors = colors};
	}

	private static Vector3 GridCorner(int x, int y) {
		// Offsetting by half the size centres the plane: corner (0, 0) of an 80 by 60 plane is at
		// (-40, -30).
		return new Vector3(x * _meshWidth / _gridWidth - _meshWidth * 0.5f,
		              y * _meshHeight / _gridHeight - _meshHeight * 0.5f, 0f);
	}
	
	private static Vector2 GridUV(int x, int y) {
		return new Vector2((float)x / _gridWidth, (float)y / _gridHeight);
	}
	
	private static int GridVertexIndex(int x, int y) {
		// Row-major: with 80 cells per row, vertex (1, 1) is 1 * 81 + 1 = 82.
		return y * (_gridWidth + 1) + x;
	}

}
