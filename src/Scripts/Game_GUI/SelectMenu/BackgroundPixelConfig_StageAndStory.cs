/*
 * Each frame sets the scale to the starting scale times |aspect - 4/3 + 1|; 16:9 gives about
 * ×1.444 and 4:3 gives ×1.
 */
using UnityEngine;

public class BackgroundPixelConfig_StageAndStory : MonoBehaviour
{
	private Vector3 defaultscale;
	
	private void Start()
	{
		defaultscale = this.gameObject.transform.localScale;//背景圖片區域的初始比例
		ScreenConfig();
	}
	
	private void Update()
	{
		ScreenConfig();
	}
	
	private void ScreenConfig()
	{
		float targetRatio = 4f/3f;
		float _h = Mathf.Abs((float)Screen.width/(float)Screen.height-(targetRatio)+1);
		this.gameObject.transform.localScale = (defaultscale*_h);
	}
}
