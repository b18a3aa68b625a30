/*
 * Represents one friend cell in the invite grid, or one decision slot under it. A click forwards
 * to the manager's SetDecision, and the friend's picture is scaled to keep its aspect ratio.
 */
using UnityEngine;
using Cross;

public class FacebookInviteButton : MonoBehaviour
{
	public FacebookInviteManager facebookInviteManager;
	public Renderer friendIcon;
	public UILabel friendName;
	public UISprite checkSprite;
	public UISprite dummySprite;
	public int score;
	public string userId;

	void Start()
	{
		if (checkSprite != null)
			checkSprite.gameObject.SetActive (false);
	}
	
	void OnClick()
	{
		// The current check state is passed in: true asks to remove the friend from a slot, false
		// asks to add it. The checkmark flips only when the manager returns true, so it stays off
		// when every slot is taken.
		if (facebookInviteManager.SetDecision (this, checkSprite.gameObject.activeSelf)) {
			checkSprite.gameObject.SetActive(!checkSprite.gameObject.activeSelf);
		}
	}

	public void InitFriendIcon ()
	{
		// The fetched picture is applied through SetFriendIcon once the callback returns.
		FacebookManager.GetPicture (userId, FacebookManager.PictureType.large, delegate(string id, FBResult fbr) {

			SetFriendIcon(fbr.Texture);
		});
	}

	public void SetFriendIcon (Texture2D texture)
	{	
		// Returns early if the material already has a texture, so only the first picture received
		// is applied.
		if (texture == null || friendIcon == null || friendIcon.material == null || friendIcon.material.mainTexture != null)
			return;

		float iconScale = 99.99f;

		float x;
		float y;

		// The longer side is set to iconScale and the shorter side is scaled in proportion. For
		// example, a 200x100 picture gives y = 99.99 * 100 / 200 = 49.995, so the scale is (99.99,
		// 49.995).
		if (texture.width > texture.height) {
			y = iconScale * texture.height / texture.width;
			friendIcon.transform.localScale = new Vector3 (iconScale, y, friendIcon.transform.localScale.z);
			dummySprite.SetDimensions((int)iconScale, (int)iconScale);
		}
		else {
			x = iconScale * texture.width / texture.height;
			friendIcon.transform.localScale = new Vector3 (x, iconScale, friendIcon.transform.localScale.z);
			dummySprite.SetDimensions((int)iconScale, (int)iconScale);
		}

		friendIcon.GetComponent<Renderer> ().material.mainTexture = texture;
		friendIcon.gameObject.SetActive (true);
	}
}
