/*
 * Keeps a small pool of terrain segments and lays them end to end along the z axis.
 * InstantiateEnviornmentPrefabsOfType creates one copy of each prefab for the chosen environment,
 * parks it 200 units below the origin in envQueue and places the first one. Each later
 * GeneratePrefab call places the next waiting segment. Placed segments wait in containerQueue and
 * go back to the end of envQueue two seconds later, still where they were laid, so they are reused
 * in turn.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class EnvironmentGenerator : MonoBehaviour {

	GameController gameController;
	private Queue<GameObject> envQueue;
	private Queue<GameObject> containerQueue;

	public GameObject[] arrDesertPrefabs;
	public GameObject[] arrSnowPrefabs;
	public GameObject[] arrSuburbPrefabs;

	int prefabCount;

	public GoogleAnalyticsV4 googleAnalytics;
	// Use this for initialization
	void Start () {
		 
		prefabCount = 0;
		gameController = Camera.main.GetComponent<GameController>();
		envQueue = new Queue<GameObject>();
		containerQueue = new Queue<GameObject>();

		switch(Application.loadedLevel){
			case 1: googleAnalytics.LogScreen("Suburban Screen");
					break;
			case 2: googleAnalytics.LogScreen("Desert Screen");
					break;
			case 3: googleAnalytics.LogScreen("Snow Screen");
					break;
			default: googleAnalytics.LogScreen("Sub Urb Screen");
					break;
		}

	}

	public void GeneratePrefab()
	{
		PutPrefabOnPosition();
	}

	public void InstantiateEnviornmentPrefabsOfType(Enviornment env)
	{
		GameObject[] arrPrefabs;

		switch (env)
		{
			case Enviornment.Desert: arrPrefabs = arrDesertPrefabs;
										break;

			case Enviornment.Snow: arrPrefabs = arrSnowPrefabs;
									break;
			case Enviornment.SubUrban: arrPrefabs = arrSuburbPrefabs;
										break;
			default: arrPrefabs = arrSuburbPrefabs;
					break;
		}

		foreach(GameObject go in arrPrefabs){
			var obj = Instantiate(go, Vector3.down * 200, Quaternion.identity) as GameObject;
			envQueue.Enqueue(obj);
		}

		PutPrefabOnPosition();
		
	}

	void PutPrefabOnPosition()
	{
		// prefabCount grows by one on each call, so segments land at z 0, 200, 400 and so on.
		Vector3 pos = new Vector3(0, 0, prefabCount++ * 200);  // 200 is the length of the terrain
		// Dequeue throws if no segment is waiting, for example when every pooled segment was
		// placed within the last two seconds.
		GameObject prefab = envQueue.Dequeue();
		prefab.transform.position = pos;
		containerQueue.Enqueue(prefab);
		Invoke("ResetPrefab",2f);
	}

	void ResetPrefab(){
		GameObject obj = containerQueue.Dequeue();
		envQueue.Enqueue(obj);
	}


}
