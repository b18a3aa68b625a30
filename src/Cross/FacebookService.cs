/*
 * Wraps each game-server Facebook endpoint in a static method. Each method builds a JsonOperation
 * with JsonManager.Create from a fixed endpoint, the success, failure and finally callbacks, and
 * alternating field names and values. It starts the operation at once and returns it. Every
 * request sends device_id and user_facebook_id. FacebookManager calls Login after the SDK
 * initializes or logs in, when a device id exists. Some overloads fill in or reshape arguments
 * before delegating to a fuller overload. Only the two ReflectInviteRewardOfRowId overloads check
 * their input, and they return null instead of starting a request.
 */
namespace Cross
{
	using UnityEngine;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// FacebookService. 오버로딩시 마지막 매개변수와 오버로딩 함수의 마지막 매개변수가 동일한 경우 매개변수가 많은 함수에서 승인(Login) 및 count 매개변수의 유효성 검사.
	/// </summary>
	public static class FacebookService
	{
		/// <summary>
		/// 페이스북 로그인.
		/// </summary>
		public static JsonOperation Login(string deviceId, string userFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// The arguments after the callbacks come as name, value pairs, so each field name must
			// be followed directly by its value.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/login", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId
			);
			
			// The operation is started before it is returned, so the caller gets a request that is
			// already in progress.
			operation.Start();
			
			return operation;
		}

		#region Friends Invite

		/// <summary>
		/// 초대 및 선물 요청 가능 친구 리스트.
		/// </summary>
		public static JsonOperation LoadCanInvite(string deviceId, string userFacebookId, int? type, string receiveFacebookId, int? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally = null)
		{
			// type and timeLimit are passed as nullable ints as they stand, whereas other methods
			// pass type.ToString(). What a null value becomes in the request depends on
			// JsonManager.Create.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/loadCanInvite", success, failure, @finally,
				"type", type,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"receive_facebook_id", receiveFacebookId,
				"time_limit", timeLimit
			);

			operation.Start();

			return operation;
		}

		/// <summary>
		/// 초대/선물 링크 요청
		/// </summary>
		/// <param name="receiveFacebookId">초대 요청 대상자. "페이스북 아이디".</param>
		/// <param name="timeLimit">(초대)요청제한시간. 요청 제한 시간 이내에서는 초대 요청 리스트가 확인(검색)되지 않음.</param>
		public static JsonOperation Invite(string deviceId, int? type, string receiveFacebookId, int? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally = null)
		{
			// userFacebookId is taken from FB.UserId at call time, so this overload sends the
			// current SDK login's id. This overload gives @finally a default of null. The fuller
			// overload has no default, so the 8-argument form is the only way to reach it.
			return FacebookService.Invite(deviceId, FB.UserId, type, receiveFacebookId, timeLimit, success, failure, @finally);
		}

		/// <summary>
		/// 초대/선물 링크 요청
		/// </summary>
		/// <param name="receiveFacebookId">초대 요청 대상자. "페이스북 아이디".</param>
		/// <param name="timeLimit">(초대)요청제한시간. 요청 제한 시간 이내에서는 초대 요청 리스트가 확인(검색)되지 않음.</param>
		public static JsonOperation Invite(string deviceId, string userFacebookId, int? type, string receiveFacebookId, int? timeLimit, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/invite", success, failure, @finally,
				"type", type,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"receive_facebook_id", receiveFacebookId,
				"time_limit", timeLimit
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 초대보상 적용.
		/// </summary>
		public static JsonOperation ReflectInviteReward(string deviceId, string userFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/reflectInviteReward", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 미처리 초대보상 리스트 획득.
		/// </summary>
		public static JsonOperation LoadUnreflectedInviteList(string deviceId, string userFacebookId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// type is sent as text, so 2 goes out as "2".
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/loadUnreflectedInviteList", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"type", type.ToString()
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 지정된 초대보상 row id 대상에 대하여 초대보상 수령.
		/// </summary>
		public static JsonOperation ReflectInviteRewardOfRowId(string deviceId, string userFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] rowId)
		{
			// When the device id, the Facebook id or the row id list is missing or empty, null is
			// returned and nothing is sent. Callers must check for null before using the result.
			if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(userFacebookId) || rowId == null || rowId.Length <= 0)
				return null;

			string row_id = string.Empty;

			// Joins the row ids with underscores, giving the single row_id string the server
			// endpoint takes.
			for (int i = 0, max = rowId.Length; i < max; ++i)
			{
				// Each id is followed by an underscore, so rowId {3, 7, 12} builds "3_7_12_".
				row_id += rowId[i] + "_";
			}

			// Drops the trailing underscore, so "3_7_12_" becomes "3_7_12". The length check above
			// guarantees the string is not empty here.
			row_id = row_id.Remove(row_id.Length - 1);

			// The string overload checks its input again and sends the request.
			return FacebookService.ReflectInviteRewardOfRowId(deviceId, userFacebookId, row_id, success, failure, @finally);
		}

		/// <summary>
		/// 지정된 초대보상 row id 대상에 대하여 초대보상 수령.
		/// </summary>
		public static JsonOperation ReflectInviteRewardOfRowId(string deviceId, string userFacebookId, string rowId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Null or empty values return null, the same as in the array overload. A caller that
			// passes a string directly must format it the same way, for example "3_7_12".
			if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(userFacebookId) || string.IsNullOrEmpty(rowId))
				return null;
			
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/reflectInviteRewardOfRowId", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"row_id", rowId
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 선물보내기 저장.
		/// </summary>
		public static JsonOperation RegisterPresentRequest(string deviceId, string userFacebookId, int type, string receiveFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Unlike in Invite, type here is a plain int sent as text, and receive_facebook_id is
			// sent last.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/registerPresentRequest", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"type", type.ToString(),
				"receive_facebook_id", receiveFacebookId
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 선물보내기 목록 획득.
		/// </summary>
		public static JsonOperation GetRequestPresentList(string deviceId, string userFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/getRequestPresentList", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 선물보내기 승인.
		/// </summary>
		public static JsonOperation AdmitPresentRequest(string deviceId, string userFacebookId, int rowId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// rowId is a single row sent as text. This differs from ReflectInviteRewardOfRowId,
			// which accepts several rows joined by underscores.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/admitPresentRequest", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"row_id", rowId.ToString()
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 보상 받을 선물 목록 조회.
		/// </summary>
		public static JsonOperation GetAdmitPresentList(string deviceId, string userFacebookId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/getAdmitPresentList", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 선물 수령.
		/// </summary>
		public static JsonOperation ReleasePresent(string deviceId, string userFacebookId, int rowId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// ReleasePresent builds the same request shape as AdmitPresentRequest; only the
			// endpoint differs.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/releasePresent", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"row_id", rowId.ToString()
			);
			
			operation.Start();
			
			return operation;
		}

		/// <summary>
		/// 피드(공유) 실행 후 실행되는 기능. 실제로는 페이스북에 공유하는것이 아니며 공유기능은 이 코드 이전에 실행됨.
		/// </summary>
		public static JsonOperation Feed(string deviceId, string userFacebookId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Only device_id, user_facebook_id and type go to the game server. No Facebook SDK
			// call is made here, so the caller must run FacebookManager.Feed separately.
			JsonOperation operation =
			JsonManager.Create(
				"http://203.0.113.10:8080/GameWeb/rest/facebook/feed", success, failure, @finally,
				"device_id", deviceId,
				"user_facebook_id", userFacebookId,
				"type", type.ToString()
			);
			
			operation.Start();
			
			return operation;
		}

		#endregion
	}
}
