/*
 * Sends this game's user, history and numbered-value requests to a remote web service, and keeps
 * the last user record the server returned. Register, login, name update and UpdateInt01 to
 * UpdateInt10 each come in three overloads. An Action<User> wrapper builds a callback that parses
 * the reply into a User and stores a copy in the static User property. A middle overload fills the
 * device id, version and similar values from Utility. The full overload builds a JsonOperation
 * through JsonManager.Create from name and value pairs, starts it and returns it. History methods
 * have no wrapper and leave User untouched. All members are static, so User is shared by every
 * caller and is replaced by whichever parsed user reply is handled last.
 */
using System;

using UnityEngine;

using LitJson;

namespace Cross.WebService
{
    public class Service
    {
        #region 共通

        /// <summary>
        /// Null until a reply handled by one of the Action&lt;User&gt; wrappers parses to a User.
        /// Only those wrapper lambdas assign it, because the setter is private. Each assignment
        /// builds a new User from four of the parsed values rather than keeping the parsed object.
        /// </summary>
        public static User User { get; private set; }

        #endregion 共通

        #region ユーザ

        #region UserRegister

        /// <summary>
        /// Registers this device with Utility's defaults and passes the parsed reply to result.
        /// result may receive null.
        /// </summary>
        public static JsonOperation UserRegister( Action<User> result )
        {
            // The lambda goes into the finally_ slot, with success and failure left null, so this
            // wrapper acts only through that slot. result gets null when jo is null or GetJson
            // yields no User. Otherwise result gets the parsed object itself, while the stored
            // User is a separate instance built from it.
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        // Only these four values reach the stored User. The integers sent by
                        // UpdateInt01 to UpdateInt10 are not passed to this constructor, so User
                        // does not carry them.
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result( user );
                }
            };
            return UserRegister( null, null, success );
        }

        /// <summary>
        /// Every field comes from Utility except the user name, which is sent as string.Empty.
        /// </summary>
        public static JsonOperation UserRegister( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UserRegister( Utility.DeviceId, Utility.CountryCodeSim, string.Empty, Utility.VersionCode, Utility.DeviceModel, success, failure, finally_ );
        }

        /// <summary>
        /// The trailing arguments pair each request name with its value: deviceId, countryCode,
        /// userName, appVer and model. appVer is converted with ToString, so every value passed
        /// here is a string.
        /// </summary>
        public static JsonOperation UserRegister( string deviceId, string countryCode, string userName, int appVer, string model, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/register", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "countryCode", countryCode,
                                                   "userName", userName,
                                                   "appVer", appVer.ToString(),
                                                   "model", model );
            // Started here, so callers receive an operation that has already been started.
            op.Start();
            return op;
        }

        #endregion UserRegister

        #region UserLogin

        /// <summary>
        /// Same wrapper shape as UserRegister: the lambda runs from the finally_ slot and replaces
        /// the stored User whenever the login reply parses.
        /// </summary>
        public static JsonOperation UserLogin( Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result( user );
                }
            };
            return UserLogin( null, null, success );
        }

        /// <summary>
        /// Logs in with the stored device id and version code, using the caller's callbacks and no
        /// User handling.
        /// </summary>
        public static JsonOperation UserLogin( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UserLogin( Utility.DeviceId, Utility.VersionCode, success, failure, finally_ );
        }

        public static JsonOperation UserLogin( string deviceId, int appVer, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            // Login sends only deviceId and appVer. Country, name and model are sent only with
            // registration.
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/login", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "appVer", appVer.ToString() );
            op.Start();
            return op;
        }

        #endregion UserLogin

        #region UpdateUserName

        /// <summary>
        /// The stored User changes only from the server reply, not from the userName argument. If
        /// jo is null or does not parse, the stored User keeps its previous name while result
        /// receives null.
        /// </summary>
        public static JsonOperation UpdateUserName( string userName, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result( user );
                }
            };
            return UpdateUserName( userName, null, null, success );
        }

        public static JsonOperation UpdateUserName( string userName, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateUserName( Utility.DeviceId, userName, success, failure, finally_ );
        }

        /// <summary>
        /// userName is passed through as given, so a null or empty name goes to JsonManager.Create
        /// unchanged.
        /// </summary>
        public static JsonOperation UpdateUserName( string deviceId, string userName, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateUserName", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "userName", userName );
            op.Start();
            return op;
        }

        #endregion UpdateUserName

        #endregion ユーザ

        #region ヒストリ

        #region InsertCommonHistory

        /// <summary>
        /// Sends one generic history row: a type code, three free strings and thirty optional
        /// integers. Nothing is filled from Utility, and there is no Action&lt;User&gt; wrapper.
        /// Unlike AddStageHistoryPlay, the nullable values go to JsonManager.Create as they are,
        /// without being converted to strings first. StagePlayStatus calls it with type 1, the
        /// device id as string01, and stageId and stageVer as int01 and int02.
        /// </summary>
        public static JsonOperation InsertCommonHistory( int? type, string string01, string string02, string string03,
                                                         int? int01, int? int02, int? int03, int? int04, int? int05,
                                                         int? int06, int? int07, int? int08, int? int09, int? int10,
                                                         int? int11, int? int12, int? int13, int? int14, int? int15,
                                                         int? int16, int? int17, int? int18, int? int19, int? int20,
                                                         int? int21, int? int22, int? int23, int? int24, int? int25,
                                                         int? int26, int? int27, int? int28, int? int29, int? int30,
                                                         Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/history/insertCommonHistory", success, failure, finally_,
                                                   "type", type,
                                                   "string01", string01,
                                                   "string02", string02,
                                                   "string03", string03,
                                                   "int01", int01,
                                                   "int02", int02,
                                                   "int03", int03,
                                                   "int04", int04,
                                                   "int05", int05,
                                                   "int06", int06,
                                                   "int07", int07,
                                                   "int08", int08,
                                                   "int09", int09,
                                                   "int10", int10,
                                                   "int11", int11,
                                                   "int12", int12,
                                                   "int13", int13,
                                                   "int14", int14,
                                                   "int15", int15,
                                                   "int16", int16,
                                                   "int17", int17,
                                                   "int18", int18,
                                                   "int19", int19,
                                                   "int20", int20,
                                                   "int21", int21,
                                                   "int22", int22,
                                                   "int23", int23,
                                                   "int24", int24,
                                                   "int25", int25,
                                                   "int26", int26,
                                                   "int27", int27,
                                                   "int28", int28,
                                                   "int29", int29,
                                                   "int30", int30 );
            op.Start();
            return op;
        }

        #endregion InsertCommonHistory

        #region AddStageHistoryPlayExecute

        /// <summary>
        /// Sent as its integer value, so the declared order fixes what the server receives: None 0,
        /// Success 1, Failure 2, Interruption 3. Reordering or inserting members changes those
        /// numbers.
        /// </summary>
        public enum StageResultType
        {
            None,
            Success,
            Failure,
            Interruption
        }

        /// <summary>
        /// Records one stage play: stage id and version, play time, result and five extra integers.
        /// Each value is converted with ToString before being paired with its name. For example,
        /// StageResultType.Failure is sent as "2". StagePlayStatus supplies playTime as whole
        /// seconds and, on interruption, zeros for the five extras.
        /// </summary>
        public static JsonOperation AddStageHistoryPlay( int stageId, int stageVer, int playTime, StageResultType resultType, int? int01, int? int02, int? int03, int? int04, int? int05, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/history/addStageHistoryPlay", success, failure, finally_,
                                                   "stageId", stageId.ToString(),
                                                   "stageVer", stageVer.ToString(),
                                                   "playTime", playTime.ToString(),
                                                   "resultType", ((int)resultType).ToString(),
                                                   "int01", int01.ToString(),
                                                   "int02", int02.ToString(),
                                                   "int03", int03.ToString(),
                                                   "int04", int04.ToString(),
                                                   "int05", int05.ToString() );
            op.Start();
            return op;
        }

        #endregion AddStageHistoryPlayExecute

        #region UpdateStageHistoryContinue

        /// <summary>
        /// Sends only stageId and stageVer as strings. Unlike the user requests, it carries no
        /// device id.
        /// </summary>
        public static JsonOperation UpdateStageHistoryContinue( int stageId, int stageVer, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/history/updateStageHistoryContinue", success, failure, finally_,
                                                   "stageId", stageId.ToString(),
                                                   "stageVer", stageVer.ToString() );
            op.Start();
            return op;
        }

        #endregion UpdateStageHistoryContinue

        #region UpdateUserDailyHistory

        /// <summary>
        /// Takes the device id from Utility; the request carries nothing else.
        /// </summary>
        public static JsonOperation UpdateUserDailyHistory( Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateUserDailyHistory( Utility.DeviceId, success, failure, finally_ );
        }

        public static JsonOperation UpdateUserDailyHistory( string deviceId, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/history/updateUserDailyHistory", success, failure, finally_,
                                                   "deviceId", deviceId );
            op.Start();
            return op;
        }

        #endregion UpdateUserDailyHistory

        #endregion ヒストリ

        #region インターマーキー用

        /// <summary>
        /// Sends one integer for this device to its own endpoint. Through the lambda in the
        /// finally_ slot, it replaces the stored User from the reply, as UserLogin does.
        /// UpdateInt02 to UpdateInt10 repeat these three overloads; only the number in the endpoint
        /// and in the parameter name changes. A copied method must change both.
        /// </summary>
        public static JsonOperation UpdateInt01( int int01, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt01( int01, null, null, success );
        }

        /// <summary>
        /// The device id comes from Utility; only int01 is supplied by the caller.
        /// </summary>
        public static JsonOperation UpdateInt01( int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt01( Utility.DeviceId, int01, success, failure, finally_ );
        }

        /// <summary>
        /// Sends deviceId and int01, with the integer converted with ToString.
        /// </summary>
        public static JsonOperation UpdateInt01( string deviceId, int int01, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt01", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int01", int01.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Second numbered value. result receives the parsed reply object, not the stored copy.
        /// </summary>
        public static JsonOperation UpdateInt02( int int02, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt02( int02, null, null, success );
        }

        public static JsonOperation UpdateInt02( int int02, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt02( Utility.DeviceId, int02, success, failure, finally_ );
        }

        /// <summary>
        /// Full form for the second value: deviceId plus int02 as a string.
        /// </summary>
        public static JsonOperation UpdateInt02( string deviceId, int int02, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt02", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int02", int02.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Third numbered value, sent under the name int03 to its own endpoint.
        /// </summary>
        public static JsonOperation UpdateInt03( int int03, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt03( int03, null, null, success );
        }

        public static JsonOperation UpdateInt03( int int03, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt03( Utility.DeviceId, int03, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt03( string deviceId, int int03, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt03", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int03", int03.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Fourth numbered value. The stored User is refreshed only when the reply parses.
        /// </summary>
        public static JsonOperation UpdateInt04( int int04, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt04( int04, null, null, success );
        }

        public static JsonOperation UpdateInt04( int int04, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt04( Utility.DeviceId, int04, success, failure, finally_ );
        }

        /// <summary>
        /// Full form for the fourth value: deviceId plus int04 as a string.
        /// </summary>
        public static JsonOperation UpdateInt04( string deviceId, int int04, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt04", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int04", int04.ToString() );
            op.Start();
            return op;
        }

        public static JsonOperation UpdateInt05( int int05, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt05( int05, null, null, success );
        }

        public static JsonOperation UpdateInt05( int int05, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt05( Utility.DeviceId, int05, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt05( string deviceId, int int05, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt05", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int05", int05.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Sixth numbered value; same reply handling as UpdateInt01.
        /// </summary>
        public static JsonOperation UpdateInt06( int int06, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt06( int06, null, null, success );
        }

        public static JsonOperation UpdateInt06( int int06, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt06( Utility.DeviceId, int06, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt06( string deviceId, int int06, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt06", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int06", int06.ToString() );
            op.Start();
            return op;
        }

        public static JsonOperation UpdateInt07( int int07, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt07( int07, null, null, success );
        }

        public static JsonOperation UpdateInt07( int int07, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt07( Utility.DeviceId, int07, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt07( string deviceId, int int07, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt07", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int07", int07.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Eighth numbered value. Passing null for result still updates the stored User.
        /// </summary>
        public static JsonOperation UpdateInt08( int int08, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt08( int08, null, null, success );
        }

        public static JsonOperation UpdateInt08( int int08, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt08( Utility.DeviceId, int08, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt08( string deviceId, int int08, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt08", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int08", int08.ToString() );
            op.Start();
            return op;
        }

        public static JsonOperation UpdateInt09( int int09, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt09( int09, null, null, success );
        }

        public static JsonOperation UpdateInt09( int int09, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt09( Utility.DeviceId, int09, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt09( string deviceId, int int09, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt09", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int09", int09.ToString() );
            op.Start();
            return op;
        }

        /// <summary>
        /// Tenth and last numbered value. Any further value would need its own endpoint and
        /// parameter name in the same three-overload shape.
        /// </summary>
        public static JsonOperation UpdateInt10( int int10, Action<User> result )
        {
            Action<JsonOperation> success = ( jo ) => {
                User user = null;
                if( jo != null ) {
                    user = jo.GetJson<User>();
                    if( user != null ) {
                        User = new User( user.deviceId, user.countryCode, user.userName, user.resisteredId );
                    }
                }
                if( result != null ) {
                    result.Invoke( user );
                }
            };

            return UpdateInt10( int10, null, null, success );
        }

        public static JsonOperation UpdateInt10( int int10, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            return UpdateInt10( Utility.DeviceId, int10, success, failure, finally_ );
        }

        public static JsonOperation UpdateInt10( string deviceId, int int10, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_ )
        {
            JsonOperation op = JsonManager.Create( "http://203.0.113.10:8080/ForestLifeCustom2Web/rest/user/updateInt10", success, failure, finally_,
                                                   "deviceId", deviceId,
                                                   "int10", int10.ToString() );
            op.Start();
            return op;
        }

        #endregion インターマーキー用
    }
}
