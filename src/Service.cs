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
        List<string> array = new List<string>();

        array.Add("app_ver");
        array.Add(appVer);
        array.Add("device_id");
        array.Add(deviceId);
        array.Add("country_code");
        array.Add(country);
        if (!string.IsNullOrEmpty(userName)) {
            array.Add("user_name");
            array.Add(userName);
        }
        array.Add("user_state01");
        array.Add(stage.ToString());
        array.Add("user_state02");
        array.Add(((int)playTime).ToString());
        array.Add("user_state03");
        array.Add(eventStars.ToString());
        array.Add("user_state04");
        array.Add(star.ToString());
        array.Add("user_state05");
        array.Add(level.ToString());
        array.Add("user_state06");
        array.Add(appUpdate.ToString());
        array.Add("user_state07");
        array.Add(tapPoints.ToString());
        if (eventId > 0) {

            array.Add("user_state08");
            array.Add(eventId.ToString());
        }
        array.Add("user_state10");
        array.Add(diamondNum.ToString());
        array.Add("user_state11");
        array.Add(coinNum.ToString());
        array.Add("user_achieve");
        array.Add(userAchieve);
        array.Add("user_event");
        array.Add(userEvent);
        array.Add("user_difficult");
        array.Add(userDifficult);
        array.Add("user_items");
        array.Add(userItems);
        array.Add("push_flag");
        array.Add((!notificationFlag)? "0" : "1");
        array.Add("comment");
        array.Add(comment);
        if (catId > 0) {
            array.Add("icon_id");
            array.Add(catId.ToString());
        }
        if (bedId > 0) {
            array.Add("user_level");
            array.Add(bedId.ToString());
        }


        JsonOperation json = JsonManager.Create
            ("http://203.0.113.10:8080/ForestLife_2Web/rest/user/updateUserStatus"
            , success
            , failure
            , @finally
            , array.ToArray());
        json.Start();

        return json;
    }
    
    public static JsonOperation UpdateUserStatusDeleteFlg(
        Action<JsonOperation> success
        , Action<JsonOperation> failure
        , Action<JsonOperation> @finally
        , string deviceId
        ) {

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
