/*
 * Runs a coroutine without needing an existing MonoBehaviour: each call creates a new host
 * GameObject that survives scene loads and removes itself when the iterator finishes.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner
{
	public static Coroutine StartCoroutine(IEnumerator iterationResult)
	{
		var coroutinerGameObject = new GameObject("Coroutiner");
		var coroutinerInstance = coroutinerGameObject.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
		return coroutinerInstance.ProcessWork(iterationResult);
	}
}

public class CoroutinerInstance : MonoBehaviour
{

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public Coroutine ProcessWork(IEnumerator iterationResult)
	{
		return StartCoroutine(DestroyWhenComplete(iterationResult));
	}


	public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
	{
		yield return StartCoroutine(iterationResult);
		// Reached only after the wrapped coroutine completes, so the host lives exactly as long as
		// its work.
		Destroy(gameObject);
	}
}
