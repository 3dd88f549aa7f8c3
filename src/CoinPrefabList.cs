/*
 * Keeps an inspector-set array of coin prefabs on one shared instance; getPrefabList returns that
 * array.
 */
using UnityEngine;

/// <summary>
/// コインPrefabの一覧(CoinSeedが自分と差し替える)
/// </summary>
public class CoinPrefabList : SingletonMonoBehaviour<CoinPrefabList> {

	public GameObject[] prefabList = new GameObject[0];

	public GameObject[] getPrefabList() {
		return prefabList;
	}
}
