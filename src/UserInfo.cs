/*
 * Holds a user's name and id as plain public strings.
 */
using UnityEngine;

public class UserInfo{
	public string name;
	public string id;
}
