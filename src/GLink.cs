using UnityEngine;

public class GLink {
	public class NaverShareImageSelectType {
		public const int IMAGE_SELECT_CAPTURE = 1;
	}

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
