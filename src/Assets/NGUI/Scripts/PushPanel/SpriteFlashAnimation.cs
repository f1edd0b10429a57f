/*
 * Makes the UISprite on this GameObject blink by switching its alpha between 0 and 1 every second;
 * each Flash run starts the next one.
 */
using UnityEngine;
using System.Collections;

public class SpriteFlashAnimation : MonoBehaviour {

	UISprite thisSprite; 
	
	private bool visible = true;
	// Use this for initialization 
	void Start () {

		thisSprite = gameObject.GetComponent<UISprite>();
		StartCoroutine("Flash");
	} 
	
	IEnumerator Flash() 
	{ 
		yield return new WaitForSeconds(1); 

		if (visible){ 
			visible = false; 
			thisSprite.alpha = 0;
		}
		else{ 
			visible = true; 
			thisSprite.alpha = 1;
		}        
		
		StartCoroutine("Flash"); 
	}
}
