using UnityEngine;

/// <summary>
/// The sign-in panel. Its cancel button sends OnCancel to the panel, which raises AuthCanceled.
/// </summary>
public class AuthorizeViewController : MonoBehaviour
{
	public Camera uiCamera;
	
	public event System.Action AuthCanceled;
	
	private void OnCancel()
	{
		if (AuthCanceled != null) {
			AuthCanceled();
		}
	}
}
