/*
 * Shows a text balloon above a target transform for three seconds, then hides it; each new
 * ShowBalloon call restarts that timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class csBalloon : MonoBehaviour {
    
    public RectTransform    mTransform;
    public Image            mBalloonImage;
    public Text             mSkillBalloonText;

    private Transform       mBalloonTarget;

    void Awake()
    {
        mTransform = GetComponent<RectTransform>();
    }

    public void ShowBalloon(string _text, Transform _targetTransform)
    {
        gameObject.SetActive(true);
        mBalloonTarget = _targetTransform;
        // The balloon is placed once, two world units above the target, and does not follow the
        // target afterwards.
        mTransform.position = (mBalloonTarget.position + (Vector3.up * 2.0f)).ResetZCoord();
        mSkillBalloonText.text = _text;

        // Cancelling the pending hide gives each new text its full three seconds.
        CancelInvoke("HideSkillBalloon");
        Invoke("HideSkillBalloon", 3f);
    }

    public void HideSkillBalloon()
    {
        gameObject.SetActive(false);
        mBalloonTarget = null;
    }
}
