/*
 * Eases two fill Images toward target fill amounts each frame; TestFunc, repeated every three
 * seconds after a one-second delay, toggles between emptying and filling them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class csProgressAnimator : MonoBehaviour {

	public Text mValueText;
	public Image mBackgroundImage;
	public Image mForegroundImage;
	public float mCurrentValue;

	private bool isTest;

	// Use this for initialization
	void Start () {
		InvokeRepeating ("TestFunc", 1.0f, 3.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TestFunc() {
		
		isTest = !isTest;
		// Each MoveProgress loops forever, so earlier ones must be stopped or they would keep
		// pulling the same fillAmount toward the old target.
		StopAllCoroutines ();
		if(isTest) {
			StartCoroutine (MoveProgress (0, 8, true));
			StartCoroutine (MoveProgress (0, 2, false));
		} else {
			StartCoroutine (MoveProgress (1, 2, true));
			StartCoroutine (MoveProgress (1, 8, false));
		}
	}

	public delegate void EventChangeProgressValue();
	public delegate void EventInitProgress();

	public void SettingAnimation(EventInitProgress _initEvent, float _toValue) {
		if (_initEvent != null) {
			mCurrentValue = _toValue;
			_initEvent ();
		}
	}

	public IEnumerator MoveProgress(float _targetValue, float _speedOffset, bool _isForeground) {
		yield return null;
		while (true) {
			yield return null;

			if (_isForeground) {
				// Using t = speed * deltaTime closes a share of the gap each frame: speed 8 at 60
				// fps is about 13%, so the target is approached but never exactly reached.
				mForegroundImage.fillAmount = Mathf.Lerp (mForegroundImage.fillAmount, _targetValue, _speedOffset * Time.deltaTime);
			} else {
				mBackgroundImage.fillAmount = Mathf.Lerp (mBackgroundImage.fillAmount, _targetValue, _speedOffset * Time.deltaTime);
			}
		}
	}
}
