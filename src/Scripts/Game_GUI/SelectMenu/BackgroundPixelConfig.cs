/*
 * Enlarges the background on screens wider than a 1.625 aspect ratio, relative to its starting
 * scale, rechecking every frame. It works only while pixelConfigFlag is true; otherwise Start
 * disables the component.
 */
using UnityEngine;

public class BackgroundPixelConfig : MonoBehaviour
{
	private Vector3 defaultscale;
	private bool pixelConfigFlag;//背景圖片區域的處理，16:9以下
	
	private void Start()
	{
		if(pixelConfigFlag){
			defaultscale = this.gameObject.transform.localScale;//背景圖片區域的初始比例
			ScreenConfig();
		}else{
			enabled = false;
		}
	}
	
	private void Update()
	{
		if(pixelConfigFlag)ScreenConfig();
	}
	
	private void ScreenConfig()
	{
		float screenFlow = (float)Screen.width / (float)Screen.height;
		float planFlow = 1.625f;
		float fillWidth = (float)Screen.width / screenFlow;
		if(screenFlow > planFlow){
			//背景圖片區域的放大
			this.gameObject.transform.localScale = (defaultscale) / (1f + planFlow - screenFlow);
		}
	}
}
