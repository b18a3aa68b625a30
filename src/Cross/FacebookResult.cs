namespace Cross
{
	using UnityEngine;

	/// <summary>
	/// FacebookResult.
	/// </summary>
	public class FacebookResult
	{
		#region data
		/// <summary>
		/// Data.
		/// </summary>
		public class Data
		{
			/// <summary>
			/// 타운네임
			/// </summary>
			public string id;
			/// <summary>
			/// 핸드폰 소유자 이름(타운네임이라면 타운 이름)
			/// </summary>
			public string first_name;
			/// <summary>
			/// 유저정보
			/// </summary>
			public User user;
			/// <summary>
			/// 점수
			/// </summary>
			public int score;
			public Application application; 
		}
		#endregion

		#region friend
		/// <summary>
		/// 친구 리스트
		/// </summary>
		public class Friend
		{
			public Data[] data;
		}
		#endregion

		#region paging
		/// <summary>
		/// 페이징.
		/// </summary>
		public class Paging
		{
			/// <summary>
			/// 다음 페이지 정보(URL)
			/// </summary>
			public string next;
		}
		#endregion

		#region scores
		/// <summary>
		/// 점수랭킹
		/// </summary>
		public class Scores
		{
			public Data[] data;
		}
		#endregion

		#region user
		/// <summary>
		/// 사용자 정보
		/// </summary>
		public class User
		{
			/// <summary>
			/// 타운명
			/// </summary>
			public string name;
			/// <summary>
			/// 페이스북 ID
			/// </summary>
			public string id;
			/// <summary>
			/// 어플 설치 여부
			/// </summary>
			public bool installed;
			/// <summary>
			/// 이미지
			/// </summary>
			public Texture2D texture;
		}
		#endregion

		#region application
		/// <summary>
		/// 어플리케이션
		/// </summary>
		public class Application
		{
			public string name;
			public string @namespace;
			public string id; 
		}
		#endregion

		#region local fields
		/// <summary>
		/// 로그인 상태.
		/// </summary>
		public bool is_logged_in;
		/// <summary>
		/// 유저 페이스북 아이디.
		/// </summary>
		public string user_id;
		/// <summary>
		/// 이 FacebookResult를 이용하여 Login을 시도할때 사용하는 토큰.
		/// </summary>
		public string access_token;
		public string access_token_expires_at;
		public string request;
		public string[] to;
		public string id;
		public string first_name;
		public Friend friends;
		public Paging paging;
		public Scores scores;
		public Data[] data;
		#endregion
	}
}
