/*
 * Sets this object's renderer sorting layer at Start from the inspector-assigned name.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour
{
	[SerializeField]
	// インスペクタから指定するためのSortingLayerを表す文字列
	private string _sortingLayerName = "Default";  
  
	void Start()
	{
		// SortingLayerを設定する
		renderer.sortingLayerName = _sortingLayerName;
	}
}
