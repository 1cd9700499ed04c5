/*
 * Serializable asset set for one visual theme, grouped under Inspector headers: gameplay prefabs,
 * background sprites, shooter sprites with guide colours, and black-hole colours.
 */
using System;
using UnityEngine;

[Serializable]
public class ThemeInfo
{
	public string name;
	
	// Prefabs
	[Header("Prefabs")]
	public Ball ball;
	public Brick brick;
	public BonusBall bonus;
	public BonusDummy bonusDummy;
	
	// Background
	[Header("Background")] 
	public Sprite Title;
	public Sprite UI;
	
	public Sprite Game;
	
	// Shooter
	[Header("Shooter")] 
	public Sprite ballStart;
	public Sprite ballMark;
	public Color guideStart = Color.white;
	public Color guideEnd = Color.white;
	
	// Black Hole
	[Header("Black Hole")] 
	public Color blackHole = Color.black;
	public Color blackHoleText = Color.red;

}
