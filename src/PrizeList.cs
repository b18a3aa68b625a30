/*
 * Lays out a clone of the Prize template for each usable roulette entry of the chosen wheel game
 * mode in a horizontal row, then hides the template.
 */
using UnityEngine;
using System.Collections.Generic;
//================================================================================
/// <summary>
/// ホイールルーレットシーンの報酬リストクラス
/// </summary>
//================================================================================
public class PrizeList : MonoBehaviour
{
    [SerializeField]
    private WheelGame.GameMode gameMode;
    [SerializeField]
    private Prize prize;                //報酬表示の元オブジェクト

    private const float DistanceX = 70.0f;
    private Vector3 pos = new Vector3();
    [SerializeField]
    private List<Prize> prizeList = new List<Prize>();



    // Use this for initialization
    void Start ()
    {
        // With no template or no information for the mode, nothing is built and the template stays
        // visible.
        if ((prize == null) || !WheelGame.CheckInformation(gameMode))
        {
            return;
        }

        int i = (int)gameMode;
        Prize itemData = null;
        this.prizeList.Clear();
        for(int j =0,max = WheelGame.GameInformationList[i].roulette_list.Count;j < max; j++)
        {
            // Entries that are null or have a piece_id of zero or less are skipped.
            if (WheelGame.GameInformationList[i].roulette_list[j] == null || WheelGame.GameInformationList[i].roulette_list[j].piece_id <= 0)
            {
                continue;
            }
            itemData = Instantiate(prize) as Prize;
            itemData.transform.name = "Prize" + (j + 1).ToString();
            itemData.transform.parent = prize.transform.parent;
            itemData.transform.localScale = prize.transform.localScale;
            itemData.transform.localEulerAngles = prize.transform.localEulerAngles;
            pos = prize.transform.localPosition;
            // Spacing uses the count of prizes already added, so skipped entries leave no gap. If
            // only entries 1 and 3 are valid, they sit at offsets 0 and 70 and are named Prize1
            // and Prize3.
            pos.x += (DistanceX * prizeList.Count);
            itemData.transform.localPosition = pos;
            itemData.roulette_list = WheelGame.GameInformationList[i].roulette_list[j];
            this.prizeList.Add(itemData);
        }

        this.prize.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
