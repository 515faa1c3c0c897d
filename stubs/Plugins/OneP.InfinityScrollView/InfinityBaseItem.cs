// Stand-in for OneP's InfinityBaseItem: a scroll-list cell; InfinityScrollView calls Reload with its row index and
// the cells override Reload and Listener.
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
	public class InfinityBaseItem : MonoBehaviour
	{
		public virtual void Reload(InfinityScrollView infinity, int _index)
		{
		}

		public virtual void Listener(string _tag = "", Dictionary<string, string> _info = null)
		{
		}
	}
}
