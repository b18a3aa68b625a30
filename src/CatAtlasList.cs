/*
 * Maps a 1-based cat number to the atlas holding it, with eight consecutive cats per atlas.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatAtlasList : MonoBehaviour {

    private const int AtlasInCatNum = 8;

    public UIAtlas shopAtlas;
    public UISprite normalSprite;
    public List<UIAtlas> catAtlasList = new List<UIAtlas>();

    public UIAtlas itemAtlas;
    public UIAtlas animetionAtlas;

    //CatNoからアトラスを返す（１つのアトラスに複数の猫を持たせる）
    public UIAtlas GetAtlas(int catNo) {
        if(catAtlasList == null || catAtlasList.Count <= 0){
            return null;
        }
        // Cat numbers start at 1, so cat 9 becomes 8, and 8 / 8 = 1 selects the second atlas.
        catNo--;
        catNo /= AtlasInCatNum;
        // Out-of-range results fall back to the first atlas.
        if(catNo < 0 || catNo >= catAtlasList.Count){
            return catAtlasList[0];
        }
        return catAtlasList[catNo];
    }   
}
