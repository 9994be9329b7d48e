using System.IO;
using UnityEngine;

/// <summary>
/// The post panel. Its buttons send OnPush, OnCancel, OnSwitch and OnAlbum to the panel, which
/// raise Push, PushCanceled, AccountSwitch and AlbumSelect.
/// </summary>
public class PushViewController : MonoBehaviour
{
	public Camera uiCamera;
	
	public event System.Action Push;
	public event System.Action PushCanceled;
	public event System.Action AccountSwitch;
	public event System.Action AlbumSelect;
	
	private string photoPath;
	
	/// <summary>
	/// Empty unless the photo's file exists, so a missing screenshot gives a text-only post.
	/// </summary>
	public string PhotoPath
	{
		get { return File.Exists(photoPath) ? photoPath : string.Empty; }
	}
	
	public void UpdatePhoto(string path)
	{
		photoPath = path;
	}
	
	private void OnPush()
	{
		if (Push != null) {
			Push();
		}
	}
	
	private void OnCancel()
	{
		if (PushCanceled != null) {
			PushCanceled();
		}
	}
	
	private void OnSwitch()
	{
		if (AccountSwitch != null) {
			AccountSwitch();
		}
	}
	
	private void OnAlbum()
	{
		if (AlbumSelect != null) {
			AlbumSelect();
		}
	}
}
