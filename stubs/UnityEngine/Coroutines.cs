// Stand-in for Unity's coroutine types: yield instructions that the Engine frame loop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float mSeconds;
		double mUntil = -1;

		public WaitForSecondsRealtime(float time) { mSeconds = time; }

		public override bool keepWaiting
		{
			get
			{
				// Reads Time.sRealtime where Unity reads Time.realtimeSinceStartup, and the 1e-6
				// tolerance ends the wait a hair early.
				if (mUntil < 0) mUntil = Time.sRealtime + mSeconds;
				bool wait = Time.sRealtime < mUntil - 1e-6;
				if (!wait) mUntil = -1;
				return wait;
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mName;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal int mFrame;
		internal double mUntil;
		internal bool mDone;

		internal Coroutine() { }
	}
}
