/*
 * Lazily creates one ScriptableObject of type T per closed generic type, and recreates it if it
 * was destroyed.
 */
using UnityEngine;

public class csSingleton<T> : ScriptableObject where T : ScriptableObject
{
	private static T _instance;

	public static T GetInstance()
	{
		if (!_instance)
		{
			_instance = ScriptableObject.CreateInstance<T> ();
		}
		return _instance;
	}

	public virtual void Init()
	{
	}
}
