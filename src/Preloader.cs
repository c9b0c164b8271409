/*
 * Shows a loading bar while the scene named by the stage manager loads in the background, stopping
 * all sound first and holding activation until the bar reaches 100.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour {

    public Scrollbar loadingBar;
    public Text loadingProgress;
    
    private void Start ()
	{
	    SetProgress(0);
	    
		SingletonObject<SoundManager>.Instance.StopAllSound();
		
		// Start loading async
		StartCoroutine("AsynchronousLoad", Singleton<StageManager>.Instance.newScene);
	}

	private void Update()
	{
		
	}

	IEnumerator AsynchronousLoad(string scene)
    {
        float startPercent = 0.0f;
        int startProgress = (int)(startPercent * 100.0f);
        
        int displayProgress = startProgress; //toProgress and displayProgress must be an int or float
        int toProgress = startProgress;

        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        // Holding activation keeps the current scene up so the bar can finish counting; with
        // activation off, Unity's progress stops at 0.9, which ends the first loop.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f) 
        {
            // With startPercent at zero this is progress times 100, so 0.45 gives 45; the inner
            // loop then steps the bar one unit per frame toward it.
            toProgress = startProgress + (int)((op.progress * (1.0f - startPercent)) * 100.0f);

            while(displayProgress < toProgress)
            {
                ++displayProgress;
                SetProgress(displayProgress);
                yield return null;
            }
            yield return null;
        }

        toProgress = 100;

        while(displayProgress < toProgress)
        {
            ++displayProgress;
            
            SetProgress(displayProgress);
            
            yield return null;
        }

        op.allowSceneActivation = true;
    }

	private void SetProgress(int progress)
	{
	    loadingBar.size = progress * 0.01f;
	    loadingProgress.text = "Loading " + progress + " %";
	}
	
}
