/*
 * Tweens a color: Start caches the Renderer's material and any UI Graphic, then each Apply writes
 * the blend of startColor and endColor to whichever was found.
 */
using UnityEngine;

using UnityEngine.UI;

public class ColorChanger : Tween
{
	public Color startColor = Color.white;
	public Color endColor = Color.white;

	private Material material;
	private Graphic graphic;
	//================================================================
	public override void Start()
	{
		base.Start();
		
		if (gameObject.GetComponent<Renderer>() != null)
		{
			material = gameObject.GetComponent<Renderer>().material;
		}
		
		if (graphic == null)
		{
			graphic = gameObject.GetComponent<Graphic>();
		}
	}
	//----------------------------------------------------------------
	public override void Apply(float percentage)
	{
		// Clamps percentage to 0..1, so 1.5 gives endColor rather than overshooting.
		float p = Mathf.Lerp(0.0f, 1.0f, percentage);
		
		Color c = Color.Lerp(startColor, endColor, p);

		if (material != null)
		{
			material.color = c;
		}

		if (graphic != null)
		{
			graphic.color = c;
		}
	}
}
