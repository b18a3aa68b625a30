namespace Cross
{
	using UnityEngine;
	using System.Collections;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// FacebookManager.
	/// </summary>
	/// <remarks>
	/// 2016.04.25(목)	초기개발
	/// 2016.04.26(화)	로그아웃, Feed, AppRequest 기능 추가, ㅌㅔ스트 환경 완료, 디버그 모드 만들기
	/// 2016.04.27(수)	서버로 정보 전달 기능 추가.
	/// 2016.05.25(수)	다른 곳에서도 사용할 수 있도록 퍼미션 설정가능하게 수정, 모든 배열의 크기가 0인경우 실행이 멈춰버리던 이슈 수정.
	/// 2016.05.31(화)	그라 2 추가.
	/// 2016.06.23(목)	AppUrl 추가.
	/// 2016.07.08(금) GetFriends(limit, result)를 GetFriends(limit, result, Fields)로 수정.
	/// 2016.07.08(금) score, scores 키워드를 적용하여 FacebookResult.Deserialize 대응.
	/// 2016.07.08(금) PostScore 추가.
	/// 2016.07.12(화) Feed, AppRequest의 message가 message?나 내부처리를 하는것을 방지.
	/// 2016.07.15(금)	GetPicture 추가.
	/// </remarks>
	public class FacebookManager : Singleton<FacebookManager>
	{
		public enum Fields
		{
			me,
			id,
			first_name,
			application,
			score,
			picture,
			friends,
			scores,
		}

		public enum Permission
		{
			public_profile,
			user_friends,
			user_likes,
			email,
			publish_actions,
		}

		public enum PictureType
		{
			square,
			small,
			normal,
			large,
		}

		public enum Status
		{
			None,
			Initialize,
			Login,
			Logout,
			Feed,
			Request,
		}

		/// <summary>
		/// 로그아웃 타임아웃. 로그아웃 함수 처리 시 이 시간이 지나도 성공처리 되지 않으면 에러 초리
		/// </summary>
		public const float LogoutTimout = 10;

		#region serialized & static private fields
		
		#pragma warning disable 649

		/// <summary>
		/// 시작 시 초기화 여부. 상용화시 체크를 해제한다.
		/// </summary>
		[SerializeField] private bool initialize;

		[SerializeField] private Permission[] permission = new Permission[] { Permission.public_profile, Permission.user_friends };

		[SerializeField] private string appUrl = string.Empty;

		private static bool initialized;
		private static List<Action> initComplete;
		private static List<Action<FBResult>> loginComplete;
		private static List<Action> logoutComplete;

		#pragma warning restore 649
		#endregion

		#region properties

		/// <summary>
		/// GenerateId
		/// 디바이스 고유값을 불러온다.
		/// </summary>
		/// <value>The generate identifier.</value>
		public static string GenerateId { get { return Global.deviceId; } }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Cross.FacebookManager"/> is initialized.
		/// </summary>
		/// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
		public static bool Initialized { get { return initialized; } }

		static Status status;

		/// <summary>
		/// Gets the currn status.
		/// </summary>
		/// <value>The currn status.</value>
		public static Status CurrntStatus { get { return status; } }

		/// <summary>
		/// Facebook에서 사용되는 어플리케이션 URL.
		/// 페이스북에서 보여지는 컨텐츠 Click시 Redirect될 위치를 나타냄.
		/// </summary>
		/// <value>The app URL.</value>
		public static string AppUrl
		{
			get
			{
				if (FacebookManager.Instance == null)
					return string.Empty;
				
				return FacebookManager.Instance.appUrl;
			}
		}

		#endregion

		#region private functions

		/// <summary>
		/// 권한 스트링을 획득한다.
		/// </summary>
		/// <returns>권한 스트링</returns>
		/// <remarks>
		/// public_profile,email,user_friends
		/// </remarks>
		private static string GetPermission()
		{
			if (FacebookManager.Instance == null || FacebookManager.Instance.permission == null || FacebookManager.Instance.permission.Length <= 0)
				return string.Empty;

			string tmp = FacebookManager.Instance.permission[0].ToString();

			if (FacebookManager.Instance.permission.Length == 1)
				return tmp;

			for (int i = 1, max = FacebookManager.Instance.permission.Length; i < max; ++i)
			{
				tmp += "," + FacebookManager.Instance.permission[i].ToString();
			}

			return tmp;
		}

		#endregion

		#region mono & overrides

		// **********************************************************************
		// MonoBehaviour and Object
		// **********************************************************************
		
		protected void Awake()
		{
			// 중복생성 체크, 중복생성 시 중지(Singleton)
			if (base.Awake())
				return;

			// 초기화
			if (this.initialize)
			{
				this.initialize = false;
				Initialize(null);
			}
		}

		#endregion

		#region static public functions : Initilaize

		/// <summary>
		/// 초기화. 반드시 실행하여야 FB.Login이 실행 가능
		/// </summary>
		/// <param name="result">초기화 완료 후 호출되는 맴버함수</param>
		public void Initialize(Action result)
		{
			if (initialized || status == Status.Initialize)
				return;

			status = Status.Initialize;

			Facebook.InitDelegate initDelegate = delegate
			{
				status = Status.None;
				initialized = true;
				Debug.Log("FacebookManager.Initialize.Complete");

				if (result != null)
					result();

				if (FB.IsLoggedIn && !string.IsNullOrEmpty(FacebookManager.GenerateId))
					FacebookService.Login(FacebookManager.GenerateId, FB.UserId, null, null, null);
			};
			FB.Init(initDelegate, OnHideUnity);
		}

		private static void OnHideUnity(bool shown)
		{
			Debug.Log("OnHideUnity");
		}

		#endregion

		#region static public functions : Login

		/// <summary>
		/// 로그인. (기본 권한요청만 수락)
		/// </summary>
		public static void Login()
		{
			Login(null);
		}

		/// <summary>
		/// 로그인. (지정된 권한요청만 수락)
		/// </summary>
		/// <param name="result">로그인 결과</param>
		public static void Login(Action<FBResult> result)
		{
			Login(GetPermission(), result);
		}

		/// <summary>
		/// 로그인. (지정된 권한요청만 수락)
		/// </summary>
		/// <param name="permission">권한</param>
		/// <param name="result">로그인 결과</param>
		/// <remarks>
		/// Login("public_profile,user_friends,email", result);
		/// </remarks>
		public static void Login(string permission, Action<FBResult> result)
		{
			if (!initialized || FB.IsLoggedIn || status == Status.Login)
				return;

			Facebook.FacebookDelegate loginCallback = delegate(FBResult fbr)
			{
				Debug.Log("FacebookManager.LoginCallback");
				status = Status.None;

				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
						Debug.Log("FacebookManager.LoginCallback.Text : " + fbr.Text);

					if (!string.IsNullOrEmpty(fbr.Error))
						Debug.Log("FacebookManager.LoginCallback.Error : " + fbr.Error);
				}

				if (result != null)
					result(fbr);

				if (FB.IsLoggedIn && !string.IsNullOrEmpty(FacebookManager.GenerateId))
					FacebookService.Login(FacebookManager.GenerateId, FB.UserId, null, null, null);
			};

			status = Status.Login;
			FB.Login(permission, loginCallback);
		}

		#endregion

		#region static public functions : Logout

		/// <summary>
		/// 로그아웃.
		/// </summary>
		public static void Logout()
		{
			Logout(null);
		}

		/// <summary>
		/// 로그아웃.
		/// </summary>
		/// <param name="result">로그아웃 이벤트.</param>
		public static void Logout(Action result)
		{
			if (FB.IsLoggedIn && FacebookManager.Instance == null)
			{
				Debug.LogError("Logout failured");
				return;
			}

			if (!FB.IsLoggedIn)
			{
				if (result != null)
				{
					result();
					Debug.Log("FacebookManager.LogoutCallback");
				}

				return;
			}

			FB.Logout();

			FacebookManager.Instance.StartCoroutine(LogoutThread(result));
		}

		/// <summary>
		/// 로그아웃이 완료될 때 까지 대기 후 맴버함수 실행.
		/// </summary>
		/// <param name="callback">페이스북 https를 이용해 로그인을 하기위하여 콜백으로 맴버함수 실행.</param>
		private static IEnumerator LogoutThread(Action callback)
		{
			float time = 0;

			while (true)
			{
				if (FB.IsLoggedIn == false)
					break;

				if (time >= LogoutTimout)
				{
					Debug.LogError("Logout failured");
					break;
				}

				time += Time.deltaTime;
				yield return null;
			}

			status = Status.None;

			if (callback != null)
			{
				Debug.Log("FacebookManager.LogoutCallback");
				callback();
			}
		}

		#endregion

		#region static public functions : AppRequest

		/// <summary>
		/// AppRequest.
		/// </summary>
		/// <param name="title">제목</param>
		/// <param name="message">메시지</param>
		/// <param name="callback">호출 콜백</param>
		/// <param name="friendId">전송 아이디. single versus라면 아이디 값을 넣어주고, mutie versus라면 아이디는 확인이 되지 않음.</param>
		public static void AppRequest(string title, string message, Action<FBResult> callback, params string[] friendId)
		{
			if (FB.IsLoggedIn == false)
				return;

			Facebook.FacebookDelegate appRequestCallback = delegate(FBResult fbr)
			{
				status = Status.None;
				Debug.Log("FacebookManager.AppRequestCallback");

				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
						Debug.Log("FacebookManager.AppRequestCallback.Text : " + fbr.Text);

					if (!string.IsNullOrEmpty(fbr.Error))
						Debug.Log("FacebookManager.AppRequestCallback.Error : " + fbr.Error);
				}

				if (callback != null)
					callback(fbr);
			};

			if (friendId != null && friendId.Length <= 0)
				friendId = null;

			if (status == Status.Request)
			{
				if (callback != null)
					callback(null);
				
				return;
			}
			
			if (friendId == null || friendId.Length <= 0)
			{
				FB.AppRequest(message, null, null, null, null, null, title, appRequestCallback);
			}
			else
			{
				FB.AppRequest(message, friendId, null, null, friendId.Length, null, title, appRequestCallback);
			}

			status = Status.Request;
		}

		#endregion

		#region static public functions : Feed

		public static void Feed(string linkName, string linkDescription, string imageUrl, Action<FBResult> callback)
		{
			Feed(linkName, linkDescription, FacebookManager.AppUrl, imageUrl, callback);
		}

		/// <summary>
		/// Feed.
		/// </summary>
		/// <param name="linkName">링크네임</param>
		/// <param name="linkDescription">링크 설명</param>
		/// <param name="linkUrl">링크</param>
		/// <param name="imageUrl">이미지 링크</param>
		/// <param name="callback">호출 후 작업</param>
		public static void Feed(string linkName, string linkDescription, string linkUrl, string imageUrl, Action<FBResult> callback)
		{
			if (FB.IsLoggedIn == false)
				return;

			Facebook.FacebookDelegate feedCallback = delegate(FBResult fbr)
			{
				status = Status.None;
				Debug.Log("FacebookManager.FeedCallback");

				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
						Debug.Log("FacebookManager.FeedCallback.Text : " + fbr.Text);
					
					if (!string.IsNullOrEmpty(fbr.Error))
						Debug.Log("FacebookManager.FeedCallback.Error : " + fbr.Error);
				}

				if (callback != null)
					callback(fbr);
			};

			if (status == Status.Feed)
			{
				if (callback != null)
					callback(null);

				return;
			}

			FB.Feed
			(
				string.Empty,
				linkUrl,
				linkName,
				string.Empty,
				linkDescription,
				imageUrl,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				feedCallback
			);

			status = Status.Feed;
		}

		private static void FacebookDebug(string url, FBResult result, params string[] post)
		{
			Debug.Log("Url : " + url);

			if (post != null && post.Length > 0 && post.Length % 2 == 0)
			{
				for (int i = 0, max = post.Length - 1; i < max; i += 2)
				{
					Debug.Log(post[i] + " : " + post[i + 1]);
				}
			}

			if (result == null)
			{
				Debug.Log("FBResult null");
				return;
			}
			if (string.IsNullOrEmpty(result.Error) == false)
			{
				Debug.Log("FBResult error : " + result.Error);
				return;
			}
			if (string.IsNullOrEmpty(result.Text) == false)
			{
				Debug.Log("FBResult text : " + result.Text);
			}
		}

		private static WWWForm GetForm(params string[] post)
		{
			WWWForm form = null;

			if (post != null && post.Length > 0 && post.Length % 2 == 0)
			{
				form = new WWWForm();

				for (int i = 0, max = post.Length - 1; i < max; i += 2)
				{
					form.AddField(post[i], post[i + 1]);
				}
			}

			return form;
		}

		#endregion

		#region GetFriends

		/// <summary>
		/// 친구 목록 조회
		/// </summary>
		/// <param name="limit">가져가는 친구 리스트의 수. 0 이하인 경우 내용이 몽땅 날아가니 주의.</param>
		/// <param name="result">콜백</param>
		/// <param name="fields">친구 목록 필드 옵션. null 이거나 0인경우 Id만 가져옴</param>
		/// <remarks>
		/// 2016.04.25(목)	Test
		/// 2016.07.08(금)	이번 프로젝트에서는 fields가 scores인경우는 사용하진 않지만 대응. score, scores 키워드를 적용하여 FacebookResult.Deserialize 대응.
		/// </remarks>
		public static void GetFriends(int limit, Action<FBResult> result, params Fields[] fields)
		{
			if (FB.IsLoggedIn == false)
				return;

			string fields_text = string.Empty;
			bool isFriendsScore = false;

			if (fields == null || fields.Length <= 0)
			{
				fields_text = Fields.id.ToString();
			}
			else
			{
				if (fields.Length >= 2)
				{
					List<Fields> list = new List<Fields>();

					for (int i = 0, max = fields.Length; i < max; ++i)
					{
						bool isNew = true;

						for (int j = 0, maxj = list.Count; j < maxj; ++j)
						{
							if (list[j] == fields[i])
							{
								isNew = false;
								break;
							}
						}

						if (isNew)
							list.Add(fields[i]);
					}

					fields = list.ToArray();
				}

				for (int i = 0, max = fields.Length; i < max; ++i)
				{
					if (fields[i] == Fields.scores || fields[i] == Fields.score)
						isFriendsScore = true;

					if (string.IsNullOrEmpty(fields_text))
					{
						fields_text = fields[i].ToString();
					}
					else
					{
						fields_text += "," + fields[i].ToString();
					}
				}
			}

			string url = "/me?fields=friends.limit(" + limit + ").fields(" + fields_text + ")";

			if (isFriendsScore)
			{
				FacebookManager.GetScores(limit, result);
			}
			else
			{
				Facebook.FacebookDelegate callback = (fbr) =>
				{
					FacebookDebug(url, fbr);
					
					if (result != null)
						result(fbr);
				};

				FB.API(url, Facebook.HttpMethod.GET, callback);
			}
		}

		#endregion

		#region GetScores

		/// <summary>
		/// 게임을 사용하는 친구들 점수 조회
		/// </summary>
		/// <param name="limit">친구들 리스트 검색 수량.</param>
		/// <param name="result">콜백</param>
		/// <remarks>
		/// 2016.04.25(목)	Test
		/// 2016.05.06(금)	Test
		/// </remarks>
		public static void GetScores(int limit, Action<FBResult> result)
		{
			if (FB.IsLoggedIn == false)
				return;

			if (limit <= 0)
				return;

			string url = "/app/scores?fields=score,user.limit(" + limit + ")";
			Facebook.FacebookDelegate callback = (fbr) =>
			{
				FacebookDebug(url, fbr);

				if (result != null)
					result(fbr);
			};

			FB.API(url, Facebook.HttpMethod.GET, callback);
		}

		#endregion

		#region PostScore

		/// <summary>
		/// 점수 올리기
		/// </summary>
		/// <param name="score">점수</param>
		/// <param name="result">콜백</param>
		public static void PostScore(int score, Action<FBResult> result)
		{
			if (FB.IsLoggedIn == false)
				return;

			string url = "/me/scores";
			string[] post = new string[] { Fields.score.ToString(), score.ToString() };

			Facebook.FacebookDelegate callback = (fbr) =>
			{
				Debug.Log("PostScore callback");
				Debug.Log(fbr.Error);

				FBResultCustom.Deserialize(fbr);

				if (result != null)
					result(fbr);
			};

			Debug.Log("Url : " + url);

			if (post != null && post.Length % 2 == 0)
			{
				for (int i = 0, max = post.Length - 1; i < max; i += 2)
				{
					Debug.Log(post[i] + " : " + post[i + 1]);
				}
			}

			WWWForm form = GetForm(post);

			FB.API(url, Facebook.HttpMethod.POST, callback, form);
		}

		#endregion

		#region GetPicture

		/// <summary>
		/// photos 접근권한 요청해야함. Facebook.FacebookId 오류.
		/// </summary>
		/// <param name="facebookId">페이스북 아이디.</param>
		/// <param name="type">사진 사이즈</param>
		/// <param name="result">콜백</param>
		public static void GetPicture(string facebookId, PictureType type, Action<string, FBResult> result)
		{
			if (FB.IsLoggedIn == false)
			{
				if (result != null)
					result(facebookId, null);

				return;
			}

			string url = GetPictureUrl(facebookId, type);
			Facebook.FacebookDelegate callback = (fbr) =>
			{
				FacebookDebug(url, fbr);
				
				if (result != null)
					result(facebookId, fbr);
			};
			
			FB.API(url, Facebook.HttpMethod.GET, callback);
		}

		/// <summary>
		/// photos 접근권한 요청해야함. Facebook.FacebookId 오류.
		/// </summary>
		/// <param name="type">사진 사이즈</param>
		/// <param name="result">콜백</param>
		/// <param name="facebookId">페이스북 아이디.</param>
		public static void GetPicture(PictureType type, Action<string, FBResult> result, params string[] facebookId)
		{
			if (FB.IsLoggedIn == false)
				return;

			if (FacebookManager.Instance == null || facebookId ==  null || facebookId.Length <= 0)
			{
				if (result != null)
					result(string.Empty, null);
				
				return;
			}

			FacebookManager.Instance.StartCoroutine(GetPictureThread(type, result, facebookId));
		}

		private static IEnumerator GetPictureThread(PictureType type, Action<string, FBResult> result, params string[] facebookId)
		{
			int i = 0;
			int iMax = facebookId.Length;

			while (i < iMax)
			{
				if (string.IsNullOrEmpty(facebookId[i]) == true)
				{
					if (result != null)
					{
						result(string.Empty, null);
					}
				}
				else
				{
					bool pending = true;
					
					Action<string, FBResult> r = delegate(string id, FBResult fbr)
					{
						if (result != null)
							result(id, fbr);

						pending = false;
					};
					
					
					GetPicture(facebookId[i], type, r);
					
					while (pending)
					{
						yield return null;
					}
				}
				
				++i;
			}
		}

		public static string GetPictureUrl(string facebookId)
		{
			return GetPictureUrl(facebookId, null, null, PictureType.normal);
		}

		public static string GetPictureUrl(string facebookId, PictureType pictureType)
		{
			return GetPictureUrl(facebookId, null, null, pictureType);
		}

		public static string GetPictureUrl(string facebookId, int? width, int? height, PictureType type)
		{
			return GetPictureUrl(facebookId, width, height, type.ToString());
		}

		public static string GetPictureUrl(string facebookId, int? width, int? height, string type)
		{
			string url = "/" + facebookId + "/picture";
			string opt = string.Empty;

			if (width.HasValue)
				opt += "&width=" + width;

			if (height.HasValue)
				opt += "&height=" + height;

			if (string.IsNullOrEmpty(type) == false)
				opt += "&type=" + type;

			if (string.IsNullOrEmpty(opt) == false)
				url += "?g" + opt;

			return url;
		}

		#endregion
	}
}
