/*
 * Static wrappers for the game server's REST calls. Each method passes alternating name and value
 * strings to JsonManager.Create, starts the operation at once and returns it. Callers therefore
 * receive a request that is already running. Where the method offers them, results arrive through
 * the success, failure and finally delegates.
 */
using UnityEngine;
using System;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;

public static class Service {

    public static JsonOperation UpdateUserStatus(
        Action<JsonOperation> success
        , Action<JsonOperation> failure
        , Action<JsonOperation> @finally
        , string appVer
        , string deviceId
        , string country
        , string userName
        , int stage
        , double playTime
        , int eventStars
        , int star
        , int level
        , int tapPoints
        , int eventId
        , int diamondNum
        , int coinNum
        , string userAchieve
        , string userEvent
        , string userDifficult
        , string userItems
        , bool notificationFlag
        , string comment
        , int catId
        , int bedId
        , int appUpdate
        ) {
        // param holds names and values in alternation. Each pair of Add calls must stay together,
        // or every later value lands under the wrong name.
        List<string> param = new List<string>();

        param.Add("app_ver");
        param.Add(appVer);
        param.Add("device_id");
        param.Add(deviceId);
        param.Add("country_code");
        param.Add(country);
        // Optional fields: user_name is sent only when non-empty and user_state08 only when
        // eventId > 0. icon_id and user_level are sent only when catId or bedId is above zero. A
        // zero or empty value leaves its key out of the request.
        if (!string.IsNullOrEmpty(userName)) {
            param.Add("user_name");
            param.Add(userName);
        }
        param.Add("user_state01");
        param.Add(stage.ToString());
        param.Add("user_state02");
        // playTime is truncated toward zero before sending, so 125.9 goes out as "125".
        param.Add(((int)playTime).ToString());
        param.Add("user_state03");
        param.Add(eventStars.ToString());
        param.Add("user_state04");
        param.Add(star.ToString());
        param.Add("user_state05");
        param.Add(level.ToString());
        // appUpdate is sent as user_state06, between the level and tap-point fields.
        param.Add("user_state06");
        param.Add(appUpdate.ToString());
        param.Add("user_state07");
        param.Add(tapPoints.ToString());
        if (eventId > 0) {

            param.Add("user_state08");
            param.Add(eventId.ToString());
        }
        param.Add("user_state10");
        param.Add(diamondNum.ToString());
        param.Add("user_state11");
        param.Add(coinNum.ToString());
        param.Add("user_achieve");
        param.Add(userAchieve);
        param.Add("user_event");
        param.Add(userEvent);
        param.Add("user_difficult");
        param.Add(userDifficult);
        param.Add("user_items");
        param.Add(userItems);
        param.Add("push_flag");
        // push_flag is "1" when notifications are on and "0" otherwise.
        param.Add((!notificationFlag)? "0" : "1");
        param.Add("comment");
        param.Add(comment);
        if (catId > 0) {
            param.Add("icon_id");
            param.Add(catId.ToString());
        }
        if (bedId > 0) {
            // bedId is sent under the name user_level, just as catId is sent under icon_id.
            param.Add("user_level");
            param.Add(bedId.ToString());
        }


        // This Create overload takes the three delegates first, then the flattened name/value
        // array.
        JsonOperation json = JsonManager.Create
            ("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserStatus"
            , success
            , failure
            , @finally
            , param.ToArray());
        json.Start();

        return json;
    }
    
    public static JsonOperation UpdateUserStatusDeleteFlg(
        Action<JsonOperation> success
        , Action<JsonOperation> failure
        , Action<JsonOperation> @finally
        , string deviceId
        ) {

        // Uses the same endpoint as UpdateUserStatus but sends only device_id and delete_flg "0".
        JsonOperation json = JsonManager.Create
            ("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserStatus"
            , success
            , failure
            , @finally
            ,"device_id",deviceId,"delete_flg","0");
        json.Start();

        return json;
    }

    public static JsonOperation LoadUserStatusJewel12(
        Action<JsonOperation> success
        , Action<JsonOperation> failure
        , Action<JsonOperation> @finally
        , string deviceId
        ) {
        JsonOperation json = JsonManager.Create
            ("http://203.0.113.10:8080/ForestLife_2Web/rest/user/loadUserStatusJewel12d"
            , success
            , failure
            , @finally
            ,"device_id",deviceId);
        json.Start();
        return json;
    }

    public static JsonOperation InsertFacebook(
                    string facebookId
                    , string requestId
                    , int int01
                    , int int02
                    , int int03
                    , int int04
                    , int int05
                    , string string01
                    , string string02
                    , string string03
                    , string string04
                    , string string05
        ) {
        // This Create overload takes no delegates, so the caller gets just the returned operation.
        JsonOperation json = JsonManager.Create
                ("http://203.0.113.10:8080/ForestLife_2Web/rest/facebook/insertFacebook"
                ,"facebook_id", facebookId
                , "request_id", requestId
                , "int01", int01.ToString()
                , "int02", int02.ToString()
                , "int03", int03.ToString()
                , "int04", int04.ToString()
                , "int05", int05.ToString()
                , "string01", string01
                , "string02", string02
                , "string03", string03
                , "string04", string04
                , "string05", string05
                );
        json.Start();
        return json;

    }

    public static JsonOperation UpdateFacebookUser() {
        // Uses FB.UserId with an empty request id and no callbacks.
        return UpdateFacebookUser(FB.UserId, string.Empty, null, null, null);
    }

    public static JsonOperation UpdateFacebookUser(
                        string facebookId
                        , string requestId
                        , Action<JsonOperation> success
                        , Action<JsonOperation> failure
                        , Action<JsonOperation> @finally

        ) {
        JsonOperation json = JsonManager.Create
                ("http://203.0.113.10:8080/ForestLife_2Web/rest/facebook/updateFacebookUser"
                , success
                , failure
                , @finally
                , "facebook_id", facebookId
                , "request_id", requestId
                );
        json.Start();
        return json;

    }

    public static JsonOperation DeviceLoadChangeCode(
            Action<JsonOperation> success
            , Action<JsonOperation> failure
            , Action<JsonOperation> @finally
            , string deviceId
        ) {

        JsonOperation json = JsonManager.Create
                ("http://203.0.113.10:8080/ForestLife_2Web/rest/device/loadChangeCode"
                , success
                , failure
                , @finally
                ,"device_id",deviceId);

        json.Start();

        return json;
    }

    public static JsonOperation DeviceExecuteDeviceChange(
            Action<JsonOperation> success
            , Action<JsonOperation> failure
            , Action<JsonOperation> @finally
            , string deviceId
            , string invitationCode
            , string changeCode
        ) {

        // The device, invitation and change codes are passed through unchanged as three name/value
        // pairs.
        JsonOperation json = JsonManager.Create
                ("http://203.0.113.10:8080/ForestLife_2Web/rest/device/executeDeviceChange"
                , success
                , failure
                , @finally,
                "device_id",deviceId
                ,"invitation_code",invitationCode
                ,"change_code",changeCode);
        json.Start();

        return json;
    }
}
