/*
 * Shows the on or off visual for a toggle and reports this toggle's index through a delegate.
 */
using UnityEngine;

public class csToggleEventReceiver : MonoBehaviour 
{
	public delegate void ToggleOnEvent( int _index);

	public GameObject mOnBase;
	public GameObject mOffBase;
	public ToggleOnEvent mDelegator;
	public int mIndex;

	public void SetMethod( ToggleOnEvent _method)
	{
		mDelegator = _method;
	}

	public void ToggleAction( bool _bool)
	{
		mOnBase.SetActive( _bool);
		mOffBase.SetActive( !_bool);

		// The delegate fires only when the toggle turns on and one has been set.
		if( true == _bool &&
			null != mDelegator)
		{
			mDelegator( mIndex);
		}
	}
}
