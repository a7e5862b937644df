using System;
using UnityEngine;

[Serializable]
public class SCR_terrainGenerator : MonoBehaviour
{
	public Mesh[] meshCol_Flat;
	
	public Mesh[] meshCol_Edge;
	
	public Mesh[] mesh_Flat;
	
	public Mesh[] mesh_Edge;
	
	public Mesh[] mesh_EdgeCliff;
	
	public Mesh[] mesh_ElevatedCliff;
	
	public Mesh[] mesh_Road_0;
	
	public Mesh[] mesh_Road_1;
	
	public Mesh[] mesh_Shadow;
	
	public Mesh[] meshCol_Block;
	
	public Mesh[] mesh_Block;
	
	public Mesh[] mesh_BlockShadow;
	
	public Mesh[] mesh_Tower;
	
	public Mesh[] mesh_TowerShadow;
	
	public virtual void generate(int com)
	{
		SCR_terrainGenerator self_ = this;
		int num = 0;
		((SCR_mapData)GetComponent(typeof(SCR_mapData))).getMap(com);
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		switch (com)
		{
		case 4:
		case 5:
		case 6:
			num4 = 1;
			break;
		}
		if (com >= 7)
		{
			num2 = 1;
			num3 = 1;
		}
		int[] obj = ((SCR_mapData)GetComponent(typeof(SCR_mapData))).mapSize;
		int[] obj2 = ((SCR_mapData)GetComponent(typeof(SCR_mapData))).tileType0;
		int[] array = new int[obj2.Length];
		float num5 = obj[0];
		float num6 = obj[1];
		Vector3 vector = new Vector3((float)((float)num5 * -0.5 + 0.5), (float)0, (float)((float)num6 * 0.5 - 0.5));
		for (int i = 0; i < obj[1]; i++)
		{
			for (int j = 0; j < obj[0]; j++)
			{
				int num7 = obj2[num];
				Vector3 vector2 = new Vector3((float)j, (float)0, (float)(-i)) + vector;
				float num8 = 0f;
				if (num7 < 71)
				{
					GameObject gameObject = new GameObject("collider");
					gameObject.gameObject.tag = "Finish";
					gameObject.transform.position = vector2;
					gameObject.AddComponent(typeof(MeshFilter));
					Mesh mesh = null;
					if (num7 == 0 || (num7 >= 21 && num7 < 41) || (num7 >= 61 && num7 < 71))
					{
						mesh = meshCol_Flat[0];
					}
					if (num7 >= 1 && num7 <= 4)
					{
						mesh = meshCol_Edge[0];
						num8 = (float)((num7 - 1) * 90);
					}
					if (num7 >= 5 && num7 <= 8)
					{
						mesh = meshCol_Edge[1];
						num8 = (float)((num7 - 5) * 90);
					}
					if (num7 >= 12 && num7 <= 15)
					{
						mesh = meshCol_Edge[2];
						num8 = (float)((num7 - 12) * 90);
					}
					if (num7 == 11)
					{
						mesh = meshCol_Flat[1];
					}
					if (num7 == 41)
					{
						mesh = meshCol_Flat[2];
					}
					if (num7 >= 51 && num7 < 61)
					{
						num8 = (float)((num7 - 51) * 90);
						mesh = meshCol_Block[num2];
					}
					gameObject.transform.localEulerAngles = new Vector3(270f, 180f, num8);
					((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh = mesh;
				}
				if (num7 > 0 && num7 < 21 && num7 != 11)
				{
					GameObject gameObject2 = new GameObject("edge");
					gameObject2.gameObject.tag = "Finish";
					gameObject2.transform.position = vector2;
					gameObject2.AddComponent(typeof(MeshFilter));
					Mesh mesh2 = null;
					if (num7 >= 1 && num7 <= 4)
					{
						if (num4 == 0)	
						{
							mesh2 = mesh_Edge[0];
						}
						else
						{
							mesh2 = mesh_EdgeCliff[0];
						}
					}
					if (num7 >= 5 && num7 <= 8)
					{
						if (num4 == 0)	
						{
							mesh2 = mesh_Edge[1];
						}
						else
						{
							mesh2 = mesh_EdgeCliff[1];
						}
					}
					if (num7 >= 12 && num7 <= 15)
					{
						if (num4 == 0)	
						{
							mesh2 = mesh_Edge[2];
						}
						else
						{
							mesh2 = mesh_EdgeCliff[2];
						}
					}
					gameObject2.transform.localEulerAngles = new Vector3(270f, 180f, num8);
					((MeshFilter)gameObject2.GetComponent(typeof(MeshFilter))).mesh = mesh2;
					flag2 = true;
				}
				if (num7 == 0 || ((num7 >= 21 && num7 < 41) || ((num7 >= 51 && num7 < 71) && com != 9)))
				{
					GameObject gameObject3 = new GameObject("ground");
					gameObject3.gameObject.tag = "Finish";
					gameObject3.transform.position = vector2;
					gameObject3.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
					gameObject3.AddComponent(typeof(MeshFilter));
					((MeshFilter)gameObject3.GetComponent(typeof(MeshFilter))).mesh = mesh_Flat[0];
				}
				if (num7 >= 1 && num7 < 21)
				{
					GameObject gameObject4 = new GameObject("elevated");
					gameObject4.gameObject.tag = "Finish";
					gameObject4.transform.position = vector2;
					gameObject4.AddComponent(typeof(MeshFilter));
					Mesh mesh3 = mesh_Flat[1];
					if (num4 == 1)
					{
						if (num7 >= 1 && num7 <= 4)
						{
							mesh3 = mesh_ElevatedCliff[0];
						}
						if (num7 >= 5 && num7 <= 8)
						{
							mesh3 = mesh_ElevatedCliff[1];
						}
						if (num7 >= 12 && num7 <= 15)
						{
							mesh3 = mesh_ElevatedCliff[2];
						}
					}
					((MeshFilter)gameObject4.GetComponent(typeof(MeshFilter))).mesh = mesh3;
					gameObject4.transform.localEulerAngles = new Vector3(270f, 180f, num8);
				}
				if (num7 >= 51 && num7 < 71)
				{
					GameObject gameObject5 = new GameObject("block");
					gameObject5.gameObject.tag = "Finish";
					gameObject5.transform.position = vector2;
					gameObject5.AddComponent(typeof(MeshFilter));
					bool flag4 = true;
					if (com == 9)
					{
						flag4 = false;
					}
					GameObject gameObject6 = null;
					if (flag4)
					{
						gameObject6 = new GameObject("shadow");
						gameObject6.gameObject.tag = "Finish";
						gameObject6.transform.position = vector2;
						gameObject6.AddComponent(typeof(MeshFilter));
					}
					if (num7 < 61)
					{
						num8 = (float)((num7 - 51) * 90);
						((MeshFilter)gameObject5.GetComponent(typeof(MeshFilter))).mesh = mesh_Block[num2];
						if (flag4)
						{
							((MeshFilter)gameObject6.GetComponent(typeof(MeshFilter))).mesh = mesh_BlockShadow[num2];
						}
					}
					else
					{
						num8 = (float)((num7 - 61) * 90);
						((MeshFilter)gameObject5.GetComponent(typeof(MeshFilter))).mesh = mesh_Tower[num3];
						if (flag4)
						{
							((MeshFilter)gameObject6.GetComponent(typeof(MeshFilter))).mesh = mesh_TowerShadow[num3];
						}
					}
					gameObject5.transform.localEulerAngles = new Vector3(270f, 180f, num8);
					if (flag4)
					{
						gameObject6.transform.rotation = gameObject5.transform.rotation;
					}
					flag = true;
				}
				if (num7 >= 21 && num7 < 41)
				{
					GameObject gameObject7 = new GameObject("road");
					gameObject7.gameObject.tag = "Finish";
					gameObject7.transform.position = vector2;
					gameObject7.AddComponent(typeof(MeshFilter));
					int num9 = 0;
					Mesh mesh4 = null;
					int num10 = num7 - 21;
					if (num10 >= 10)
					{
						num10 -= 10;
						num9 = 1;
					}
					if (num10 < 4)
					{
						if (num9 == 0)	
						{
							mesh4 = mesh_Road_0[0];
						}
						if (num9 == 1)	
						{
							mesh4 = mesh_Road_1[0];
						}
						num8 = (float)(num10 * 90);
					}
					else
					{
						if (num9 == 0)	
						{
							mesh4 = mesh_Road_0[num10 - 3];
						}
						if (num9 == 1)	
						{
							mesh4 = mesh_Road_1[num10 - 3];
						}
					}
					gameObject7.transform.localEulerAngles = new Vector3(270f, 180f, num8);
					((MeshFilter)gameObject7.GetComponent(typeof(MeshFilter))).mesh = mesh4;
					flag3 = true;
				}
				if ((num7 > 0 && num7 < 21) || (num7 == 41 || ((num7 >= 51 && num7 < 71) && com == 9)))
				{
					array[num] = 1;
				}
				num++;
			}
		}
		if (com == 9)
		{
			GameObject gameObject8 = new GameObject("edge");
			gameObject8.gameObject.tag = "Finish";
			gameObject8.transform.position = Vector3.zero;
			gameObject8.AddComponent(typeof(MeshFilter));
			gameObject8.transform.localEulerAngles = new Vector3(270f, 180f, 0f);
			((MeshFilter)gameObject8.GetComponent(typeof(MeshFilter))).mesh = mesh_Edge[3];
			flag2 = true;
		}
		self_.createShadow(obj, array, vector);
		GameObject gameObject9 = new GameObject("mergeMesh");
		self_.mergeMesh(gameObject9, "collider");
		GameObject gameObject10 = default(GameObject);
		if (flag2)
		{
			gameObject10 = new GameObject("mergeMesh");
			self_.mergeMesh(gameObject10, "edge");
		}
		GameObject gameObject11 = new GameObject("mergeMesh");
		self_.mergeMesh(gameObject11, "ground");
		self_.mergeTexture(gameObject11);
		GameObject gameObject12 = new GameObject("mergeMesh");
		self_.mergeMesh(gameObject12, "elevated");
		self_.mergeTexture(gameObject12);
		GameObject gameObject13 = default(GameObject);
		if (flag3)
		{
			gameObject13 = new GameObject("mergeMesh");
			self_.mergeMesh(gameObject13, "road");
		}
		GameObject gameObject14 = new GameObject("mergeMesh");
		self_.mergeMesh(gameObject14, "shadow");
		GameObject gameObject15 = default(GameObject);
		if (flag)
		{
			gameObject15 = new GameObject("mergeMesh");
			self_.mergeMesh(gameObject15, "block");
		}
		int num11 = 0;
		while (num11 < 7)
		{
			string text = "terrain";
			if (com < 10)
			{
				text += "0";
			}
			text += com.ToString();
			MeshFilter meshFilter = null;
			if (num11 == 0)
			{
				text += "_COL";
				meshFilter = gameObject9.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject9.name = text;
			}
			if (num11 == 1 && flag2)
			{
				text += "_edge";
				meshFilter = gameObject10.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject10.name = text;
			}
			if (num11 == 2)
			{
				text += "_ground";
				meshFilter = gameObject11.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject11.name = text;
			}
			if (num11 == 3)
			{
				text += "_elevated";
				meshFilter = gameObject12.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject12.name = text;
			}
			if (num11 == 4)
			{
				text += "_shadow";
				meshFilter = gameObject14.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject14.name = text;
			}
			if (num11 == 5 && flag3)
			{
				text += "_road";
				meshFilter = gameObject13.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject13.name = text;
			}
			if (num11 == 6 && flag)
			{
				text += "_block";
				meshFilter = gameObject15.GetComponent(typeof(MeshFilter)) as MeshFilter;
				gameObject15.name = text;
			}
			num11++;
		}
	}
	
	private void createShadow(int[] mapSize, int[] tileEdge, Vector3 offset)
	{
		SCR_terrainGenerator self_ = this;
		int num = 0;
		float num2 = mapSize[0];
		Vector2[] array = new Vector2[8];
		array = new Vector2[8]
		{
			new Vector2((float)0, (float)(-1)),
			new Vector2((float)1, (float)(-1)),
			new Vector2((float)1, (float)0),
			new Vector2((float)1, (float)1),
			new Vector2((float)0, (float)1),
			new Vector2((float)(-1), (float)1),
			new Vector2((float)(-1), (float)0),
			new Vector2((float)(-1), (float)(-1))
		};
		for (int i = 0; i < mapSize[1]; i++)
		{
			for (int j = 0; j < mapSize[0]; j++)
			{
				if (tileEdge[num] == 0)
				{
					Vector3 this_ = new Vector3((float)j, (float)0, (float)(-i)) + offset;
					int[] array2 = new int[8];
					for (int k = 0; k < 8; k++)
					{
						bool flag = true;
						int[] array3 = new int[2];
						array3[0] = (int)Mathf.Floor(num % num2);
						array3[1] = (int)Mathf.Floor(num / num2);
						array3[0] = (int)((float)array3[0] + array[k].x);
						array3[1] = (int)((float)array3[1] + array[k].y);
						if (array3[0] < 0 || array3[0] >= mapSize[0] || array3[1] < 0 || array3[1] >= mapSize[1])
						{
							flag = false;
						}
						if (flag)
						{
							int num3 = array3[1] * mapSize[0] + array3[0];
							if (tileEdge[num3] == 1)
							{
								array2[k] = 1;
							}
						}
					}
					if (array2[1] == 1 && array2[0] == 0 && array2[2] == 0)
					{
						self_.createShadowSingle(0, this_, 1);
					}
					if (array2[3] == 1 && array2[2] == 0 && array2[4] == 0)
					{
						self_.createShadowSingle(0, this_, 2);
					}
					if (array2[5] == 1 && array2[4] == 0 && array2[6] == 0)
					{
						self_.createShadowSingle(0, this_, 3);
					}
					if (array2[7] == 1 && array2[6] == 0 && array2[0] == 0)
					{
						self_.createShadowSingle(0, this_, 0);
					}
					if (array2[0] == 1 && array2[6] == 0 && array2[2] == 0)
					{
						self_.createShadowSingle(1, this_, 0);
					}
					if (array2[2] == 1 && array2[0] == 0 && array2[4] == 0)
					{
						self_.createShadowSingle(1, this_, 1);
					}
					if (array2[4] == 1 && array2[2] == 0 && array2[6] == 0)
					{
						self_.createShadowSingle(1, this_, 2);
					}
					if (array2[6] == 1 && array2[4] == 0 && array2[0] == 0)
					{
						self_.createShadowSingle(1, this_, 3);
					}
					if (array2[0] == 1 && array2[6] == 1 && array2[2] == 0)
					{
						self_.createShadowSingle(2, this_, 0);
					}
					if (array2[2] == 1 && array2[0] == 1 && array2[4] == 0)
					{
						self_.createShadowSingle(2, this_, 1);
					}
					if (array2[4] == 1 && array2[2] == 1 && array2[6] == 0)
					{
						self_.createShadowSingle(2, this_, 2);
					}
					if (array2[6] == 1 && array2[4] == 1 && array2[0] == 0)
					{
						self_.createShadowSingle(2, this_, 3);
					}
					if (array2[0] == 1 && array2[6] == 1 && array2[2] == 1)
					{
						self_.createShadowSingle(3, this_, 0);
					}
					if (array2[2] == 1 && array2[0] == 1 && array2[4] == 1)
					{
						self_.createShadowSingle(3, this_, 1);
					}
					if (array2[4] == 1 && array2[2] == 1 && array2[6] == 1)
					{
						self_.createShadowSingle(3, this_, 2);
					}
					if (array2[6] == 1 && array2[4] == 1 && array2[0] == 1)
					{
						self_.createShadowSingle(3, this_, 3);
					}
				}
				num++;
			}
		}
	}
	
	private void createShadowSingle(int shMeshSlot, Vector3 shPos, int shRotSlot)
	{
		float num = (float)(shRotSlot * 90);
		GameObject gameObject = new GameObject("shadow");
		gameObject.gameObject.tag = "Finish";
		gameObject.transform.position = shPos;
		gameObject.transform.localEulerAngles = new Vector3(270f, 180f, num);
		gameObject.AddComponent(typeof(MeshFilter));
		((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh = mesh_Shadow[shMeshSlot];
	}
	
	private void mergeMesh(GameObject mm, string mergeName)
	{
		mm.name = "MERGED_" + mergeName;
		GameObject[] array = null;
		array = GameObject.FindGameObjectsWithTag("Finish");
		CombineInstance[] array2 = new CombineInstance[array.Length];
		int num = 0;
		GameObject[] array3 = array;
		int num2 = 0;
		int length = ((Array)array3).Length;
		for (; num2 < length; num2++)
		{
			if (((UnityEngine.Object)array3[num2]).name != mergeName)
			{
				continue;
			}
			MeshFilter meshFilter = null;
			meshFilter = (MeshFilter)array3[num2].GetComponent(typeof(MeshFilter));
			array2[num].mesh = meshFilter.mesh;
			array2[num].transform = array3[num2].transform.localToWorldMatrix;
			num++;
			UnityEngine.Object.Destroy((UnityEngine.Object)array3[num2]);
		}
		Array.Resize(ref array2, num);
		mm.AddComponent(typeof(MeshFilter));
		((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
		((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(array2);
	}
	
	private void mergeTexture(GameObject mm)
	{
		Mesh mesh = ((MeshFilter)mm.GetComponent(typeof(MeshFilter))).mesh;
		Vector3[] vertices = mesh.vertices;
		Vector2[] array = new Vector2[((Array)vertices).Length];
		for (int i = 0; i < ((Array)array).Length; i++)
		{
			ref Vector2 reference = ref array[i];
			reference = new Vector2((float)vertices[i].x * 0.1f, (float)vertices[i].z * 0.1f);
		}
		mesh.uv = array;
	}
	
	public new virtual void Main()
	{
	}
}
