using System.Runtime.InteropServices;

public class GLinkStatisticsiOS : IGLinkStatistics {
#if UNITY_STANDALONE_OSX || UNITY_IOS
	
	[DllImport ("__Internal")]
	private static extern void GLinkiOS_sendNewUserGLA(string gameUserId, string market);
	[DllImport ("__Internal")]
	private static extern void GLinkiOS_sendPayUserGLA(string gameUserId, double pay, string productCode, string currency, string market);

#endif    
	public void sendNewUser(string gameUserId, string market) {
#if UNITY_STANDALONE_OSX || UNITY_IOS
		GLinkiOS_sendNewUserGLA(gameUserId, market);
#endif    
	}

	public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market) {
#if UNITY_STANDALONE_OSX || UNITY_IOS
		GLinkiOS_sendPayUserGLA(gameUserId, pay, productCode, currency, market);
#endif    
	}
}
