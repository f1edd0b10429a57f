/*
 * Shows one stage card: a tap selects the chapter named by the card's object name, and after Init
 * the card counts down to an event's end, then greys out and stops taking taps.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class StageMainItemMessage : MonoBehaviour {

	bool eventFlag = false;
	
	System.DateTime _EventOverTime;
	
	
	public UILabel	 ChapterLabel;
	
	public UISprite	 BackgroundIcon;
	public UILabel	 TimeLabel;
	public UISprite	 ProfileIcon;
	
	public void SelectThisStage()
	{
		// Taps made while the strip is being dragged are ignored.
		if(!StageMainManager.Instance.isDragging)
		{
			StageMainManager.ChapterIndex = int.Parse(this.name);
			StageMainManager.Instance.OKButtonDown();
		}
	}
	
	public void Init(System.DateTime eventOverTime)
	{
		_EventOverTime = eventOverTime;
		eventFlag = true;
	}
	
	void Update()
	{
		if(eventFlag)
		{
			System.TimeSpan _timeSpan = _EventOverTime - System.DateTime.Now;
			// Both values round up: 1.5 days left gives _days 2, shown in days; 0.5 days gives
			// _days 1 and _hours 12, shown in hours; once the end has passed, _days drops to 0 or
			// below.
			int _days = System.Convert.ToInt32(System.Math.Ceiling(_timeSpan.TotalDays));
			int _hours = System.Convert.ToInt32(System.Math.Ceiling(_timeSpan.TotalHours));
			if(_days > 1)
			{
				TimeLabel.text = OptionManage.UITabel.entries[17].Trim() + _days + OptionManage.UITabel.entries[18].Trim();
			} else if(_days == 1 && _hours >= 24) {
				TimeLabel.text = OptionManage.UITabel.entries[17].Trim() + _days + OptionManage.UITabel.entries[18].Trim();
			} else if(_days == 1) {
				TimeLabel.text = OptionManage.UITabel.entries[17].Trim() + _hours + OptionManage.UITabel.entries[19].Trim();
			}
			else
			{
				eventFlag = false;
				ChapterLabel.color = Color.gray;
				BackgroundIcon.color = Color.gray;
				TimeLabel.text = "[FF0000]" + OptionManage.UITabel.entries[17].Trim() + "0" + OptionManage.UITabel.entries[19].Trim();
				ProfileIcon.color = Color.gray;
				GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
}
