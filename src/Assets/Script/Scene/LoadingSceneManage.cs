/*
 * Shows a randomly chosen loading character image, then asynchronously loads the next scene: the
 * scene name saved in player prefs when UISceneAction reports isIn, otherwise the NewMenu scene.
 * Start picks the image, then launches the loading coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingSceneManage : MonoBehaviour
{

    public UITexture characterTexture;

    private string loadingCharacterStr = string.Empty;

    public AsyncOperation async;

	// Use this for initialization
	void Start () {
	    // Integer Range excludes its upper bound, so this yields 1 to 5; for example, 3 loads the
	    // resource Texture/Loading/loading_cha3.
	    int randomInt = UnityEngine.Random.Range(1, 6);
        if (randomInt < 1 && randomInt > 5) {
            this.characterTexture.gameObject.SetActive(false);
        } else {
            this.characterTexture.gameObject.SetActive(true);
            loadingCharacterStr = "loading_cha" + randomInt.ToString();
            this.characterTexture.mainTexture = Resources.Load("Texture/Loading/"+loadingCharacterStr) as Texture;
        }
        StartCoroutine(WaitForLoading());
	}

    private IEnumerator WaitForLoading()
    {
        if (UISceneAction.Instance.isIn) {
            async = Application.LoadLevelAsync(PlayerPrefsManager.Instance.
                GetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingSceneName));
            // Activation is allowed at once, so the new scene replaces this one as soon as loading
            // finishes.
            async.allowSceneActivation = true;
        } else {
            async = Application.LoadLevelAsync(PlayerPrefsManager.ScenePathEnum.NewMenu.ToString());
            async.allowSceneActivation = true;
        }
        yield return async;
    }

    private void BattleStart()
    {
        // Relies on async having already been assigned by WaitForLoading.
        async.allowSceneActivation = true;
    }
}
