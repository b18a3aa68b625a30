/*
 * Captures the screen to a timestamped PNG, shows it in a preview texture and prepares the share
 * text. OnClick sets click to block repeated taps and calls SaveScreenShot. That method picks a
 * platform path, hides the preview, moves frontPanel out of view and starts the capture.
 * CaptureWait polls AbsolutePath until the file appears. CaptureEnd then restores the panel, loads
 * the file into the preview and fills the share window and ScreenShotShareButton. click is cleared
 * on each early exit and at the end of CaptureEnd.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using Cross.Android;
using Cross.IOS;
using ObveZa.MonoBehaviour.WWW.Json;

public class ScreenShotButton : MonoBehaviour {

	private string path = string.Empty;

	private string fileName = string.Empty;
	private string folderPath = string.Empty;

	private const string folderName = "animalsLife";
	private const string ssName = "";
	private const string extension = ".png";

    [SerializeField]
    private UITexture targetTexture;

    [SerializeField]
    private UIPanel frontPanel;

    [SerializeField]
    private MessageWindow screenShotWindow;

    [SerializeField]
    private ScreenShotShareButton screenShotShareButton;

    [SerializeField]
    private UILabel screenShotShareButtonLabel;

    private bool click;

    /// <summary>
    /// The preview height is read at Start, and CaptureEnd uses it as the long side of every loaded
    /// image.
    /// </summary>
    private float textureHeight;
    /// <summary>
    /// zoom is true while the preview is enlarged. zoomAnim blocks TextureZoom until the iTween
    /// completion callback clears it.
    /// </summary>
    private bool zoom = false;
    private bool zoomAnim = false;

    [SerializeField]
    private GameObject zoomFilter;

    private const float PanelOffsetY = 10000.0f;

    private const string AndroidURL = "http://share.example/UK/S/grwki";
    private const string iOSURL = "";
    private const string Line1Jp = "可愛いどうぶつがいっぱいだよ！";
    private const string Line1En = "Cute animals's Life!";
    private const string Line2Jp = "いっしょにあそぼう！！";
    private const string Line2En = "Let's play together!";
    private const string Line3Jp = "シリアルコード : ";
    private const string Line3En = "Serial code : ";
    private const string tag = "#animalslife_game";

    private string AbsoluteFolderPath {
        get { return UserData.ExternalStorageDirectory + folderPath; }
    }
    private string AbsolutePath {
        // On Android the file lives under ExternalStorageDirectory plus folderPath; elsewhere it
        // lives under persistentDataPath. CaptureWait and CaptureEnd both read this path, so it
        // must match where the capture is written.
        get { return (Application.platform == RuntimePlatform.Android ? AbsoluteFolderPath : Application.persistentDataPath) + "/" + fileName; }
    }

    
	// Use this for initialization
	void Start () {
		// folderPath is the MyPictures special folder with folderName appended. Start must run
		// before SaveScreenShot, which builds paths from it.
		folderPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyPictures) + "/" + folderName;
        textureHeight = targetTexture.height;
	}

    void OnClick() {
        if (click) {
            return;
        }
        click = true;
        SaveScreenShot();
    }

	public void SaveScreenShot(){
        if (targetTexture == null) {
            return;
        }
        // File names carry the time only to the second, so two captures in the same second share a
        // name.
        string date = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
        fileName = ssName + date + extension;
		path=string.Empty;

		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			path = fileName;
			break;

		case RuntimePlatform.Android:
			// The folder is created if missing; if that fails, click is reset and the capture is
			// abandoned.
			if(!Directory.Exists(AbsoluteFolderPath)){
				try{
					Directory.CreateDirectory(AbsoluteFolderPath);
				}
				catch{
					click = false;
					return;
				}
			}

			// On Android the capture is given a relative path made of "../" steps followed by
			// folderPath. Existence checks still use AbsolutePath.
			string tempPath = "../../../.." + folderPath;
			path = tempPath + "/" + fileName;

			break;

		default:
			path = Application.persistentDataPath + "/" + fileName;
			break;
		}

		if (string.IsNullOrEmpty (path)) {
            click = false;
			return;
		}

        targetTexture.gameObject.SetActive(false);

        try {
            // Deleting an existing file first keeps CaptureWait from finding a stale file with the
            // same name; errors from the delete are ignored.
            if (File.Exists(AbsolutePath)) {
                File.Delete(AbsolutePath);
            }
        }
        catch {
        }

        if (frontPanel != null) {
            // The panel is shifted 10000 units down during the capture, and CaptureEnd shifts it
            // back by the same amount.
            frontPanel.transform.localPosition += Vector3.down * PanelOffsetY;
        }

		Application.CaptureScreenshot (path);

        Debug.Log ("path:" + path);

        StartCoroutine(CaptureWait());
	}

    private IEnumerator CaptureWait() {
        // Polls every frame with no time limit. If the file never appears, CaptureEnd never runs
        // and click stays set. Once the file exists, three more end-of-frame waits pass before the
        // read.
        while (!File.Exists(AbsolutePath)) {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        CaptureEnd();
    }

    private void CaptureEnd() {
        if (frontPanel != null) {
            frontPanel.transform.localPosition += Vector3.up * PanelOffsetY;
        }
        ScanMedia(folderPath + "/" + fileName);

        byte[] readBinary = File.ReadAllBytes(AbsolutePath);
        Texture2D texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
        texture.Apply(true, true);
        texture.LoadImage(readBinary);
        readBinary = null;

        // The previous preview texture is destroyed before the new one is assigned, so repeated
        // captures don't keep old images alive.
        TextureRelease();

        targetTexture.mainTexture = texture;

        targetTexture.MakePixelPerfect();
        // The image is scaled to fit the original height on its long side. Example: textureHeight
        // 400 and a pixel-perfect size of 1280x720 give a landscape case, h = 400*720/1280 = 225,
        // so the size becomes 400x225. A 720x1280 image instead gives 225x400.
        if (targetTexture.width > targetTexture.height) {
            float h = textureHeight * targetTexture.height / targetTexture.width;
            targetTexture.SetDimensions((int)textureHeight, (int)h);
        }
        else {
            float w = textureHeight * targetTexture.width / targetTexture.height;
            targetTexture.SetDimensions((int)w, (int)textureHeight);
        }

        targetTexture.gameObject.SetActive(true);

        screenShotWindow.openFlag = true;

        // url is cleared, so sharing sends only the text and the saved image path.
        screenShotShareButton.url = string.Empty;
        screenShotShareButton.textureUrl = AbsolutePath;
        screenShotWindow.text = (!MainManager.Japanese(true)) ? Line1En + "\n" + Line2En : Line1Jp + "\n" + Line2Jp;
        screenShotShareButton.text = (!MainManager.Japanese(true)) ? Line1En + "\n\n" + Line2En : Line1Jp + "\n\n" + Line2Jp;
        // The serial code line is added only when a registered id exists.
        if (SaveData.instance != null && SaveData.instance.data != null && !string.IsNullOrEmpty(SaveData.instance.data.resisteredId)) {
            screenShotShareButton.text += ((!MainManager.Japanese(true)) ? "\n\n" + Line3En : "\n\n" + Line3Jp) + SaveData.instance.data.resisteredId;
        }
        // The iOS block is added only when iOSURL is non-empty; the hashtag always comes last.
        screenShotShareButton.text += "\n\nAndroid" + "\n" + AndroidURL + ((!string.IsNullOrEmpty(iOSURL))? "\n\niOS" + "\n" + iOSURL : string.Empty) + "\n\n" + tag;
		screenShotShareButtonLabel.text = (!MainManager.Japanese(true)) ? "SHARE" : "シェアする！";

        click = false;    
    }

    //画像を保存したらカメラロール画面に表示されるように
    private void ScanMedia(string filePath)
    {
        using (var classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var objContext = objActivity.Call <AndroidJavaObject>("getApplicationContext"))
        using (var classConnect = new AndroidJavaClass("android.media.MediaScannerConnection"))
        using (var classEnvironment = new AndroidJavaClass("android.os.Environment"))
        using (var objJavaFile = classEnvironment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
        {
            // The scanned path is the external storage root string followed by the passed path,
            // with no separator inserted between them.
            string searchPath = objJavaFile.Call<string>("toString") + filePath;
            Debug.Log("search path : " + searchPath);
            classConnect.CallStatic("scanFile", objContext, new string[] { searchPath }, new string[] { "image/png" }, null);
        }
    }

    private void TextureRelease() {
        if (targetTexture.mainTexture != null) {
            Destroy(targetTexture.mainTexture);
        }
    }

    private void TextureZoom() {
        // Calls are ignored while a zoom is running. zoom flips at the end of this method, so
        // during the tween it already names the new state.
        if (zoomAnim) {
            return;
        }
        zoomAnim = true;
        zoomFilter.SetActive(true);

        // Zooming in moves the preview to y 46 and z -200 and scales it by 2. Zooming out returns
        // it to y 133, z 0 and scale 1. The 0.4 s scale ends before the 0.5 s move, and the move's
        // completion calls ZoomEnd or ZoomBackEnd.
        iTween.MoveTo(targetTexture.gameObject, iTween.Hash(
            "y", ((!zoom)? 46f : 133f)
            , "z", ((!zoom)? -200f : 0f)
            , "islocal", true
            , "time", 0.5f
            , "easetype", iTween.EaseType.easeOutQuart
            , "oncompletetarget", this.gameObject
            , "oncomplete", ((!zoom)? "ZoomEnd" : "ZoomBackEnd")
            ));

        iTween.ScaleTo(targetTexture.gameObject, iTween.Hash(
            "scale", ((!zoom)? Vector3.one * 2f : Vector3.one)
            , "islocal", true
            , "time", 0.4f
            , "easetype", iTween.EaseType.easeOutQuart
            ));

        zoom = !zoom;
    }

    private void ZoomEnd() {
        zoomAnim = false;
    }

    private void ZoomBackEnd() {
        zoomAnim = false;
        zoomFilter.SetActive(false);
    }
}
