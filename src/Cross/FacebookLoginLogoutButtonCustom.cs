/*
 * When the Facebook flag is on, each frame enables or disables the listed components to match
 * login state, and a click logs in or out through FacebookManager.
 */
namespace Cross {
	using UnityEngine;
	using System.Collections.Generic;

	public class FacebookLoginLogoutButtonCustom : MonoBehaviour {
		[SerializeField]
		protected List<MonoBehaviour> target = new List<MonoBehaviour>();
		[SerializeField]
		protected bool @switch = true;

		protected void Update () {
			
			//dll差し替え対応
			if (!DiamondShop.FacebookFlag) {
				return;
			}
			
			Refresh();

		}
		
		public void Refresh() {

			//dll差し替え対応
			if (!DiamondShop.FacebookFlag) {
				return;
			}

			bool enable = FB.IsLoggedIn;
			// With switch on, targets are enabled only while logged out, so being logged in gives
			// enable = false.
			if (this.@switch) {
				enable = !enable;
			}
			
			for (int i = 0, j = this.target.Count; i < j; i++) {
				if (this.target[i] == null || enable == this.target[i].enabled) {
					continue;
				}
				this.target[i].enabled = enable;
			}
		}

		protected void OnClick() {

			//dll差し替え対応
			if (!DiamondShop.FacebookFlag) {
				return;
			}
			
			if (FB.IsLoggedIn) {
				FacebookManager.Logout();
			} else {
				FacebookManager.Login();
			}
		}
		
	}
}
