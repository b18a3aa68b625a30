using UnityEngine;
using System.Collections.Generic;

namespace Cross
{
	/// <summary>
	/// 서버로부터 수신받는 페이스북 관련 오브젝트.
	/// </summary>
	public class FacebookRecceiver : CommonJsonObject
	{
		/// <summary>
		/// 로그인.
		/// </summary>
		[System.Serializable]
		public class FacebookLogin
		{
			public string generateId;
			public string userFacebookId;
		}

		/// <summary>
		/// 초대요청 리스트(Receive).
		/// </summary>
		[System.Serializable]
		public class FacebookInviteList
		{
			public class Data
			{
				// 초대요청 자 리스트
				public string facebookId;
			}

			public List<Data> list;
		}

		/// <summary>
		/// 초대 보상 리스트(초대 보상 수령)
		/// </summary>
		[System.Serializable]
		public class FacebookInviteRewardList
		{
			public class Data
			{
				// 데이터 로우 아이디
				public int rowId;
				// 초대 유형
				public int type;
				// 초대 요청자 리스트
				public string facebookId;
			}

			public List<Data> list;
		}

		/// <summary>
		/// 선물 보내 리스트(보상 보내기)
		/// </summary>
		[System.Serializable]
		public class FacebookPresentRequest
		{
			public class Data
			{
				// 데이터 로우 아이디
				public int rowId;
				// 데이터 유형
				public int type;
				// 선물 요청 대상
				public string facebookId;
			}

			public List<Data> list;
		}
	}
}
