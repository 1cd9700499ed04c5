/*
 * Passes a package name to CrossApp on a static Android Java object, skipping it when null.
 */
using UnityEngine;

public class CrossButton : MonoBehaviour
{
	public void Action (string packageName)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.galberio.unity.UnityActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("customLib");
		if (jo != null) {
			jo.Call ("CrossApp", packageName);
		}
	}
}
