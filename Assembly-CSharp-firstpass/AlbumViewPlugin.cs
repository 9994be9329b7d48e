/*
 * Wraps the device photo album picker as a CoroutineReturn so a RadicalRoutine can yield it.
 * Constructing an instance opens the album at once, and the routine then polls finished and cancel
 * each frame. The first read of finished that sees Device.Album done copies the chosen path into
 * ImagePath and cleans up the picker. A cancel reported by the device also triggers clean-up.
 */
using UnityEngine;
using System.Text;

public class AlbumViewPlugin
	: CoroutineReturn {

#region LinkCoroutine

	private bool isFinish = false;
	private bool isCancel = false;

	public string ImagePath;

	public AlbumViewPlugin ()
	{

		AlbumViewPluginInit();
		ShowAlbumView();
	}
#endregion

	public static void AlbumViewPluginInit(){}

	public static void AlbumViewPluginCleanUp ()
	{
		Device.Album.CleanUp();
	}

	public static bool AlbumViewIsFinish ()
	{
		return Device.Album.IsFinish();
	}
	public static bool AlbumViewIsCancel ()
	{
		return Device.Album.IsCancel();
	}

	public static void GetImagePath(StringBuilder url, uint len)
	{
		url.Append(Device.Album.ImagePath);
	}

	public static void ShowAlbumView ()
	{
		Device.Album.Show();
	}

	public static void UpdateAlbumViewRect (float x, float y, float width, float height)
	{
	}

	public static void UpdateViewRect(Rect rect)
	{
		UpdateAlbumViewRect(rect.x, rect.y,
		                    rect.width, rect.height);
	}
#region LinkCoroutine

	public bool finished
	{
		get
		{
			if ( isFinish == false &&
			    AlbumViewIsFinish() )
			{
				// GetImagePath does not use the len argument, and Append grows the builder past
				// 1024 if the path is longer.
				StringBuilder sb = new StringBuilder(1024);
				GetImagePath(sb, (uint)sb.Capacity);
				ImagePath = sb.ToString();
				AlbumViewPluginCleanUp();
				isFinish = true;
			}
			return isFinish;
		}
		set
		{
			isFinish = value;
		}
	}
	
	public bool cancel
	{
		get
		{
			if ( isCancel == false &&
			    AlbumViewIsCancel() )
			{
				AlbumViewPluginCleanUp();
				isCancel = true;
			}
			// Once cancelled, every read of cancel calls CleanUp again, including the read that
			// first detected it.
			if ( isCancel )
			{
				AlbumViewPluginCleanUp();
			}
			return isCancel;
		}
		set
		{
			isCancel = value;
		}
	}

#endregion
}
