using UnityEngine;

/* 物件螢幕背景像素轉換調整器 
 * Script Description : 設定物件面向鏡頭後其像素與像素一致。
 * Category : Single >　Setting
 * Using Script : Base
 * 
 * */
public class ScreenPixelConfig : MonoBehaviour {

	private Vector3 defaultscale;			//預設縮放比

	/// <summary>
	/// This is static, so it is shared by every instance and the last one to update sets it.
	/// </summary>
	static float _ScreenCheck = 0;			//像素比
	public static float ScreenCheck {set{_ScreenCheck = value;}get{return _ScreenCheck;}}

	void Start () {
		defaultscale = gameObject.transform.localScale;//預設縮放比存檔
		ScreenConfig();
	}

	void Update () {
		ScreenConfig();
	}

	/// <summary>
	/// Height over 768: a 1536-pixel-tall screen gives 2.0. It is recomputed every frame so resizes
	/// are picked up.
	/// </summary>
	void ScreenConfig () {
		//依照不同螢幕長寬比將物件(此case為背景物件)之縮放設置為一致
		_ScreenCheck = Screen.height/768f;//螢幕比長與背景物件長做比較
	}
}
