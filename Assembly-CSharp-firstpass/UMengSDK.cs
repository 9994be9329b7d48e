/*
 * Sends analytics events to the Android MobclickAgent class through Unity's JNI bridge. Each
 * public OccurEvent overload fills in missing arguments, using null for no label and -1 for no
 * duration, and forwards to _OccurEvent or OccurEventWithAttributes. Both of those first call
 * Initialize, which on first use caches the current Unity activity and the agent class in static
 * fields. A negative duration then selects onEvent, and any other value selects onEventDuration.
 */
using System;
using UnityEngine;

public class UMengSDK : MonoBehaviour
{
	
	private static AndroidJavaObject actObj;
	private static AndroidJavaClass umengCls;



	/// <summary>
	/// Set before the JNI lookups so that later calls skip them.
	/// </summary>
	private static bool isInit = false;


	private static void _StartWithAppKey(string appKey, string channelID)
	{
	}

	private static void Initialize()
	{
		if(isInit == false)
		{	
			isInit = true;
			AndroidJavaClass unityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			actObj = unityCls.GetStatic<AndroidJavaObject>("currentActivity");
			umengCls = new AndroidJavaClass("com.umeng.analytics.MobclickAgent");
		}
	}

	private static void _OccurEvent(string eventID, string label, int duration)
	{
		Initialize ();
		// For example, OccurEvent("open", "menu") passes -1 and calls onEvent(activity, "open",
		// "menu"), while a duration of 120 with no label calls onEventDuration(activity, "open",
		// 120L).
		if(duration<0) {
			if(label==null) {
				umengCls.CallStatic("onEvent", actObj, eventID);
			}
			else {
				umengCls.CallStatic("onEvent", actObj, eventID, label);
			}
		}
		else {
			if(label==null) {
				// The cast to long makes the bridge pick the Java overload whose duration
				// parameter is a long.
				umengCls.CallStatic("onEventDuration", actObj, eventID, (long)duration);
			}
			else {
				umengCls.CallStatic("onEventDuration", actObj, eventID, label, (long)duration);
			}
		}
	}

	private static void OccurEventWithAttributes(string eventID, System.Collections.Generic.Dictionary<string, string> attributes, int duration)
	{
		Initialize ();
		using (AndroidJavaObject mapObj = new AndroidJavaObject("java.util.HashMap"))
		{
			// put is resolved once and called through raw JNI for every entry. args is reused, and
			// each key and value wrapper is disposed after its put, while the map keeps the Java
			// strings.
			IntPtr putMethodID = AndroidJNIHelper.GetMethodID(mapObj.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
			object[] args = new object[2];
			// A null attributes dictionary throws here, and an empty one sends the event with an
			// empty map.
			foreach (var item in attributes) 
			{
				using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", item.Key))
				{
					using(AndroidJavaObject v = new AndroidJavaObject("java.lang.String", item.Value))
					{
						args[0] = k;
						args[1] = v;
						AndroidJNI.CallObjectMethod(mapObj.GetRawObject(), putMethodID, AndroidJNIHelper.CreateJNIArgArray(args));
					}
		 		}
			}
			if(duration<0) 
			{
				umengCls.CallStatic("onEvent", actObj, eventID, mapObj);
			}
			else 
			{
				umengCls.CallStatic("onEventDuration", actObj, eventID, mapObj, (long)duration);
			}
		}
	}
	
	
	public static void StartWithAppKey(string appKey)
	{
		// The one-argument form passes a null channel.
		UMengSDK.StartWithAppKey (appKey, null);
	}
	
	
	public static void StartWithAppKey(string appKey, string channelID)
	{
		UMengSDK._StartWithAppKey( appKey, channelID );
	}
	/// <summary>
	/// Occurs the event.
	/// No Attributes.No duration. No label
	/// </summary>
	/// <param name="eventID">Event ID.</param>
	public static void OccurEvent(string eventID)
	{
		UMengSDK.OccurEvent (eventID, -1);
	}
	/// <summary>
	/// Occurs the event , With duration
	/// No Attributes.No label
	/// </summary>
	/// <param name="eventID">Event ID.</param>
	/// <param name="duration">Duration.</param>
	public static void OccurEvent(string eventID, int duration)
	{
		UMengSDK.OccurEvent (eventID, (string)null, duration);
	}
	/// <summary>
	/// Occurs the event, With label, no duration
	/// </summary>
	/// <param name="eventID">Event ID.</param>
	public static void OccurEvent(string eventID, string label)
	{
		UMengSDK.OccurEvent (eventID, label, -1);
	}
	/// <summary>
	/// Occurs the event, with label and duration
	/// no attributes
	/// </summary>
	/// <param name="eventID">Event I.</param>
	/// <param name="duration">Duration.</param>
	public static void OccurEvent(string eventID, string label, int duration)
	{
		UMengSDK._OccurEvent (eventID, label, duration);
	}

	public static void OccurEvent(string eventID, System.Collections.Generic.Dictionary<string, string> attributes)
	{
		UMengSDK.OccurEvent (eventID, attributes, -1);
	}
	
	public static void OccurEvent(string eventID, System.Collections.Generic.Dictionary<string, string> attributes, int duration)
	{
		UMengSDK.OccurEventWithAttributes (eventID, attributes, duration);
	}
}
