// Stand-in for Unity's ScriptableObject: CreateInstance runs Awake and OnEnable when the type has them.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			so.mName = "";
			Engine.AddScriptable(so);
			Engine.Send(so, "Awake");
			Engine.Send(so, "OnEnable");
			return so;
		}
	}
}
