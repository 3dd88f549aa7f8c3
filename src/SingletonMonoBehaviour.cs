/*
 * Gives each MonoBehaviour type T a static Instance, found lazily with FindObjectOfType and
 * cached; it logs an error and returns null when none exists.
 */
using UnityEngine;

/// <summary>
/// シングルトン化するコンポーネント用の基本クラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour 
	where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if( instance == null ) {
				instance = (T) FindObjectOfType( typeof( T ) );
				if ( instance == null ) {
					// アタッチのミスかもしれないよエラー？
					Debug.LogError( typeof( T ) + "is nothing" );
				}
			}
			return instance;
		}
	}
}
