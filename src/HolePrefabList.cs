/*
 * Keeps an inspector-set array of hole prefabs on one shared instance; getPrefabList returns that
 * array.
 */
using UnityEngine;

/// <summary>
/// 穴Prefabの一覧(HoleSeedが自分と差し替える)
/// </summary>
public class HolePrefabList : SingletonMonoBehaviour<HolePrefabList> {

	public GameObject[] prefabList = new GameObject[0];

	public GameObject[] getPrefabList() {
		return prefabList;
	}
}
