/*
 * Builds and manages the editor grid of CreateBlock cells. StartCreate first resets the shared
 * counters. It then clones blockBase into each cell of rows 1 to numY-2, and sets each cell's mode
 * from the current stage's block string. Rows 0 and numY-1 are never created and stay null.
 * CheckClearBlock and Clear operate on that grid afterwards, so StartCreate must run first.
 */
using UnityEngine;

public class CreateBlockManager : MonoBehaviour {


	/// <summary>
	/// The array is indexed [row, column], and only the inner rows hold cells.
	/// </summary>
	public CreateBlock[,] blocks;
	public CreateBlock blockBase;

	public int numX;
	public int numY;
	protected float bubbleOffsetY = 52f;
	protected float bubbleOffsetX = 52f;


	/// <summary>
	/// numX and numY must be set before this call, since they size the array and the loops.
	/// </summary>
	public void StartCreate() {
		StageModeManager.CreateFlag = false;
		StageModeManager.TryFlag = true;

		Application.targetFrameRate = 60;
		blocks = new CreateBlock[numY, numX];

		CreateBlock.clearPanelNum = 0;
		CreateBlock.clearBlockNum = 0;
		CreateBlock.clearFlowerNum = 0;

		for (int i = 1; i < numY-1; ++i) {
			for (int j = 0; j < numX; ++j) {
				// The string is read with full-grid indexing including the skipped row 0. With
				// numX 9, cell (1,0) reads index 9.
				char data = StageData.Get(WorldManager.GetStageNumber()-1, StageData.DataOffset.Blocks) [i * numX + j];

				// Each cell is created before its mode is applied, because ChangeBubbleColor draws
				// onto the new cell's sprites.
				BlocksInstantiate (i, j);

				if (data >= '0' && data <= '8') {
					int blockMode = data - '0';
					blocks [i, j].ChangeBubbleColor (blockMode);
				} else {
					// A character that matches no case leaves the cell as it was cloned from
					// blockBase.
					SetOtherBlock(data, i, j);
				}
			}
		}

		// The template is hidden only after all cloning, so the clones copy an active object.
		blockBase.gameObject.SetActive (false);
	}


		
	private void SetOtherBlock(char data, int i, int j) {
		switch (data) {
			case 'd':
				blocks[i, j].ChangeBubbleColor(9);
				break;
			case 'e':
				blocks[i, j].ChangeBubbleColor(10);
				break;
			case 'f':
				blocks[i, j].ChangeBubbleColor(11);
				break;
			case 'g':
				blocks[i, j].ChangeBubbleColor(12);
				break;
			case 'h':
				blocks[i, j].ChangeBubbleColor(13);
				break;

			// ここから特殊ブロック
			case 'x':
				blocks [i, j].ChangeBubbleColor (14);
				break;
			case 'y':
				blocks [i, j].ChangeBubbleColor (15);
				break;
			case 'z':
				blocks [i, j].ChangeBubbleColor (16);
				break;
			case '&':
				blocks [i, j].ChangeBubbleColor (17);
				break;
			case '%':
				blocks [i, j].ChangeBubbleColor (18);
				break;
			case '種':
				blocks [i, j].ChangeBubbleColor (19);
				break;
			case '!':
				blocks [i, j].ChangeBubbleColor (20);
				break;
			case '#':
				blocks [i, j].ChangeBubbleColor (21);
				break;
			case '$':
				blocks [i, j].ChangeBubbleColor (22);
				break;
			case 'a':
				blocks [i, j].ChangeBubbleColor (23);
				break;
		}
	}

	// クリアするブロックが落下するかチェックする
	public bool CheckClearBlock() {
		for (int i = 1; i < numY-1; ++i) {
			for (int j = 0; j < numX; ++j) {
				if (blocks [i, j].blockmode == 23) {
					int colY = i+1;

					while(i < numY-1) {
						if(blocks[colY, j] == null) {
							return true;
						}
						if (blocks [colY, j].blockmode != 12) {
							break;
						}

						if(colY+1 >= numY-1) {
							// 最底辺に到達したら
							return true;
						}
						colY++;
					}
				}
			}
		}
		return false;
	}


	private void BlocksInstantiate(int i, int j) {
		// ブロック生成
		if (blocks[i, j] == null) {
			blocks[i, j] = Instantiate(blockBase.gameObject).GetComponent<CreateBlock>();
			blocks[i, j].transform.parent = blockBase.transform.parent;
		}


		// Blockを移動
		var pos = blocks [i, j].transform.localPosition;
		// Columns step 52 units right and rows step 52 down, with row 1 placed at blockBase. For
		// example, cell (3,2) lands at base x + 104 and base y - 104.
		pos.x = blockBase.transform.localPosition.x + bubbleOffsetX * j;
		pos.y = blockBase.transform.localPosition.y - bubbleOffsetY *(i-1);
		blocks [i, j].transform.localPosition = pos;
		blocks [i, j].transform.localScale = blockBase.transform.localScale;
		blocks [i, j].sprite.transform.localEulerAngles = Vector3.zero;

		// Blockの位置を記録
		blocks [i, j].indexX = j;
		blocks [i, j].indexY = i;

		// デバッグ用にオブジェクト名変更
		blocks [i, j].name = "Block" + i + "_" + j;
	}

	/// <summary>
	/// ChangeBubbleColor(0) already adjusts the counters per cell. The explicit zeroing then
	/// guarantees they end at 0 regardless.
	/// </summary>
	public void Clear() {
		for (int i = 1; i < numY - 1; ++i) {
			for (int j = 0; j < numX; ++j) {
				blocks[i, j].ChangeBubbleColor (0);

			}
		}

		CreateBlock.clearPanelNum = 0;
		CreateBlock.clearBlockNum = 0;
		CreateBlock.clearFlowerNum = 0;

	}
}
