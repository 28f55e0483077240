/*
 * Classifies the device once as Kindle, phone or tablet and returns banner ad heights for that
 * type. Both height getters read the cached static type. While it is still UNKNOWN they call
 * getDevice and then call themselves again. That retry happens only once, because getDevice always
 * sets a known type.
 */
using UnityEngine;

public class GetDeviceType : MonoBehaviour
{
	private enum PHONETYPE{PHONE,TABLET,KINDLE,UNKNOWN};
	private static PHONETYPE phoneType = PHONETYPE.UNKNOWN;
	
	public static float getAdHeight_Landscape(){
		if (phoneType == PHONETYPE.TABLET) {
			return 90;
		} else if (phoneType == PHONETYPE.PHONE) {
			return 32;
		} else if(phoneType == PHONETYPE.KINDLE){
			return 90;
		} else {
			getDevice();
			return getAdHeight_Landscape();
		}
	}
	/// <summary>
	/// A model name containing "kindle fire" in any letter case wins before the phone test; every
	/// other device becomes PHONE or TABLET.
	/// </summary>
	private static void getDevice(){
		if (SystemInfo.deviceModel.ToLower ().Contains ("kindle fire")) {
			phoneType = PHONETYPE.KINDLE;
		} else if(isPhone()){
			phoneType = PHONETYPE.PHONE;
		} else {
			phoneType = PHONETYPE.TABLET;
		}
	}
	
	public static float getAdHeight_Portrait(){
		if (phoneType == PHONETYPE.TABLET) {
			return 90;
		} else if (phoneType == PHONETYPE.PHONE) {
			return 50;
		} else if(phoneType == PHONETYPE.KINDLE){
			return 90;
		} else {
			getDevice();
			return getAdHeight_Portrait();
		}
	}

	/// <summary>
	/// Reads the Android display rotation and configuration orientation through JNI. A device
	/// reporting landscape at rotation 0 or 180, or portrait at 90 or 270, has a landscape natural
	/// orientation and counts as a tablet; all other combinations count as a phone.
	/// </summary>
	static bool isPhone(){
		int orientationPortrait = 1;
		int orientationLandscape = 2;
		int rotation0 = 0;
		int rotation180 = 2;
		int rotation270 = 3;
		int rotation90 = 1;
		
		using(AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")){
			AndroidJavaObject wm = activity.Call<AndroidJavaObject> ("getSystemService", "window");
			
			AndroidJavaObject config = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
			int rotation = wm.Call<AndroidJavaObject>("getDefaultDisplay").Call<int>("getRotation");
			int orientation = config.Get<int>("orientation");
			
			if((rotation == rotation0 || rotation ==  rotation180) && orientation == orientationLandscape){
				return false;
			} else if((rotation == rotation90 || rotation == rotation270) && orientation == orientationPortrait){
				return false;
			} else {
				return true;
			}
		}
	}
}
