/*
 * Builds a level's terrain for index com. It mirrors and scales this object, then replaces the
 * meshes of its named children (collider, edge, ground, elevated, road, shadow, block) with meshes
 * loaded from Resources. Their textures come from the SCR_levelSetup on the GameController-tagged
 * object, so every indexed texture array read here needs an entry at com. It then spawns a sky
 * object and, for indices other than 0, 1 and 8, a separate distant backdrop. Per-index texture
 * tiling is set before the height is finally stretched.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_terrain : MonoBehaviour
{
	public virtual void startUp(int com, float sc)
	{
		GameObject distantObject = null;
		// Negative x mirrors the terrain left to right. The y value set here is multiplied again
		// by heightScale at the end.
		base.transform.localScale = new Vector3(0f - sc, sc, sc);
		int skyIndex = 0;
		GameObject controller = GameObject.FindWithTag("GameController");
		// These are default tiling values that the per-index blocks below may override before they
		// are applied near the end.
		Vector2 groundScale = new Vector2(5f, 5f);
		Vector2 tileOffset = new Vector2(0f, 0.5f);
		Vector2 elevatedScale = new Vector2(10f, 10f);
		Vector2 edgeScale = new Vector2(1f, 1f);
		Vector2 tileSizeShadow = new Vector2(5f, 1f);
		Vector2 distantScale = new Vector2(6f, 1f);
		GameObject meshSource = null;
		string resourcePath = "Mesh/terrain";
		string meshPrefix = "terrain";
		// The index is zero-padded to two digits, so com 3 gives Mesh/terrain03_ and mesh name
		// terrain03_, while com 12 gives Mesh/terrain12_. Each layer then appends the same suffix,
		// such as COL or ground, to both strings.
		if (com < 10)
		{
			resourcePath += "0";
			meshPrefix += "0";
		}
		resourcePath += com.ToString() + "_";
		meshPrefix += com.ToString() + "_";
		// Indices 0, 1 and 8 use the second sky prefab, which carries sky and distant textures as
		// two materials instead of a separate distant object.
		if (com == 0 || com == 1 || com == 8)
		{
			skyIndex = 1;
		}
		// Each loaded prefab must contain a child named prefix plus the same suffix, and that
		// child's mesh is copied onto the matching child here. The COL mesh feeds the
		// MeshCollider.
		meshSource = (GameObject)Resources.Load(resourcePath + "COL");
		((MeshCollider)GetComponent(typeof(MeshCollider))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "COL").GetComponent(typeof(MeshFilter))).mesh;
		Transform edge = base.transform.Find("edge");
		// The edge, elevated, road and block layers are replaced only when setup holds a texture
		// for this index. Otherwise the child keeps its existing mesh and material.
		if (((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).edgeTex[com])
		{
			meshSource = (GameObject)Resources.Load(resourcePath + "edge");
			((MeshFilter)edge.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "edge").GetComponent(typeof(MeshFilter))).mesh;
			edge.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).edgeTex[com];
		}
		Transform ground = base.transform.Find("ground");
		meshSource = (GameObject)Resources.Load(resourcePath + "ground");
		((MeshFilter)ground.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "ground").GetComponent(typeof(MeshFilter))).mesh;
		ground.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).groundTex[com];
		Transform elevated = base.transform.Find("elevated");
		if (((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).elevatedTex[com])
		{
			meshSource = (GameObject)Resources.Load(resourcePath + "elevated");
			((MeshFilter)elevated.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "elevated").GetComponent(typeof(MeshFilter))).mesh;
			elevated.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).elevatedTex[com];
		}
		Transform road = base.transform.Find("road");
		if (((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).roadTex[com])
		{
			meshSource = (GameObject)Resources.Load(resourcePath + "road");
			((MeshFilter)road.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "road").GetComponent(typeof(MeshFilter))).mesh;
			road.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).roadTex[com];
			// The road is placed at world height 0.005, and the shadow sits higher at 0.0075.
			float roadHeight = 0.005f;
			Vector3 position = road.transform.position;
			position.y = roadHeight;
			road.transform.position = position;
		}
		Transform shadow = base.transform.Find("shadow");
		meshSource = (GameObject)Resources.Load(resourcePath + "shadow");
		((MeshFilter)shadow.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "shadow").GetComponent(typeof(MeshFilter))).mesh;
		float shadowHeight = 0.0075f;
		Vector3 shadowPosition = shadow.transform.position;
		shadowPosition.y = shadowHeight;
		shadow.transform.position = shadowPosition;
		// The shadow receives no texture, only a black tint at about 35% alpha.
		shadow.renderer.material.SetColor("_TintColor", new Color(0f, 0f, 0f, 0.3529f));
		Transform block = base.transform.Find("block");
		if (((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).blockTex[com])
		{
			meshSource = (GameObject)Resources.Load(resourcePath + "block");
			((MeshFilter)block.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)meshSource.transform.Find(meshPrefix + "block").GetComponent(typeof(MeshFilter))).mesh;
			block.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).blockTex[com];
			// Index 9 lowers the block by one unit and doubles its height.
			if (com == 9)
			{
				float blockY = -1f;
				Vector3 localPosition = block.localPosition;
				localPosition.y = blockY;
				block.localPosition = localPosition;
				float blockScaleY = 2f;
				Vector3 localScale = block.localScale;
				localScale.y = blockScaleY;
				block.localScale = localScale;
			}
		}
		GameObject skyObject = (GameObject)Instantiate(((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).skyObj[skyIndex], Vector3.zero, Quaternion.Euler(270f, 180f, 0f));
		if (skyIndex == 0)
		{
			// The separate distant object takes the distant texture, while the sky's single
			// material takes the sky texture. Index 9 sinks the distant object to y -10.
			distantObject = (GameObject)Instantiate(((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).distantObj, new Vector3(0f, -0.5f, 0f), Quaternion.Euler(270f, 180f, 0f));
			distantObject.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).distantTex[com];
			skyObject.renderer.material.mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).skyTex[com];
			if (com == 9)
			{
				float distantY = -10f;
				Vector3 distantPosition = distantObject.transform.position;
				distantPosition.y = distantY;
				distantObject.transform.position = distantPosition;
			}
		}
		else
		{
			// For the combined sky prefab, material 1 takes the sky texture and material 0 takes
			// the distant texture, lowered one unit.
			skyObject.renderer.materials[1].mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).skyTex[com];
			skyObject.renderer.materials[0].mainTexture = ((SCR_levelSetup)controller.GetComponent(typeof(SCR_levelSetup))).distantTex[com];
			skyObject.transform.position = new Vector3(0f, -1f, 0f);
		}
		float heightScale = 1f;
		// Indices 0, 1 and 8 enlarge the sky and set heightScale to 1.5. For index 8 the later com
		// >= 7 block overrides this, leaving heightScale 1 and ground tiling 6x6.
		if (com == 0 || com == 1 || com == 8)
		{
			skyObject.renderer.materials[1].SetTextureScale("_MainTex", new Vector2(2f, 1f));
			skyObject.renderer.materials[0].SetTextureScale("_MainTex", new Vector2(5f, 5f));
			// Index 0 stretches the road along z and index 1 along x, both to 1.125.
			if (com == 0)
			{
				float roadScaleZ = 1.125f;
				Vector3 roadScale = road.transform.localScale;
				roadScale.z = roadScaleZ;
				road.transform.localScale = roadScale;
			}
			if (com == 1)
			{
				float roadScaleX = 1.125f;
				Vector3 roadScale = road.transform.localScale;
				roadScale.x = roadScaleX;
				road.transform.localScale = roadScale;
			}
			skyObject.transform.localScale = new Vector3(35f, 35f, 8f);
			heightScale = 1.5f;
		}
		if (com == 2 || com == 3)
		{
			edgeScale = new Vector2(2f, 1f);
		}
		if (com == 4 || com == 5 || com == 6)
		{
			edgeScale = new Vector2(2f, 1f);
			if (com == 5)
			{
				groundScale = new Vector2(6f, 6f);
			}
			if (com == 6)
			{
				groundScale = new Vector2(9.5f, 9.5f);
			}
			tileOffset = new Vector2(0.3f, 0.41f);
			heightScale = 1.4f;
		}
		// Indices 7 and up share 6x6 ground, 2x1 edge and 7x1 distant tiling. Index 9 resets edge
		// tiling to 1x1 and lifts the edge slightly.
		if (com >= 7)
		{
			groundScale = new Vector2(6f, 6f);
			heightScale = 1f;
			edgeScale = new Vector2(2f, 1f);
			distantScale = new Vector2(7f, 1f);
			if (com == 8)
			{
				heightScale = 1f;
			}
			if (com == 9)
			{
				edgeScale = new Vector2(1f, 1f);
				float edgeY = 0.0035f;
				Vector3 edgePosition = edge.transform.localPosition;
				edgePosition.y = edgeY;
				edge.transform.localPosition = edgePosition;
			}
		}
		// Edge and elevated tiling are applied even when their textures were skipped above, so the
		// settings land on whatever material those children already hold.
		ground.renderer.material.SetTextureScale("_MainTex", groundScale);
		edge.renderer.material.SetTextureScale("_MainTex", edgeScale);
		elevated.renderer.material.SetTextureOffset("_MainTex", tileOffset);
		elevated.renderer.material.SetTextureScale("_MainTex", elevatedScale);
		// distantObject exists only when skyIndex is 0, so its tiling and the sky's 5x1 tiling are
		// set only in that case.
		if (skyIndex == 0)
		{
			skyObject.renderer.material.SetTextureScale("_MainTex", tileSizeShadow);
			distantObject.renderer.material.SetTextureScale("_MainTex", distantScale);
		}
		// For example, sc 2 with index 4 gives a final y scale of 2 × 1.4 = 2.8.
		float scaledHeight = base.transform.localScale.y * heightScale;
		Vector3 terrainScale = base.transform.localScale;
		terrainScale.y = scaledHeight;
		base.transform.localScale = terrainScale;
	}
}
