/*
 * Shares an image with a message through an Android ACTION_SEND intent. Share starts the OnShare
 * coroutine, which copies the named file from StreamingAssets into persistentDataPath on first
 * use. OnAndroidShare then builds the intent and launches it from Unity's current activity.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GeneralSharing : MonoBehaviour
{
    public static string DefaultImageName = "Screenshot.png";

    static GeneralSharing Instance_;
    /// <summary>
    /// Created on first access; the new GameObject is not marked DontDestroyOnLoad, so a scene load
    /// destroys it and the next access makes another.
    /// </summary>
    public static GeneralSharing Instance
    {
        get
        {
            if (Instance_ == null)
            {
                GameObject go = new GameObject("GeneralSharing");
                Instance_ = go.AddComponent<GeneralSharing>();
            }

            return Instance_;
        }
    }

    void OnAndroidShare(string filePath, string shareMessage)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("setType", "image/*");
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareMessage);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), Application.productName);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject file = new AndroidJavaObject("java.io.File", filePath);
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", file);
        // The file URI is attached as EXTRA_STREAM only when the file exists; otherwise only the
        // text extras go out.
        bool fileExists = file.Call<bool>("exists");
        if (fileExists)
        {
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        }
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intent);
    }

	public void Share(bool needScreenShot,string fileName, string shareMessage)
    {
		StartCoroutine(OnShare(needScreenShot,fileName, shareMessage));
    }

	IEnumerator OnShare(bool needScreenShot,string fileName, string shareMessage)
    {
		string filePath = Path.Combine (Application.persistentDataPath, fileName);
		// An already-copied file is reused; StreamingAssets is read through WWW because on Android
		// it lies inside the APK, where File cannot read it.
		if (!File.Exists (filePath)) 
		{
            Debugger.Log("拷贝");
			using (WWW www = new WWW (Path.Combine (Application.streamingAssetsPath, fileName))) 
			{
				yield return www;

				// On a load error it logs and stops, so no share happens.
				if (!string.IsNullOrEmpty (www.error)) 
				{
					Debug.Log (www.error);
                    yield break;
				}
				File.WriteAllBytes(filePath,www.bytes);
			}
		}
		OnAndroidShare (filePath, shareMessage);
    }

}
