using UnityEngine;


public class PaymentSDK
{
#if UNITY_ANDROID
    private AndroidJavaClass mJavaPayClass;
#endif
	private static PaymentSDK mInstance = null;
	public static PaymentSDK Instance {
		get {
			if (mInstance == null) {
				mInstance = new PaymentSDK ();
			}
			return mInstance;
		}
	}
	
	public void initSDK () {
#if UNITY_ANDROID
        mJavaPayClass = new AndroidJavaClass ("com.aldenia.PaymentSdkV2.PaymentJoy");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                mJavaPayClass.CallStatic("onCreate", context);
        }
#endif
	}
	
	public bool IsHaveInternet {
		get {
#if UNITY_ANDROID
            if (mJavaPayClass != null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        return mJavaPayClass.CallStatic<bool>("IsHaveInternet",context);
                    }
                }
            }
#endif
			return true;
		}
	}
	
	public void onPause () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaPayClass.CallStatic("pause", context);
                }
            }
        }
#endif
	}
	
	public void startPayment (int chargeIndex) {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
            mJavaPayClass.CallStatic("doCharge", chargeIndex);
        }
		
#endif
	}
	
//############手机厂家相关
	
	public void exitGame () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaPayClass.CallStatic("exitGame", context);
                }
            }
        }
#endif
	}
	
	public bool haveMoreGame () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
            return mJavaPayClass.CallStatic<bool>("haveMoreGame");
        }
#endif
		return false;
	}
	
	public void startMoreGame () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaPayClass.CallStatic("startMoreGame", context);
                }
            }
        }
#endif
	}
	
	public string getHelpStr () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
             return mJavaPayClass.CallStatic<string>("gethelpstr");
        }
#endif
        return string.Empty;
	}
	
	public string getAboutStr () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
             return mJavaPayClass.CallStatic<string>("getaboutstr");
        }
#endif
        return string.Empty;
    }
	
	public bool isMusic () {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
             return mJavaPayClass.CallStatic<bool>("isMusicon");
        }
#endif
        return true;
    }
	
	public void setHandleName (string name) {
#if UNITY_ANDROID
        if (mJavaPayClass != null)
        {
             mJavaPayClass.CallStatic("setHandleName", name);
        }
#endif
    }
}
