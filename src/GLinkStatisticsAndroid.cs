using UnityEngine;

public class GLinkStatisticsAndroid : IGLinkStatistics {
	public void sendNewUser(string gameUserId, string market) {
		// Each call opens a new handle to the Java Statistics class and releases it; argument order
		// must match its static method.
		AndroidJavaClass pluginClass = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
		pluginClass.CallStatic("sendNewUser", gameUserId, market);
		pluginClass.Dispose();
	}
	
	public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market) {
		AndroidJavaClass pluginClass = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
		pluginClass.CallStatic("sendPayUser", gameUserId, pay, productCode, currency, market);
		pluginClass.Dispose();
	}
}
