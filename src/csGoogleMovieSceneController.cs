/*
 * After a five-second delay, plays a movie full screen with hidden controls on a white background,
 * then starts an asynchronous load of the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csGoogleMovieSceneController : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		// Invoke finds ShowMovie by its string name, so renaming that method silently stops the
		// movie from playing.
		Invoke("ShowMovie", 5);
	}
	public void ShowMovie()
    {
        PlayVideo("downloaded_on_play_horizontal.mp4");
    }
    private void PlayVideo(string videoPath)
    {
        StartCoroutine(PlayVideoCoroutine(videoPath));
    }
    
    private IEnumerator PlayVideoCoroutine(string videoPath)
    {
        Handheld.PlayFullScreenMovie(videoPath, Color.white, FullScreenMovieControlMode.Hidden);
        yield return new WaitForEndOfFrame();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SceneLoadAssetBundle");
    }
}
