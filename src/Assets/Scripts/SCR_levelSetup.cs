/*
 * Builds the stage's terrain and works out its playable bounds. startUp creates the terrain,
 * computes edge from a fixed tile grid, and passes edge to the camera and spawner when those
 * components are present. SCR_level reads edge and the prefab fields afterward, then destroys this
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_levelSetup : MonoBehaviour {
	public GameObject terrainObj;
	public GameObject playerObj;
	public GameObject aiObj;
	public GameObject domeObj;
	public GameObject[] skyObj;
	public GameObject distantObj;
	public GameObject lightObj;
	public GameObject mainframeObj;
	
	public Texture[] edgeTex;
	public Texture[] groundTex;
	public Texture[] elevatedTex;
	public Texture[] blockTex;
	public Texture[] roadTex;
	public Texture[] distantTex;
	public Texture[] skyTex;
	
	public Vector2 mapSize;
	public float terrainScale;
	public Vector2 edge;
	
	// START UP
	public virtual void startUp(int level){
		int[] size = new int[2];
		size = new int[]{6,5};
		
		// One tile is dropped on each side of the grid. The 6 by 5 grid gives 4 by 3 tiles, and at
		// 4.5 units each that is 18 by 13.5 units.
		mapSize = new Vector2(size[0]-2, size[1]-2);
		
		float tileSize = 4.5f;
		mapSize *= tileSize;
		
		GameObject terrain = (GameObject)Instantiate(terrainObj, Vector3.zero, new Quaternion(0,0,0,0));
		SCR_terrain terrainScr = (SCR_terrain)terrain.GetComponent(typeof(SCR_terrain));
		terrainScr.startUp(level, tileSize);
			
		// edge is half the map, here (9, 6.75), so the playable area spans from -edge to +edge.
		edge = new Vector2(mapSize.x*0.5f, mapSize.y*0.5f);
		
		GameObject cam = GameObject.FindWithTag("MainCamera"); 
		if((SCR_cam)cam.GetComponent(typeof(SCR_cam))) ((SCR_cam)cam.GetComponent(typeof(SCR_cam))).setEdge(edge.x);
		
		if((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))) ((SCR_enemySpawner)GetComponent(typeof(SCR_enemySpawner))).startUp(level, size, tileSize, edge);
	}
	
}
