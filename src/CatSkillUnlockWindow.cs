/*
 * Shows a coin-priced confirmation for unlocking one cat's skill and carries out the purchase.
 * OpenUnlockWindow copies the tapped icon's cat onto a preview icon, prices the unlock from the
 * breed record and keeps the tapped icon; Unlock must follow it, since it reads that price and
 * icon. A PlayerPrefs flag becomes true once the cat in CatSkillSelectWindow.UseCat has state07
 * above zero, and each frame the hint balloon is hidden while the flag is set.
 */
using UnityEngine;

public class CatSkillUnlockWindow : MonoBehaviour
{
    const string SaveSkillCatTapKey = "SaveSkillCatTapKey";
    public MessageWindow unlockWindow;
    public MessageWindow coinShopWindow;
    public CatIcon unlockCatIcon;
    public UILabel coinValueLabel;
    private int unlockValue;

    private CatIcon selectCatIcon;
    public GameObject baloon;
    /// <summary>
    /// The setter only ever writes 1, so assigning false leaves an already stored true in place and
    /// the flag cannot be cleared here.
    /// </summary>
    public bool SaveSkillCatTap
    {
        get { return PlayerPrefs.GetInt(SaveSkillCatTapKey, 0) == 1; }
        set { if (value) PlayerPrefs.SetInt(SaveSkillCatTapKey, 1); }
    }
   
    private void Update()
    {
        if (CatSkillSelectWindow.UseCat != null && CatSkillSelectWindow.UseCat.state07 > 0 && !SaveSkillCatTap)
        {
            SaveSkillCatTap = true;
        }
        if (baloon != null)
        {
            baloon.SetActive(!SaveSkillCatTap);
        }
    }

    public void OpenUnlockWindow(CatIcon catIcon)
    {
        unlockCatIcon.mstCat = catIcon.mstCat;
        unlockCatIcon.item = catIcon.item;
        unlockCatIcon.catManager.catNo = catIcon.catManager.catNo;
        unlockCatIcon.catManager.identityNo = catIcon.catManager.identityNo;
        unlockCatIcon.catManager.scale = catIcon.catManager.scale;
        unlockCatIcon.catManager.nonWall = true;
        unlockCatIcon.catManager.iconFlag = true;
        unlockCatIcon.catManager.ChangeAtlas(
            unlockCatIcon.catManager.catNo,
            unlockCatIcon.catManager.identityNo);
        unlockCatIcon.nameLabel.text = catIcon.nameLabel.text;
        unlockCatIcon.babySprite.gameObject.SetActive(catIcon.babySprite.gameObject.activeSelf);
        unlockCatIcon.loveSprite.gameObject.SetActive(catIcon.loveSprite.gameObject.activeSelf);

        unlockWindow.text = !MainManager.Japanese(false) ?
                "Unlock skill?" : "アンロックしますか？";
        unlockWindow.openFlag = true;

        // The price restarts at zero on each open, so a cat with no breed record unlocks for
        // nothing.
        unlockValue = 0;
        if (catIcon.mstCat != null)
		{
            unlockValue += catIcon.mstCat.skill_value;
        }

        coinValueLabel.text = "x" + unlockValue;

        selectCatIcon = catIcon;
    }

    public void Unlock()
    {
        // When coins fall short the coin shop opens and the unlock window stays open with nothing
        // spent.
        if (SaveData.instance.data.coinNum < unlockValue)
        {
            // コイン足りない
            coinShopWindow.openFlag = true;
        }
        else
        {
            // スキル開放した
            SaveData.instance.data.coinNum -= unlockValue;
			SaveData.instance.oRMAccess.UnlockSkill( ORMAccess.CategoryType.Cat, unlockCatIcon.item.item_id, this.unlockCatIcon.item.state03);
            // Setting state07 to 1 on the tapped icon's record is also what the Update check reads
            // to hide the balloon.
            selectCatIcon.item.state07 = 1;
            SaveData.instance.Save();

			int skill_id = 0;
			int skill_score_id = 0;
			if( selectCatIcon != null && selectCatIcon.mstCat != null )
			{
				skill_id = selectCatIcon.mstCat.skill_id;
				skill_score_id = selectCatIcon.mstCat.skill_score_id;
			}

				// The earlier balance is rebuilt as current plus price; for example 50 coins and a
				// price of 30 send 30, 50 and 20.
				BuyDiamondWindow.SendUserItemsData(38, 0, 0, selectCatIcon.item.item_id, skill_id, skill_score_id, unlockValue, SaveData.instance.data.coinNum + unlockValue, SaveData.instance.data.coinNum);

            unlockWindow.openFlag = false;
        }
    }
}
