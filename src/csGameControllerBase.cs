/*
 * Base for scene controllers. On Awake it first lets the subclass register itself. It then either
 * starts asset initialisation or, when assets are ready, fades in and runs Init, which applies the
 * saved audio options. MoveScene fades out and loads the next scene after a delay, and
 * ButtonActionMoveShop routes to the shop popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class csGameControllerBase : csEventReceiver
{
	public Animator mFadeControlAnimator;

	public csPopupController mPopupController;

	private void Awake()
	{
		SetInstance();
		// When assets are not yet initialised, neither the fade-in nor Init runs here.
		if (!csSolrofenBundleDownController.mInited)
		{
			csSolrofenBundleDownController.InitAsssetData();
		}
		else
		{
			if (mFadeControlAnimator != null)
			{
				mFadeControlAnimator.SetTrigger("FadeIn");
			}
			Init();
		}
	}

	protected virtual void SetInstance()
	{
	}

	protected virtual void Init()
	{
		AudioController.EnableAmbienceSound(csStaticGameSetting.GetGameOptionState(csStaticGameSetting.GAME_OPTION_BGM));
		// SFX volume is 1 when the effect option is on and 0 otherwise.
		AudioController.SetCategoryVolume("SFX", (!csStaticGameSetting.GetGameOptionState(csStaticGameSetting.GAME_OPTION_AUDIO_EFFECT)) ? 0f : 1f);
	}

	public void MoveScene(string _sceneName)
	{
		if (mFadeControlAnimator != null)
		{
			mFadeControlAnimator.SetTrigger("FadeOut");
		}
		StartCoroutine(MoveSceneCoroutine(_sceneName));
	}

	private IEnumerator MoveSceneCoroutine(string _scene)
	{
		// The wait is in real time, so the one-second fade still passes when timeScale is 0; time
		// is then resumed and reset to 1 before loading.
		yield return new WaitForSecondsRealtime(1f);
		csTimeManager.ContinueTime();
		csTimeManager.timeScale = 1f;
		// Only ScenePlayGame waits for in-game resources, and it loads the scene from their
		// callback.
		if (_scene == "ScenePlayGame")
		{
			csSpriteRESManager.GetInstance().LoadInGameResource(delegate
			{
				csLoadingSceneController.LoadScene(_scene);
			});
		}
		else
		{
			csLoadingSceneController.LoadScene(_scene);
		}
	}

	public void ButtonActionMoveShop()
	{
		// Nothing happens unless some popup is showing; a non-shop popup leads to
		// ShowPopupShop(2), while an open shop only selects its cash toggle.
		if (mPopupController != null && mPopupController.mCurrentShowedObject != null)
		{
			csPopupShopNew component = mPopupController.mCurrentShowedObject.GetComponent<csPopupShopNew>();
			if (component == null)
			{
				mPopupController.ShowPopupShop(2);
			}
			else
			{
				component.mCashToggle.Select();
			}
		}
	}
}
