/*
 * Shows a popup picture downloaded from a URL, sizing the frame and picture from given dimensions
 * and, when a link is given, letting the picture be tapped to open it. ReloadImage sets the layout
 * and starts the coroutine, which assigns the texture once the request finishes.
 */
using UnityEngine;
using System.Collections;

public class loadwwwImage : MonoBehaviour {
	
	public UITexture	Background;
	public UITexture	PopUpTexture;
	public GameObject	ButtonGroup;
	
	int scaleX;
	int scaleY;
	
	string hyperlinkURL;
	string graphURL;
	
	
	IEnumerator RealLoadImage()
	{
		WWW imageURLWWW = new WWW(graphURL);
		yield return imageURLWWW;

		if(imageURLWWW.texture != null)
		{
			Sprite _sprite = new Sprite();
		    float _trimX = (imageURLWWW.texture.width < PopUpTexture.transform.localScale.x) ? imageURLWWW.texture.width : PopUpTexture.transform.localScale.x;
		    float _trimY = (imageURLWWW.texture.height < PopUpTexture.transform.localScale.y) ? imageURLWWW.texture.height : PopUpTexture.transform.localScale.y;
		    _sprite = Sprite.Create(imageURLWWW.texture, new Rect(0,0,_trimX,_trimY),Vector2.zero);
			
			PopUpTexture.mainTexture = imageURLWWW.texture;
		}
		yield return null;
	}
	
	public void ReloadImage(int _scaleX,int _scaleY,string _graphURL,string _hyperlinkURL)
	{
		scaleX = _scaleX;
		scaleY = _scaleY;
		
		hyperlinkURL = _hyperlinkURL;
		graphURL = _graphURL;
		
		PopUpTexture.GetComponent<BoxCollider>().enabled = (string.IsNullOrEmpty(hyperlinkURL)) ? false : true;
		
		Background.transform.localScale = new Vector3(scaleX,scaleY,1);
		// The picture is inset 72 units on each axis, so 600 by 400 gives 528 by 328, with the
		// buttons at y = -200.
		PopUpTexture.transform.localScale = new Vector3(scaleX-72,scaleY-72,1);
		ButtonGroup.transform.localPosition = new Vector3(0,-scaleY/2f,0);
		
		PopUpTexture.mainTexture = null;
		StartCoroutine(RealLoadImage());
	}
	
	public void OpenURL()
	{
		Application.OpenURL(hyperlinkURL);
	}
}
