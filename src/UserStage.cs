using UnityEngine;

public class UserStage : MonoBehaviour {
	
	/// <summary> 制作者名表記UI </summary>
	public UILabel producerNameLabel;
	/// <summary> ブロックベースPrefab </summary>
	public CreateBlock blockBase;
	/// <summary> ステージデータ </summary>
	public string[] stagedata;
	/// <summary> コード付きデータ </summary>
	public string data;
	
	public string userName;
	
	/// <summary> ブロック横方向オフセット </summary>
	private float blockOffsetX = 17;
	/// <summary> ブロック縦方向オフセット </summary>
	private float blockOffsetY = 17;
	public int id;
	public StageSelectManager stageSelectManager;
	public UILabel rank_num;
	public GameObject rank;
	/// <summary> ステージデータに割り当てられた配置 </summary>
	public enum DataOffset
	{
	/// <summary> ブロック色数 </summary>
	BlockColorTotal,
	/// <summary> タッチ回数 </summary>
	TouchTotal,
	/// <summary> スコア </summary>
	ScoreTotal,
	/// <summary> 1つのスター得るためのスコア </summary>
	Star1,
	/// <summary> 2つのスターを得るためのスコア </summary>
	Star2,
	/// <summary> 時間 </summary>
	TimeTotal,
	/// <summary> ターゲットのブロックデータ </summary>
	ClearBlockExistTotal,
	/// <summary> ターゲットのブロックデータ</summary>
	ClearBlockA,
	/// <summary> ターゲットのブロックデータ</summary>
	ClearBlockB,
	/// <summary> ターゲットのブロックデータ </summary>
	ClearBlockC,
	/// <summary> 終了の特別色としてブロック1 </summary>
	ReleaseColor1,
	/// <summary> 終了の特別色としてブロック2 </summary>
	ReleaseColor2,
	/// <summary> 終了の特別色としてブロック3 </summary>
	ReleaseColor3,
	/// <summary> 終了の特別色としてブロック4 </summary>
	ReleaseColor4,
	/// <summary> 終了の特別色としてブロック5 </summary>
	ReleaseColor5,
	/// <summary> 終了の特別色としてブロック6 </summary>
	ReleaseColor6,
	/// <summary> ブロックデータ開始</summary>
	Blocks,
	/// <summary> オフセット数 </summary>
	Total
	}
	
	/// <summary> 初期 </summary>
	public void Init(){
		// 改行制御のような不要な情報を削除
		string str = data.Replace ( "\n", string.Empty );
		str = str.Replace ( "+", string.Empty );
		str = str.Replace ( "\"", string.Empty );
		// データを分割 stagedataに入ります
		stagedata = str.Split (',');
		
		producerNameLabel.text = userName;
		
		// ブロックを配置
		blockArrangement();
	}
	
	/// <summary> ブロックを配置 </summary>
	public void blockArrangement ()
	{
		// 総数と幅
		int width = 9;
		
		// 縦-横ブロック読み上げループ
		for (int y = 1, tall = 11; y < tall - 1; y++) {
			for (int x =0; x < width; x++) {
				// データ解析
				char code = Get (DataOffset.Blocks) [y * width + x];
				
				CreateBlock clone = BlocksInstantiate (y, x);
				// 通常ブロックならそのまま
				if ('0' <= code && code <= '8') {
					int colorNumber = code - '0';
					
					clone.ChangeBubbleColor(colorNumber);
				} else {
					// 特殊ブロック 削除 解放
					SetOtherBlock(code, clone);
				}
				
				//フレームの場合ランダムで色をつける
				if(clone.sprite.spriteName == "block_1_1")
					clone.sprite.spriteName = "block_" + Random.Range(1, 6) + "_1";
			}
		}
		
		//使い終わったブロックを非表示にする
		blockBase.gameObject.SetActive (false);
	}
	
	private void SetOtherBlock(char code, CreateBlock clone)
	{
		switch (code) {
		// ターゲット色
		case 'a':
			clone.ChangeBubbleColor(23);
			break;
		// ターゲット !
		case '!':
			clone.ChangeBubbleColor(20);
			break;
		// ターゲット #
		case '#':
			clone.ChangeBubbleColor(21);
			break;
		// ターゲット $
		case '$':
			clone.ChangeBubbleColor(22);
			break;
		// 終了特別ブロック
		case 'd':
			clone.ChangeBubbleColor(9);
			break;
		case 'e':
			clone.ChangeBubbleColor(10);
			break;
		case 'f':
			clone.ChangeBubbleColor(11);
			break;
		case 'g':
			clone.ChangeBubbleColor(12);
			break;
		case 'h':
			clone.ChangeBubbleColor(13);
			break;
		case 'x':
			clone.ChangeBubbleColor(14);
			break;
		case 'y':
			clone.ChangeBubbleColor(15);
			break;
		case 'z':
			clone.ChangeBubbleColor(16);
			break;
		// ザコブロック
		case '&':
			clone.ChangeBubbleColor(17);
			break;
		case '%':
			clone.ChangeBubbleColor(18);
			break;
		case '種':
			clone.ChangeBubbleColor(19);
			break;
		}
	}
	
	/// <summary> このステージの準備ウィンドウを開く </summary>
	public void Play(){
		stageSelectManager.OpenReadyWindow(null ,this);
	}
	
	/// <summary> 指定されたConfigオフセット データ取得する </summary>
	/// <returns> データ文字列</returns>
	public string Get(DataOffset offset){
		return stagedata[(int)offset];
	}
	
	/// <summary> 指定したブロックcreate </summary>
	CreateBlock BlocksInstantiate(int i, int j){
		CreateBlock clone = GameObject.Instantiate(blockBase.gameObject).GetComponent<CreateBlock>();
		clone.transform.parent = blockBase.transform.parent;
		Vector3 localPos = clone.transform.localPosition;
		localPos.x = blockBase.transform.localPosition.x + blockOffsetX * j;
		localPos.y = blockBase.transform.localPosition.y - blockOffsetY * (i-1);
		clone.transform.localPosition = localPos;
		clone.transform.localScale = blockBase.transform.localScale;
		clone.indexX = j;
		clone.indexY = i;
		return clone;
	}
	
}
