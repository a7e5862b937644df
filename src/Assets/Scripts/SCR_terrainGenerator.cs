/*
 * Builds a level's terrain from the tile-code array in SCR_mapData. generate walks the grid row by
 * row and spawns a temporary GameObject for each mesh layer a tile needs; each piece is tagged
 * "Finish" and named after its layer ("collider", "edge", "ground", "elevated", "block", "shadow"
 * or "road"). createShadow then adds shadow pieces around raised tiles. mergeMesh gathers each
 * layer's pieces through the tag, combines them into one mesh on a new object and destroys the
 * pieces, and mergeTexture gives the ground and elevated meshes planar UVs. Every piece, shadows
 * included, must exist before the merges run, because each merge searches the whole scene by tag.
 * generate then renames the merged objects using the com number.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_terrainGenerator : MonoBehaviour
{
	/// <summary>
	/// Slot 0 serves codes 0, 21–40 and 61–70, slot 1 code 11 and slot 2 code 41.
	/// </summary>
	public Mesh[] meshCol_Flat;
	
	/// <summary>
	/// Indexed by edge shape: slot 0 for codes 1–4, slot 1 for 5–8 and slot 2 for 12–15.
	/// meshCol_Edge, mesh_EdgeCliff and mesh_ElevatedCliff all share this layout.
	/// </summary>
	public Mesh[] meshCol_Edge;
	
	/// <summary>
	/// Slot 0 is the ground tile and slot 1 the default raised top.
	/// </summary>
	public Mesh[] mesh_Flat;
	
	/// <summary>
	/// Slots 0–2 follow the edge-shape layout, and slot 3 is the single extra piece placed at the
	/// origin on map 9.
	/// </summary>
	public Mesh[] mesh_Edge;
	
	public Mesh[] mesh_EdgeCliff;
	
	public Mesh[] mesh_ElevatedCliff;
	
	/// <summary>
	/// Slot 0 is the one rotatable road shape, and slots 1 and up hold shapes 4 and above (index =
	/// shape - 3); mesh_Road_1 uses the same layout.
	/// </summary>
	public Mesh[] mesh_Road_0;
	
	public Mesh[] mesh_Road_1;
	
	/// <summary>
	/// Four variants, picked by createShadow through its mesh slot argument.
	/// </summary>
	public Mesh[] mesh_Shadow;
	
	/// <summary>
	/// Block, block shadow, tower and tower shadow arrays are indexed by blockSlot or towerSlot: 0
	/// below map 7, 1 from map 7 up.
	/// </summary>
	public Mesh[] meshCol_Block;
	
	public Mesh[] mesh_Block;
	
	public Mesh[] mesh_BlockShadow;
	
	public Mesh[] mesh_Tower;
	
	public Mesh[] mesh_TowerShadow;
	
	/// <summary>
	/// com is passed to getMap and also picks the cliff meshes (maps 4–6), the second block and
	/// tower variant (7 and up), the special block handling on map 9 and the number in the merged
	/// object names.
	/// </summary>
	public virtual void generate(int com)
	{
		int tileIndex = 0;
		((SCR_mapData)GetComponent(typeof(SCR_mapData))).getMap(com);
		int blockSlot = 0;
		int towerSlot = 0;
		int cliff = 0;
		bool hasBlock = false;
		bool hasEdge = false;
		bool hasRoad = false;
		switch (com)
		{
		case 4:
		case 5:
		case 6:
			cliff = 1;
			break;
		}
		if (com >= 7)
		{
			blockSlot = 1;
			towerSlot = 1;
		}
		int[] mapSize = ((SCR_mapData)GetComponent(typeof(SCR_mapData))).mapSize;
		int[] tileType = ((SCR_mapData)GetComponent(typeof(SCR_mapData))).tileType0;
		// Holds 1 for each tile that casts shadow onto its neighbours: codes 1–20, code 41 and, on
		// map 9 only, blocks and towers. createShadow only reads it.
		int[] tileEdge = new int[tileType.Length];
		float mapWidth = mapSize[0];
		float mapHeight = mapSize[1];
		// Centres the grid on the world origin: column j sits at x = j - w/2 + 0.5, and row i at z
		// = h/2 - 0.5 - i. For example, w = 4 gives x from -1.5 to 1.5, and row 0 has the largest
		// z.
		Vector3 offset = new Vector3((float)(mapWidth * -0.5 + 0.5), 0f, (float)(mapHeight * 0.5 - 0.5));
		for (int i = 0; i < mapSize[1]; i++)
		{
			for (int j = 0; j < mapSize[0]; j++)
			{
				int tile = tileType[tileIndex];
				Vector3 tilePos = new Vector3(j, 0f, -i) + offset;
				// Reset for each tile. The collider step sets it for edge and block codes, and the
				// edge and elevated pieces reuse that value.
				float angle = 0f;
				if (tile < 71)
				{
					GameObject colliderPiece = new GameObject("collider");
					colliderPiece.tag = "Finish";
					colliderPiece.transform.position = tilePos;
					colliderPiece.AddComponent(typeof(MeshFilter));
					Mesh colliderMesh = null;
					// The ranges do not overlap, so at most one of these checks picks the collider
					// mesh.
					if (tile == 0 || (tile >= 21 && tile < 41) || (tile >= 61 && tile < 71))
					{
						colliderMesh = meshCol_Flat[0];
					}
					if (tile >= 1 && tile <= 4)
					{
						colliderMesh = meshCol_Edge[0];
						// Example: code 3 gives (3 - 1) * 90 = 180 degrees.
						angle = (tile - 1) * 90;
					}
					if (tile >= 5 && tile <= 8)
					{
						colliderMesh = meshCol_Edge[1];
						angle = (tile - 5) * 90;
					}
					if (tile >= 12 && tile <= 15)
					{
						colliderMesh = meshCol_Edge[2];
						angle = (tile - 12) * 90;
					}
					if (tile == 11)
					{
						colliderMesh = meshCol_Flat[1];
					}
					if (tile == 41)
					{
						colliderMesh = meshCol_Flat[2];
					}
					if (tile >= 51 && tile < 61)
					{
						angle = (tile - 51) * 90;
						colliderMesh = meshCol_Block[blockSlot];
					}
					// Every piece uses X 270 and Y 180 as its base orientation; only the Z angle
					// carries the quarter turn.
					colliderPiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
					((MeshFilter)colliderPiece.GetComponent(typeof(MeshFilter))).mesh = colliderMesh;
				}
				// Code 11 is raised but gets no edge piece; cliff maps use the cliff variant of
				// each edge shape.
				if (tile > 0 && tile < 21 && tile != 11)
				{
					GameObject edgePiece = new GameObject("edge");
					edgePiece.tag = "Finish";
					edgePiece.transform.position = tilePos;
					edgePiece.AddComponent(typeof(MeshFilter));
					Mesh edgeMesh = null;
					if (tile >= 1 && tile <= 4)
					{
						if (cliff == 0)	
						{
							edgeMesh = mesh_Edge[0];
						}
						else
						{
							edgeMesh = mesh_EdgeCliff[0];
						}
					}
					if (tile >= 5 && tile <= 8)
					{
						if (cliff == 0)	
						{
							edgeMesh = mesh_Edge[1];
						}
						else
						{
							edgeMesh = mesh_EdgeCliff[1];
						}
					}
					if (tile >= 12 && tile <= 15)
					{
						if (cliff == 0)	
						{
							edgeMesh = mesh_Edge[2];
						}
						else
						{
							edgeMesh = mesh_EdgeCliff[2];
						}
					}
					edgePiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
					((MeshFilter)edgePiece.GetComponent(typeof(MeshFilter))).mesh = edgeMesh;
					hasEdge = true;
				}
				// Blocks and towers stand on ground except on map 9, where they count as raised in
				// tileEdge instead.
				if (tile == 0 || ((tile >= 21 && tile < 41) || ((tile >= 51 && tile < 71) && com != 9)))
				{
					GameObject groundPiece = new GameObject("ground");
					groundPiece.tag = "Finish";
					groundPiece.transform.position = tilePos;
					groundPiece.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
					groundPiece.AddComponent(typeof(MeshFilter));
					((MeshFilter)groundPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_Flat[0];
				}
				if (tile >= 1 && tile < 21)
				{
					GameObject elevatedPiece = new GameObject("elevated");
					elevatedPiece.tag = "Finish";
					elevatedPiece.transform.position = tilePos;
					elevatedPiece.AddComponent(typeof(MeshFilter));
					// On cliff maps the three edge shapes replace this default top with a cliff
					// top that uses the same rotation.
					Mesh elevatedMesh = mesh_Flat[1];
					if (cliff == 1)
					{
						if (tile >= 1 && tile <= 4)
						{
							elevatedMesh = mesh_ElevatedCliff[0];
						}
						if (tile >= 5 && tile <= 8)
						{
							elevatedMesh = mesh_ElevatedCliff[1];
						}
						if (tile >= 12 && tile <= 15)
						{
							elevatedMesh = mesh_ElevatedCliff[2];
						}
					}
					((MeshFilter)elevatedPiece.GetComponent(typeof(MeshFilter))).mesh = elevatedMesh;
					elevatedPiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
				}
				if (tile >= 51 && tile < 71)
				{
					GameObject blockPiece = new GameObject("block");
					blockPiece.tag = "Finish";
					blockPiece.transform.position = tilePos;
					blockPiece.AddComponent(typeof(MeshFilter));
					bool hasShadow = true;
					// On map 9, blocks and towers get no shadow piece of their own.
					if (com == 9)
					{
						hasShadow = false;
					}
					GameObject shadowPiece = null;
					if (hasShadow)
					{
						shadowPiece = new GameObject("shadow");
						shadowPiece.tag = "Finish";
						shadowPiece.transform.position = tilePos;
						shadowPiece.AddComponent(typeof(MeshFilter));
					}
					if (tile < 61)
					{
						// Codes 51–60 are blocks and 61–70 are towers; each turns by (code - base)
						// * 90.
						angle = (tile - 51) * 90;
						((MeshFilter)blockPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_Block[blockSlot];
						if (hasShadow)
						{
							((MeshFilter)shadowPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_BlockShadow[blockSlot];
						}
					}
					else
					{
						angle = (tile - 61) * 90;
						((MeshFilter)blockPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_Tower[towerSlot];
						if (hasShadow)
						{
							((MeshFilter)shadowPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_TowerShadow[towerSlot];
						}
					}
					blockPiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
					if (hasShadow)
					{
						// Copying the block's final rotation keeps the shadow aligned with it.
						shadowPiece.transform.rotation = blockPiece.transform.rotation;
					}
					hasBlock = true;
				}
				if (tile >= 21 && tile < 41)
				{
					GameObject roadPiece = new GameObject("road");
					roadPiece.tag = "Finish";
					roadPiece.transform.position = tilePos;
					roadPiece.AddComponent(typeof(MeshFilter));
					int roadSet = 0;
					Mesh roadMesh = null;
					// Codes 21–30 use set 0 and 31–40 set 1. Shapes 0–3 share one mesh rotated by
					// shape * 90, and higher shapes pick mesh shape - 3 with no rotation. Example:
					// tile 35 gives shape 14, which becomes set 1, shape 4 and mesh_Road_1[1].
					int roadShape = tile - 21;
					if (roadShape >= 10)
					{
						roadShape -= 10;
						roadSet = 1;
					}
					if (roadShape < 4)
					{
						if (roadSet == 0)	
						{
							roadMesh = mesh_Road_0[0];
						}
						if (roadSet == 1)	
						{
							roadMesh = mesh_Road_1[0];
						}
						angle = roadShape * 90;
					}
					else
					{
						if (roadSet == 0)	
						{
							roadMesh = mesh_Road_0[roadShape - 3];
						}
						if (roadSet == 1)	
						{
							roadMesh = mesh_Road_1[roadShape - 3];
						}
					}
					roadPiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
					((MeshFilter)roadPiece.GetComponent(typeof(MeshFilter))).mesh = roadMesh;
					hasRoad = true;
				}
				if ((tile > 0 && tile < 21) || (tile == 41 || ((tile >= 51 && tile < 71) && com == 9)))
				{
					// Raised marks are written only here, after every layer for the tile has been
					// spawned.
					tileEdge[tileIndex] = 1;
				}
				tileIndex++;
			}
		}
		if (com == 9)
		{
			GameObject edgePiece = new GameObject("edge");
			edgePiece.tag = "Finish";
			edgePiece.transform.position = Vector3.zero;
			edgePiece.AddComponent(typeof(MeshFilter));
			edgePiece.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
			((MeshFilter)edgePiece.GetComponent(typeof(MeshFilter))).mesh = mesh_Edge[3];
			hasEdge = true;
		}
		// Shadows must be spawned before the "shadow" merge so that it combines them with the
		// block shadows in one mesh.
		createShadow(mapSize, tileEdge, offset);
		// Collider, ground, elevated and shadow merges always run; edge, road and block merges run
		// only if some tile produced that layer, and their variables stay null otherwise.
		GameObject mergedCollider = new GameObject("mergeMesh");
		mergeMesh(mergedCollider, "collider");
		GameObject mergedEdge = null;
		if (hasEdge)
		{
			mergedEdge = new GameObject("mergeMesh");
			mergeMesh(mergedEdge, "edge");
		}
		GameObject mergedGround = new GameObject("mergeMesh");
		mergeMesh(mergedGround, "ground");
		// Runs after the merge because it reads the combined mesh's vertices.
		mergeTexture(mergedGround);
		GameObject mergedElevated = new GameObject("mergeMesh");
		mergeMesh(mergedElevated, "elevated");
		mergeTexture(mergedElevated);
		GameObject mergedRoad = null;
		if (hasRoad)
		{
			mergedRoad = new GameObject("mergeMesh");
			mergeMesh(mergedRoad, "road");
		}
		GameObject mergedShadow = new GameObject("mergeMesh");
		mergeMesh(mergedShadow, "shadow");
		GameObject mergedBlock = null;
		if (hasBlock)
		{
			mergedBlock = new GameObject("mergeMesh");
			mergeMesh(mergedBlock, "block");
		}
		// Renames over the "MERGED_" names. com is padded to two digits: com 7 gives
		// "terrain07_ground" and com 12 gives "terrain12_ground". The has-flags keep the loop off
		// the null objects.
		int part = 0;
		while (part < 7)
		{
			string meshName = "terrain";
			if (com < 10)
			{
				meshName += "0";
			}
			meshName += com.ToString();
			if (part == 0)
			{
				meshName += "_COL";
				mergedCollider.name = meshName;
			}
			if (part == 1 && hasEdge)
			{
				meshName += "_edge";
				mergedEdge.name = meshName;
			}
			if (part == 2)
			{
				meshName += "_ground";
				mergedGround.name = meshName;
			}
			if (part == 3)
			{
				meshName += "_elevated";
				mergedElevated.name = meshName;
			}
			if (part == 4)
			{
				meshName += "_shadow";
				mergedShadow.name = meshName;
			}
			if (part == 5 && hasRoad)
			{
				meshName += "_road";
				mergedRoad.name = meshName;
			}
			if (part == 6 && hasBlock)
			{
				meshName += "_block";
				mergedBlock.name = meshName;
			}
			part++;
		}
	}
	
	/// <summary>
	/// Places shadow pieces on each unraised tile according to which of its eight neighbours are
	/// marked raised.
	/// </summary>
	private void createShadow(int[] mapSize, int[] tileEdge, Vector3 offset)
	{
		int tileIndex = 0;
		float mapWidth = mapSize[0];
		// Clockwise from the previous row: even indices 0, 2, 4 and 6 are the sides (previous row,
		// right, next row, left), and odd indices are the diagonals between them.
		Vector2[] neighbourOffset = new Vector2[8]
		{
			new Vector2(0, -1),
			new Vector2(1, -1),
			new Vector2(1, 0),
			new Vector2(1, 1),
			new Vector2(0, 1),
			new Vector2(-1, 1),
			new Vector2(-1, 0),
			new Vector2(-1, -1)
		};
		for (int i = 0; i < mapSize[1]; i++)
		{
			for (int j = 0; j < mapSize[0]; j++)
			{
				if (tileEdge[tileIndex] == 0)
				{
					Vector3 tilePos = new Vector3(j, 0f, -i) + offset;
					int[] edgeNear = new int[8];
					for (int k = 0; k < 8; k++)
					{
						bool onMap = true;
						int[] neighbour = new int[2];
						// Recovers the column and row from the flat index. Example: width 5 and
						// index 12 give column 2 and row 2.
						neighbour[0] = (int)Mathf.Floor(tileIndex % mapWidth);
						neighbour[1] = (int)Mathf.Floor(tileIndex / mapWidth);
						neighbour[0] = (int)(neighbour[0] + neighbourOffset[k].x);
						neighbour[1] = (int)(neighbour[1] + neighbourOffset[k].y);
						// Neighbours off the map count as not raised.
						if (neighbour[0] < 0 || neighbour[0] >= mapSize[0] || neighbour[1] < 0 || neighbour[1] >= mapSize[1])
						{
							onMap = false;
						}
						if (onMap)
						{
							int neighbourIndex = neighbour[1] * mapSize[0] + neighbour[0];
							if (tileEdge[neighbourIndex] == 1)
							{
								edgeNear[k] = 1;
							}
						}
					}
					// Slot 0 is a lone raised diagonal with both flanking sides clear, slot 1 a
					// single raised side with both perpendicular sides clear, slot 2 two adjacent
					// raised sides and slot 3 three. The checks are independent, so one tile can
					// get several pieces.
					if (edgeNear[1] == 1 && edgeNear[0] == 0 && edgeNear[2] == 0)
					{
						createShadowSingle(0, tilePos, 1);
					}
					if (edgeNear[3] == 1 && edgeNear[2] == 0 && edgeNear[4] == 0)
					{
						createShadowSingle(0, tilePos, 2);
					}
					if (edgeNear[5] == 1 && edgeNear[4] == 0 && edgeNear[6] == 0)
					{
						createShadowSingle(0, tilePos, 3);
					}
					if (edgeNear[7] == 1 && edgeNear[6] == 0 && edgeNear[0] == 0)
					{
						createShadowSingle(0, tilePos, 0);
					}
					if (edgeNear[0] == 1 && edgeNear[6] == 0 && edgeNear[2] == 0)
					{
						createShadowSingle(1, tilePos, 0);
					}
					if (edgeNear[2] == 1 && edgeNear[0] == 0 && edgeNear[4] == 0)
					{
						createShadowSingle(1, tilePos, 1);
					}
					if (edgeNear[4] == 1 && edgeNear[2] == 0 && edgeNear[6] == 0)
					{
						createShadowSingle(1, tilePos, 2);
					}
					if (edgeNear[6] == 1 && edgeNear[4] == 0 && edgeNear[0] == 0)
					{
						createShadowSingle(1, tilePos, 3);
					}
					if (edgeNear[0] == 1 && edgeNear[6] == 1 && edgeNear[2] == 0)
					{
						createShadowSingle(2, tilePos, 0);
					}
					if (edgeNear[2] == 1 && edgeNear[0] == 1 && edgeNear[4] == 0)
					{
						createShadowSingle(2, tilePos, 1);
					}
					if (edgeNear[4] == 1 && edgeNear[2] == 1 && edgeNear[6] == 0)
					{
						createShadowSingle(2, tilePos, 2);
					}
					if (edgeNear[6] == 1 && edgeNear[4] == 1 && edgeNear[0] == 0)
					{
						createShadowSingle(2, tilePos, 3);
					}
					if (edgeNear[0] == 1 && edgeNear[6] == 1 && edgeNear[2] == 1)
					{
						createShadowSingle(3, tilePos, 0);
					}
					if (edgeNear[2] == 1 && edgeNear[0] == 1 && edgeNear[4] == 1)
					{
						createShadowSingle(3, tilePos, 1);
					}
					if (edgeNear[4] == 1 && edgeNear[2] == 1 && edgeNear[6] == 1)
					{
						createShadowSingle(3, tilePos, 2);
					}
					if (edgeNear[6] == 1 && edgeNear[4] == 1 && edgeNear[0] == 1)
					{
						createShadowSingle(3, tilePos, 3);
					}
				}
				tileIndex++;
			}
		}
	}
	
	private void createShadowSingle(int shMeshSlot, Vector3 shPos, int shRotSlot)
	{
		// The rotation slot becomes quarter turns about Z: slot 3 gives 270 degrees.
		float angle = shRotSlot * 90;
		GameObject shadowPiece = new GameObject("shadow");
		shadowPiece.tag = "Finish";
		shadowPiece.transform.position = shPos;
		shadowPiece.transform.localEulerAngles = new Vector3(270f, 180f, angle);
		shadowPiece.AddComponent(typeof(MeshFilter));
		((MeshFilter)shadowPiece.GetComponent(typeof(MeshFilter))).mesh = mesh_Shadow[shMeshSlot];
	}
	
	/// <summary>
	/// Combines every "Finish" object named exactly mergeName into one mesh on mm and destroys
	/// those pieces. generate later renames the temporary "MERGED_" name.
	/// </summary>
	private void mergeMesh(GameObject mm, string mergeName)
	{
		mm.name = "MERGED_" + mergeName;
		GameObject[] pieces = GameObject.FindGameObjectsWithTag("Finish");
		// Sized for every tagged object and then trimmed with Array.Resize to the count that
		// matched.
		CombineInstance[] combine = new CombineInstance[pieces.Length];
		int count = 0;
		foreach (GameObject piece in pieces)
		{
			// Destroy takes effect only after the current frame, so pieces from earlier merges
			// still show up in the tag search; this name check skips them.
			if (piece.name != mergeName)
			{
				continue;
			}
			MeshFilter meshFilter = (MeshFilter)piece.GetComponent(typeof(MeshFilter));
			combine[count].mesh = meshFilter.mesh;
			// Bakes each piece's position and rotation into its vertices. The new merged object
			// sits at the origin, so the vertices land in world space.
			combine[count].transform = piece.transform.localToWorldMatrix;
			count++;
			Destroy(piece);
		}
		Array.Resize(ref combine, count);
		mm.AddComponent(typeof(MeshFilter));
		((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
		((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(combine);
	}
	
	/// <summary>
	/// Gives the merged mesh planar UVs from vertex x and z, so the texture runs across tile
	/// boundaries and repeats every 10 units.
	/// </summary>
	private void mergeTexture(GameObject mm)
	{
		Mesh mesh = ((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = new Vector2[vertices.Length];
		for (int i = 0; i < uv.Length; i++)
		{
			// Example: a vertex at x 5, z -3 gets UV (0.5, -0.3).
			uv[i] = new Vector2(vertices[i].x * 0.1f, vertices[i].z * 0.1f);
		}
		// mesh.vertices and mesh.uv work on copies, so the new array has to be assigned back.
		mesh.uv = uv;
	}
}
