/*
 * Models one cell of the stage editor, whose blockmode indexes three parallel 24-entry tables.
 * ModeString gives the cell's character in exported stage text, and SpriteName and FrontSpriteName
 * give its two sprite layers. ChangeBubbleColor(int) updates the shared static goal counters on
 * each mode change and then redraws the cell. The static counters are cells in mode 23, cells in
 * mode 19 and cells carrying a plate.
 */
using UnityEngine;

public class CreateBlock : MonoBehaviour {
	/// <summary>
	/// These are shared by every cell, read by the editor screen and summed into the export goal
	/// count, and reset by CreateBlockManager.
	/// </summary>
	public static int clearPanelNum = 0;
	public static int clearBlockNum = 0;
	public static int clearFlowerNum = 0;
	/// <summary>
	/// The entry at index n is the character written for mode n, so mode 9 writes d and mode 23
	/// writes a. SetOtherBlock reverses this mapping for indices 9 to 23.
	/// </summary>
	public static readonly string[] ModeString = {
		"0","1","2",
		"3","4","5",
		"6","7","8", 
		"d","e","f",
		"g","h","x",
		"y","z","&",
		"%","種","!",
		"#","$","a"
	};


	/// <summary>
	/// An empty entry hides the main sprite layer, as for mode 12.
	/// </summary>
	public static readonly string[] SpriteName = {
		"block_1_1", "block_1_1", "block_1_1", 
		"block_11_1", "block_11_1", "block_11_1", 
		"block_1_1", "block_1_1", "block_1_1"
		, "block_20_1", "block_20_1", "block_20_1", 
		string.Empty, "block_19_1", 
		"block_1_1", "block_1_1", "block_23_1", 
		"block_30_1", "block_31_1", 
		"block_35_1",  "block_29_1", "block_29_1","block_29_1",
		"block_8_1"
	};

	/// <summary>
	/// An empty entry hides the front layer.
	/// </summary>
	public static readonly string[] FrontSpriteName = {
		string.Empty, string.Empty, string.Empty, 
		string.Empty, string.Empty , string.Empty, 
		"block_12_1", "block_12_1", "block_12_1",
		string.Empty, string.Empty , string.Empty, 
		string.Empty, 
		"block_22_1", "block_27_1", "block_27_1", 
		string.Empty, string.Empty,  
		string.Empty, string.Empty, "num_3", "num_5", "num_7", string.Empty
	};

	public UISprite sprite;
	public UISprite backGround;
	public UISprite flontSprite;
	public UISprite plateSprite;
	public int plateLife;
	public int indexX;
	public int indexY;
	public int blockmode;

	private void Start () {
		if(blockmode == 0) {
		}
	}

	/// <summary>
	/// Counters move only on a change into or out of mode 23 or 19, so setting a cell to the mode
	/// it already has leaves them unchanged.
	/// </summary>
	public void ChangeBubbleColor (int type) {
		// 消すブロック 種類入れ換え
		if (blockmode == 23 && type != 23) {
			clearBlockNum--;
		}

		if (blockmode != 23 && type == 23) {
			clearBlockNum++;
		}

		if (blockmode == 19 && type != 19) {
			clearFlowerNum--;
		}
		
		if (blockmode != 19 && type == 19) {
			clearFlowerNum++;
		}

		blockmode = type;
		ChangeBubbleColor();
	}

	public void ChangeBubbleColor () {
		// The precedence is indexX + (indexY % 2), which gives a checkerboard. For example, indexX
		// 3 and indexY 2 gives (3 + 0) % 2 = 1, which selects bg_block_2.
		backGround.spriteName = ((indexX + indexY % 2) % 2 == 0) ? "bg_block" : "bg_block_2";

		if (SpriteName [blockmode] != string.Empty) {
			sprite.gameObject.SetActive (true);
			sprite.spriteName = SpriteName [blockmode];
		} else {
			sprite.gameObject.SetActive (false);
		}

		if (FrontSpriteName [blockmode] != string.Empty) {
			flontSprite.gameObject.SetActive (true);
			flontSprite.spriteName = FrontSpriteName [blockmode];
			if(blockmode == 15) {
				flontSprite.transform.eulerAngles = Vector3.forward * 90;
			}else {
				flontSprite.transform.eulerAngles = Vector3.zero;
			}
		} else {
			flontSprite.gameObject.SetActive(false);
		}
		
		// Modes 1, 4, 7 and 10 carry a one-life plate, and modes 2, 5, 8 and 11 a two-life plate.
		// clearPanelNum rises only when a plate appears on a plateless cell and falls only when a
		// plate is removed, so moving from mode 1 to mode 2 keeps it the same.
		if (blockmode == 1 || blockmode == 4 || blockmode == 7 || blockmode == 10) {
			if(plateLife <= 0) {
				clearPanelNum++;
			}

			plateLife = 1;
			plateSprite.spriteName = "block_6_1";
			plateSprite.gameObject.SetActive(true);
		}else if (blockmode == 2 || blockmode == 5 || blockmode == 8 || blockmode == 11) {
			if(plateLife <= 0) {
				clearPanelNum++;
			}

			plateLife = 2;
			plateSprite.spriteName = "block_6_2";
			plateSprite.gameObject.SetActive(true);
		}else {
			if(plateLife >= 1) {
				clearPanelNum--;
			}

			plateLife = 0;
			plateSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clicking a cell that already has the selected nonzero mode clears it to 0, and clicking any
	/// other cell applies the palette mode. For example, with SelectMode 5, the first click sets
	/// mode 5 and a second click resets it.
	/// </summary>
	private void OnClick () {
		if(blockmode == Palette.SelectMode) {
			if(Palette.SelectMode != 0) {
				ChangeBubbleColor(0);
			}
		}else{
			if (Palette.SelectMode > 0) {
				ChangeBubbleColor (Palette.SelectMode);
			} else {
				ChangeBubbleColor(0);
			}
		}
	}
}
