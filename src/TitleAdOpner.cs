/*
 * Plays the title ad once, when enough stages have stars and an ad is loaded; play blocks repeats.
 */
using UnityEngine;
using Cross.Android.Ad;

public class TitleAdOpner : MonoBehaviour {

    public AdController adController;
	public bool play;
	
    private void Update ()
    {
        if (adController == null)
        {
            return;
        }

		if (SaveData.instance.data.stageStars.Count >= DiamondShop.AdDispStage -1 && AdManager.IsLoaded && ! play)
		{
			play = true;
			
			adController.Play();
		}
    }

}
