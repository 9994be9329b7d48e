/*
 * On start, deletes the file at ScreenShot.DefaultAlbum if one exists.
 */
using UnityEngine;
using System.IO;

public class ClearCapture : MonoBehaviour
{
    void Start()
    {
        if (File.Exists(ScreenShot.DefaultAlbum))
        {
            File.Delete(ScreenShot.DefaultAlbum);
        }
    }
}
