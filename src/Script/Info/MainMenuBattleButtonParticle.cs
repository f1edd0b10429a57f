/*
 * Each frame, stops and clears the attached particle system while the tutorial's opening flag is
 * set, and restarts emission once the flag clears. The state checks keep Clear from running on
 * every frame.
 */
using UnityEngine;

public class MainMenuBattleButtonParticle : MonoBehaviour {

    void Update()
    {
        if (TutorialPanelDisplay.Instance.isTutorialOpeningFlag)
        {
            if (this.GetComponent<ParticleSystem>().enableEmission == true)
            {
                this.GetComponent<ParticleSystem>().Clear();
                this.GetComponent<ParticleSystem>().enableEmission = false;
            }
        }
        else
        {
            if(this.GetComponent<ParticleSystem>().enableEmission == false)
            this.GetComponent<ParticleSystem>().enableEmission = true;
        }
    }
}
