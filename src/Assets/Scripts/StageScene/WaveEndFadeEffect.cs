/*
 * Ends a wave by fading the SpeedLineFade object in, running its shader amount from 1 down past
 * 0.01. It then clears UISceneAction's isIn flag and loads the next scene: TutorialScene2 after
 * TutorialScene1, the loading scene from anywhere else. The fade runs as steps chained on
 * myUpdate, one per frame.
 */
using UnityEngine;

public class WaveEndFadeEffect : MonoBehaviour {

	private GameObject fadeTarget;
	private Material mat;
	private float fadeAmount = 1;
	
	private delegate void _myUpdate();
	private event _myUpdate  myUpdate;
	
	public string FadeObjectPath;
	public string SceneName;
	
	// Use this for initialization
	void Start () {
		// GameObject.Find searches the loaded scene by name and only matches active objects.
		fadeTarget =GameObject.Find("SpeedLineFade");
		mat = fadeTarget.GetComponent<Renderer>().material;
		myUpdate += new _myUpdate(FadeInStart);	
		print (fadeTarget);
	}	
	
	// Update is called once per frame
	void Update () {
		myUpdate();
	}
	
	
	void FadeInStart(){
		fadeAmount = 1;
		fadeTarget.transform.rotation = Quaternion.Euler(new Vector3(270,180,0));
		myUpdate -= new _myUpdate(FadeInStart);
		myUpdate += new _myUpdate(FadeIn);
	}
	
	void FadeIn(){		
		if(fadeAmount > 0.01f)
		{	//フェードインを再生し続ける
			fadeAmount -= Time.deltaTime*2;			
			mat.SetFloat("_Amount",fadeAmount);
		}else{
			myUpdate -= new _myUpdate(FadeIn);
			UISceneAction.Instance.isIn =false;
			if(Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString()){
				Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.TutorialScene2.ToString());
			}else{
				Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
			}
		}		
	}	

}
