/*
 * Shows the battle chain counter with its attack and TP bonus percentages. The panel is hidden
 * whenever the chain is zero, and its slide-in tween replays on every nonzero update.
 */
using UnityEngine;

public class ChainPanelDisplay : MonoBehaviour {
	
	private static 	ChainPanelDisplay instance ;
	public			GameObject ChainPanel;
	public			UILabel ChainLabel;
	public			UILabel ATKPlusLabel ;
	public			UILabel TPPlusLabel;
		
	#region [ ======== <<  UnityFunctions  >> ======== ]
	
	public 	static ChainPanelDisplay Instance {
					get {
							if (instance == null) {
									instance = FindObjectOfType(typeof(ChainPanelDisplay)) as ChainPanelDisplay;
								}
							return instance;
							}
					}
	
	// Use this for initialization
	void Start () {
        // A chain of 0 hides the panel at scene start.
        ChainUpdate(0, 100, 100);
	}
	#endregion
	
    public void ChainUpdate(int chain, int atkRate, int tpRate) {

        if (chain == 0) {
			ChainPanel.SetActive(false);
		} else {
            ChainPanel.SetActive(true);
            ChainLabel.text = "[FFFF00]" + chain.ToString();

            // The rate is shown as an offset from 100%: an atkRate of 25 gives |125|, displayed as
            // "125%".
            int atk = Mathf.Abs(atkRate + 100);

            ATKPlusLabel.text = "[FFFF00]" + atk.ToString() + "%";

            int tp = Mathf.Abs(tpRate + 100);
            TPPlusLabel.text = "[FFFF00]" + tp.ToString() + "%";

			// Reset restarts the slide-in, so each new chain value animates again.
			ChainPanel.GetComponent<TweenPosition>().enabled = true;
			ChainPanel.GetComponent<TweenPosition>().Reset();
		}
	}
}
