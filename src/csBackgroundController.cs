/*
 * Fades a background blur image in or out through coroutines started by name; the blur image is
 * hidden at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class csBackgroundController : MonoBehaviour {

    private float mTime = 0;
    public Image mBackgroundBlurTexture;
    public Material mCurrentMaterial;

    void Start()
    {
        mBackgroundBlurTexture.gameObject.SetActive(false);
    }

    public void BlurFadeIn(float _leadTime)
    {
        // Stopping first keeps a fade-in and a fade-out from running at once.
        StopAllCoroutines();
        StartCoroutine("BlurFadeInLoop", _leadTime);
    }
    public void BlurFadeOut(float _leadTime)
    {
        StopAllCoroutines();
        StartCoroutine("BlurFadeOutLoop", _leadTime);
    }
}
