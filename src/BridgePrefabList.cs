/*
 * Keeps an inspector-set array of bridge prefabs on one shared instance; getPrefabList hands back
 * that same array.
 */
using UnityEngine;

/// <summary>
/// 橋Prefabの一覧(BridgeSeedが自分と差し替える)
/// </summary>
public class BridgePrefabList : SingletonMonoBehaviour<BridgePrefabList> {

	public GameObject[] prefabList = new GameObject[0];

	public GameObject[] getPrefabList() {
		return prefabList;
	}
}
