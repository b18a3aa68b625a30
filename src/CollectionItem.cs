/*
 * A collection slot: Init stores the item's index and count, picks its sprite and shows it black
 * until at least one is collected, and a tap shows the item's description only once it has been
 * collected.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour
{
    public static string ImageName = "c_";

    public MessageWindow itemMessageWindow;
    public UISprite sprite;
    public UILabel numLabel;

    public int type;
    public int getNum;

    public void OpenItemMessageWindow()
    {
        // Only collected items show their description; a silhouette shows none.
        if (getNum <= 0) return;
        itemMessageWindow.openFlag = true;
        // The description is read from mst_collectionList at the type index, in English unless the
        // language check reports Japanese.
        itemMessageWindow.titleLabel.text = !MainManager.Japanese(false) ?
            SaveData.instance.mst_collectionList[type].description_en :
            SaveData.instance.mst_collectionList[type].description;
    }

    public void Init(int type, int getNum)
    {
        this.type = type;
        this.getNum = getNum;
        // Without a sprite only type and count are stored, and the label is left unchanged.
        if (!sprite) return;

        // Sprites come in groups of four; type 5 gives "c_2_2", as 5 / 4 + 1 = 2 and 5 % 4 + 1 =
        // 2.
        sprite.spriteName = ImageName + ((type / 4) + 1) + "_" + ((type % 4) + 1);

        if (numLabel) numLabel.text = getNum.ToString();

        if (getNum <= 0)
        {
            sprite.color = Color.black;
        }
        else
        {
            sprite.color = Color.white;
        }
    }
}
