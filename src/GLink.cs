using UnityEngine;

public class GLink {
	private static IGLink glink = null;

	public static IGLink sharedInstance() {
		if (glink == null) {
#if UNITY_ANDROID            
			glink = new GLinkAndroid();
#elif UNITY_IOS
			glink = new GLinkiOS();
#endif
		}

		return glink;
	}
}
