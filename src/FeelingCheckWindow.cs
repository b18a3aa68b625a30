/*
 * Drives a message window telling the player that no furniture has been placed. Update rewrites
 * its text each frame in the current language, OpenWindow and CloseWindow show and hide it, and
 * closing also resets CatManager.CheckHaveItemCount to zero.
 */
using UnityEngine;

public class FeelingCheckWindow : MonoBehaviour {
    [SerializeField]
    private MessageWindow messageWindow;

    public ShopWindow furnitureShopWindow;

    // Update is called once per frame
    void Update()
    {
        // メッセージウィンドウテキスト設定
        if (messageWindow != null)
        {
            messageWindow.text = (MainManager.Japanese(false) == false) ? "Let's put the furniture!" : "家具が出てないよ！";
        }
    }

    public void OpenWindow()
    {
        if (messageWindow != null)
        {
            messageWindow.Open();
        }
    }

    public void CloseWindow()
    {
		// 設置確認カウント、オブジェクト検索アイテムの初期化
		CatManager.CheckHaveItemCount = 0;

		if (messageWindow != null)
		{
			messageWindow.Close();
		}
    }

    public void SetTabOpen()
    {
		if (furnitureShopWindow == null)
		{
			return;
		}
        furnitureShopWindow.SetTabOpen();
    }
}
