/*
 * Keeps an inspector-set array of road prefabs on one shared instance; getPrefabList returns that
 * array.
 */
using UnityEngine;

/// <summary>
/// 道路Prefabの一覧(RoadSeedが自分と差し替える)
/// </summary>
public class RoadPrefabList : SingletonMonoBehaviour<RoadPrefabList> {

	public GameObject[] prefabList = new GameObject[0];

	public GameObject[] getPrefabList() {
		return prefabList;
	}
}
