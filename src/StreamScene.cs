/*
 * Downloads the asset bundle named after a level and then loads that level. While a request
 * exists, OnGUI shows its progress as a percentage or its error. StartDownload is a coroutine, and
 * the static instance set in Start lets other scripts reach this component.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StreamScene : MonoBehaviour
{
	public WWW download;
	public string url = "packed_resource.unity3d";
	public string resourcePath = "LoadScene";
	public int guiOffset = 20;
	public AssetBundle assetBundle;
	public static StreamScene instance;
	
	public virtual void Start()
	{
		instance = this;
	}
	
	public virtual IEnumerator StartDownload(string level)
	{
		Debug.Log("we have started the download");
		// For level Zone1 the url becomes Zone1.unity3d, replacing any earlier value.
		url = level + ".unity3d";
		if (url.IndexOf("file://") == 0 || url.IndexOf("http://") == 0)
		{
			download = new WWW(url);
		}
		// Web players fetch the file relative to the page. Other platforms read it from the folder
		// above their data folder.
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			download = new WWW(url);
		}
		else
		{
			download = new WWW("file://" + Application.dataPath + "/../" + url);
		}
		// The coroutine waits for the whole file and keeps the bundle in assetBundle before
		// loading the level of the same name.
		yield return download;
		assetBundle = download.assetBundle;
		Application.LoadLevel(level);
		yield break;
	}
	
	public virtual void OnGUI()
	{
		GUILayout.Space(guiOffset);
		GUILayout.BeginHorizontal();
		if (download != null)
		{
			if (download.error == null)
			{
				// Progress from 0 to 1 becomes a whole percentage, so 0.456 gives 45.
				int progress = (int)(download.progress * 100);
				Debug.Log("Progress: " + progress);
				GUILayout.Label(progress + "%");
				GUI.HorizontalSlider(new Rect(25, 25, 100, 30), progress, 0f, 100f);
			}
			else
			{
				// A failed request shows its error text in place of the progress.
				GUILayout.Label(download.error);
			}
		}
		GUILayout.EndHorizontal();
	}
}
