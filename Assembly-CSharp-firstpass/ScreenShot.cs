/*
 * Saves a screenshot by spawning a throwaway GameObject that carries this component, whose Start
 * runs _Capture. The coroutine requests a capture, then waits frame by frame until the file
 * appears where the platform writes it. In the editor it then copies the file over photo.png in
 * the data folder. Finally the object destroys itself.
 */
using System;
using UnityEngine;
using System.Collections;

using System.IO;

public class ScreenShot 
	: MonoBehaviour
{
	public static void Capture()
	{
		GameObject go = new GameObject ();
		go.AddComponent (typeof(ScreenShot));
	}
	public static string DefaultAlbum
	{
		get
		{
			string name = "photo.png";
			return string.Format ("{0}/{1}", Application.dataPath, name);
		}
	}
	// Use this for initialization
	void Start () {
		StartCoroutine (_Capture ());
	}
	
	IEnumerator _Capture()
	{
		DateTime now = DateTime.Now;
		// A capture at 14:07:09 on 5 March gives screenshot0305140709.png, so two captures in the
		// same second share a name.
		string filename = string.Format ("screenshot{0}.png", now.ToString ("MMddHHmmss"));
		Application.CaptureScreenshot (filename);
		yield return 0;

		while(true)
		{
			if( Application.isEditor )
			{
				string path = CapPathInEditor(filename);
				if (! File.Exists(path) )
				{
					yield return 0;
					continue;
				}
				CaptureInEditor(filename);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer )
			{
				string path = CapPathInIOS(filename);
				if (! File.Exists(path) )
				{
					yield return 0;
					continue;
				}
				CaptureInIOS(filename);
			}
			// On platforms other than the editor and iPhone, the loop exits at once without
			// waiting for the file.
			break;
		}
		GameObject.Destroy (gameObject);
	}

	static void CaptureInEditor(string filename)
	{
		string path = string.Format ("{0}/../{1}", Application.dataPath, filename);
		File.Copy (path, DefaultAlbum, true);
	}
	
	static string CapPathInEditor(string filename)
	{
		return string.Format ("{0}/../{1}", Application.dataPath, filename);
	}
	
	static void CaptureInIOS(string filename)
	{
	}
	
	static string CapPathInIOS(string filename)
	{
		return string.Format ("{0}/{1}", Application.persistentDataPath, filename);
	}
}
