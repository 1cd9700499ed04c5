/*
 * Adds an integer score to UserInfo for one ranking entry.
 */
using UnityEngine;

public class ScoreInfo : UserInfo
{
	public int score;
}
