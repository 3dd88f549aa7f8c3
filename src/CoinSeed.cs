using UnityEngine;

/// <summary>
/// Stands in the layout and spawns one coin prefab in Awake with chance percent, then destroys
/// itself.
/// </summary>
public class CoinSeed : MonoBehaviour {
	
	
	public int coinId;
	public float percent = 100f;			//配置出現率（100=１００％）
	
	private GameObject[] coinPrefabs = null;
	private GameObject thisItem = null;

	void Awake() {
		coinPrefabs = CoinPrefabList.Instance.getPrefabList ();
		// 見えなくする
		this.GetComponent<SpriteRenderer>().enabled=false;
		
		// The error returns leave the hidden seed in the scene; a seed removes itself once it has
		// spawned its coin or rolled none.
		if (coinPrefabs.Length <= 0) {
			Debug.LogError ("CoinSeed couldn't make coin.(Empty Prefab)");
			return;
		}
		
		float per = this.percent;
		if (per <= 0.0f) {
			Destroy (this.gameObject);
			return;
		}
		if (per >= 100.0f) {
			per = 100.0f;
		}
		// パーセント処理実行
		float selId = Random.Range (0.0f, 100.0f);
		// The roll is 0–100. Example: percent 30 spawns when the roll is at most 30. At 100 or
		// more it always spawns.
		if (selId > per) {
			// 排出されないことになったら何もしない
			Destroy (this.gameObject);
			return;
		}
		
		// スポットを特定して、コインの生成をする
		if (this.coinId < 0 || this.coinId >= coinPrefabs.Length) {
			Debug.LogError ("CoinSeed couldn't make coin.(Invarid Coin Type)");
			return;
		}
		
		// コインの生成
		this.thisItem = (GameObject)Instantiate(this.coinPrefabs[this.coinId], this.transform.position, Quaternion.identity);
		// 存在するならスピード管理
		if (this.thisItem.rigidbody2D) {
			// The coin inherits the seed's velocity.
			this.thisItem.rigidbody2D.velocity = this.rigidbody2D.velocity;
		}
		// 存在するならペアレント設定（Offsetのスポットの故事限定
		this.thisItem.transform.parent = this.transform.parent;
		
		
		// 消滅
		Destroy (this.gameObject);
	}
}
