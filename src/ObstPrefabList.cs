/*
 * Holds one inspector-assigned prefab for each obstacle kind on a shared instance, and each getter
 * returns its field unchanged. A slot left empty in the inspector gives null, so callers must
 * handle that.
 */
using UnityEngine;

/// <summary>
/// 障害物Prefabの一覧(ObstSeedなどが自分と差し替える)
/// </summary>
public class ObstPrefabList : SingletonMonoBehaviour<ObstPrefabList> {

	public GameObject barrelPrefab;
	public GameObject barricadeAPrefab;
	public GameObject barricadeBPrefab;
	public GameObject woodBoxPrefab;
	public GameObject oilPrefab;
	public GameObject floorBtnPrefab;
	public GameObject concretePrefab;
	public GameObject polePrefab;
	public GameObject menSignPrefab;

	/// <summary>
	/// The getters copy nothing: changing a field at runtime changes what every later call gets.
	/// </summary>
	public GameObject getBarrelPrefab() {
		return barrelPrefab;
	}
	public GameObject getBarricadeAPrefab() {
		return barricadeAPrefab;
	}
	public GameObject getBarricadeBPrefab() {
		return barricadeBPrefab;
	}
	public GameObject getWoodBoxPrefab() {
		return woodBoxPrefab;
	}
	public GameObject getOilPrefab() {
		return oilPrefab;
	}
	public GameObject getFloorBtnPrefab() {
		return floorBtnPrefab;
	}
	public GameObject getConcretePrefab() {
		return concretePrefab;
	}
	public GameObject getPolePrefab() {
		return polePrefab;
	}
	public GameObject getMenSignPrefab() {
		return menSignPrefab;
	}
}
