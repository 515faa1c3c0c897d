// Stand-in for the audio toolkit's SingletonMonoBehaviour<T>: Instance is the live T, made on a DontDestroyOnLoad
// object the first time it is asked for.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T Instance
	{
		get
		{
			if (sInstance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<T>();
			}
			return sInstance;
		}
	}
}
