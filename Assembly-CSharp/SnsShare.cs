/*
 * Drives the share flow for one service from a MonoBehaviour. Share runs Action as a coroutine: it
 * clones the authorize panel and waits for the authorize command, then on success fetches the user
 * name and clones the push panel, wiring its events. Push starts BeginPush, which sends a text
 * update or a photo upload depending on whether a photo path is set. AuthorizeInstance and
 * PushInstance hold the live panels and are nulled when a panel is destroyed, which later steps
 * test.
 */
using System;
using System.Collections;
using UnityEngine;
using Sns;
using Sns.Command;

public abstract class SnsShare : MonoBehaviour
{
	protected SnsProvider provider = null;
	public Camera UiCamera = null;
	[SerializeField]
	protected GameObject AuthorizePanel = null;
	[SerializeField]
	protected GameObject PushPanel = null;
	public Transform Spawn = null;
	
	protected GameObject AuthorizeInstance = null;
	protected GameObject PushInstance = null;
	
	/// <summary>
	/// Subclasses pass their factory from parameterless constructors, so each component gets its
	/// own provider and context.
	/// </summary>
	public SnsShare(ISnsFactory factory)
	{
		if (factory == null) {
			throw new Exception("Sns factory must be not null.");
		}
		
		this.provider = new SnsProvider(factory);
	}
	
	/// <summary>
	/// 发分享请求
	/// </summary>
	public void Share()
	{
		StartCoroutine(RadicalRoutine.Run(Action()));
	}
	
	
	protected abstract string IconName();
	
	private IEnumerator Action()
	{
		// 授权
		bool isAuthSuccess = false;
		RadicalRoutine rr = null;
		// Without an authorize panel no authorization runs and isAuthSuccess stays false, so the
		// push panel is never shown.
		if (AuthorizePanel != null) {
			AuthorizeInstance = Clone(AuthorizePanel, Spawn);
			AuthorizeViewController authWebView = AuthorizeInstance.GetComponent<AuthorizeViewController>();
			authWebView.uiCamera = UiCamera;
			authWebView.AuthCanceled += AuthCanceled;
			
			// Kept in a field so AuthCanceled can reach the running command.
			authCmd = provider.CreateAuthorizeCmd();
			// This coroutine yields the wrapper and reads success after resuming.
			rr = RadicalRoutine.Create(authCmd.Execute());
			StartCoroutine(rr.Enumerator);
			yield return rr;
			isAuthSuccess = authCmd.success;
			
			Debug.Log("AuthDone");
			
			Destroy(AuthorizeInstance);
			AuthorizeInstance = null;
		}
		
		Debug.Log(string.Format("Is authorize success: {0}", isAuthSuccess ? "Yes" : "No"));
		if (isAuthSuccess && PushPanel != null) {
			// 获取用户昵称
			UserInfoCmd cmd = provider.CreateUserInfoCmd();
			rr = RadicalRoutine.Create(cmd.Execute());
			StartCoroutine(rr.Enumerator);
			yield return rr;
			// The user info result is null when the request failed or the reply has no name; the
			// name is then left empty.
			string username = cmd.result != null ? cmd.result.Name : string.Empty;
			Debug.Log("UserName: " + username);
			
			// 授权成功后弹出发言窗口，用户带名称和头像(图片暂不处理)
			PushInstance = Clone(PushPanel, Spawn);
			
			PushViewController pushView = PushInstance.GetComponent<PushViewController>();
			pushView.uiCamera = UiCamera;
			pushView.Push += Push;
			pushView.PushCanceled += PushCanceled;
			pushView.AccountSwitch += SwitchAccount;
			pushView.AlbumSelect += SelectAlbum;
			
			Transform successText = PushInstance.transform.FindChild("Result/SuccessText");
			successText.gameObject.active = false;
			
			Transform failText = PushInstance.transform.FindChild("Result/FailText");
			failText.gameObject.active = false;
			
			Transform nameLblObj = PushInstance.transform.FindChild("Label/Account");
			UILabel nameLbl = nameLblObj.GetComponent<UILabel>();
			nameLbl.text = username;
			
			Transform contentLblObj = PushInstance.transform.FindChild("Label/Content");
			UIInput contentLbl = contentLblObj.GetComponent<UIInput>();
			// Saved here and written back after the fixed-update wait and the UpdatePhoto call.
			var oldDefText = contentLbl.text;
			
			Transform iconSprObj = PushInstance.transform.FindChild("Icon");
			UISprite iconSpr = iconSprObj.GetComponent<UISprite>();
			iconSpr.spriteName = IconName();
			
			yield return new WaitForFixedUpdate();
			
			// 重设默认图片
			pushView.UpdatePhoto(ScreenShot.DefaultAlbum);
			// 发言框处理
			contentLbl.text = oldDefText;
		}
	}
	
	private AuthorizeCmd authCmd = null;
	
	private void Push()
	{
		Debug.Log("Push");
		StartCoroutine(RadicalRoutine.Run(BeginPush()));
	}
	
	private IEnumerator BeginPush()
	{
		// Hides any earlier failure message before a new attempt.
		Transform failText = PushInstance.transform.FindChild("Result/FailText");
		failText.gameObject.active = false;
		
		yield return 0;
		
		var pushView = PushInstance.GetComponent<PushViewController>();
		var photoPath = pushView.PhotoPath; 

		var contentObj = PushInstance.transform.FindChild("Label/Content");
		var contentLbl = contentObj.GetComponent<UILabel>();
		var content = contentLbl.text;
		
		// An empty photo path sends a text-only update; otherwise the photo file is uploaded with
		// the text.
		if (string.IsNullOrEmpty(photoPath)) {
			UpdateCmd cmd = provider.CreateUpdateCmd();
			cmd.text = content;
			var rr = RadicalRoutine.Create(cmd.Execute());
			StartCoroutine(rr.Enumerator);
			yield return rr;
			// The panel may have been cancelled while the request ran.
			if (PushInstance == null) {
				yield break;
			}
			bool isSuccess = cmd.success;
			
			if (isSuccess) {
				Transform successText = PushInstance.transform.FindChild("Result/SuccessText");
				successText.gameObject.active = true;
				// The success text shows for one second; the panel may be cancelled in that time,
				// hence the second null check.
				yield return new WaitForSeconds(1.0f);
				if (PushInstance != null) {
					Destroy(PushInstance);
					PushInstance = null;
				}
			} else {
				failText.gameObject.active = true;
			}
		} else {
			UploadCmd cmd = provider.CreateUploadCmd();
			cmd.text = content;
			cmd.photo = photoPath;
			var rr = RadicalRoutine.Create(cmd.Execute());
			StartCoroutine(rr.Enumerator);
			yield return rr;
			// The panel may have been cancelled while the request ran.
			if (PushInstance == null) {
				yield break;
			}
			bool isSuccess = cmd.success;
			
			if (isSuccess) {
				Transform successText = PushInstance.transform.FindChild("Result/SuccessText");
				successText.gameObject.active = true;
				yield return new WaitForSeconds(1.0f);
				if (PushInstance != null) {
					Destroy(PushInstance);
					PushInstance = null;
				}
			} else {
				failText.gameObject.active = true;
			}
		}
	}
	
	private void AuthCanceled()
	{
		Debug.Log("AuthCancel");
		// Sets the web view's cancel flag through the command, then removes the panel here without
		// waiting for Action.
		authCmd.Cancel();
		Destroy(AuthorizeInstance);
		AuthorizeInstance = null;
	}
	
	private void PushCanceled()
	{
		Debug.Log("PushCancel");
		Destroy(PushInstance);
		PushInstance = null;
	}
	
	private void SwitchAccount()
	{
		Debug.Log("SwitchAccount");
		
		// Clears the shared context and saves it, so the next Restore yields an expiry of MinValue
		// or an unparsable value, and either opens the login page again.
		SnsContext ctx = provider.Context;
		ctx.Token = null;
		ctx.ExpiresDate = DateTime.MinValue;
		ctx.UID = null;
		ctx.Save();
		
		Destroy(PushInstance);
		PushInstance = null;
		
		// Restarts the whole flow from authorization with the cleared context.
		Share();
	}
	
	private IEnumerator BeginSelectAlbum()
	{
		yield return 0;
		
		// Yields the album picker and reads cancel and ImagePath after resuming.
		AlbumViewPlugin albumView = new AlbumViewPlugin();
		yield return albumView;
		
		if (albumView.cancel) {
			Debug.Log("Select album cancel.");
		} else {
			Debug.Log("Select album finish.");
			Debug.Log("Path: " + albumView.ImagePath);
			PushViewController pushView = PushInstance.GetComponent<PushViewController>();
			pushView.UpdatePhoto(albumView.ImagePath);
		}
	}
	
	private void SelectAlbum()
	{
		Debug.Log("SelectAlbum");
		StartCoroutine(RadicalRoutine.Run(BeginSelectAlbum()));
	}
	
	/// <summary>
	/// Setting transform.parent keeps the world position, so the prefab's local position and scale
	/// are captured first and restored under the new parent.
	/// </summary>
	private static GameObject Clone(GameObject source, Transform parent)
	{
		GameObject dest = UnityEngine.Object.Instantiate(source) as GameObject;
		
		Vector3 pos = dest.transform.localPosition;
		Vector3 scale = dest.transform.localScale;
		dest.transform.parent = parent;
		dest.transform.localPosition = pos;
		dest.transform.localScale = scale;
		
		return dest;
	}
}
