/*
 * Plays each clip in SEClip once, at the matching volume and pitch, when its SEClipTime has passed
 * in scaled real time since Start. SEClipTime, SEVolume and SEPitch must be at least as long as
 * SEClip.
 */
using UnityEngine;

public class ParticleExplosionSound : MonoBehaviour {
    public float[] SEClipTime;
    public AudioClip[] SEClip;
    public float[] SEVolume;
    public float[] SEPitch;
    protected bool[] SEFlag;

    private float timeCounter;

    // Use this for initialization
    void Start() {
        SEFlag = new bool[SEClip.Length];

        timeCounter = Time.realtimeSinceStartup * Time.timeScale;
    }

    // Update is called once per frame
    void Update() {
        SoundCheck();
    }

    private void SoundCheck() {
        for (int SEno = 0; SEno < SEClip.Length; SEno++) {
            if (!SEFlag[SEno]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > SEClipTime[SEno]) {
                    SEFlag[SEno] = true;

                    // Without an AudioPathOperation instance the sound is skipped but still marked
                    // as played.
                    if (AudioPathOperation.Instance != null) {
                        AudioPathOperation.Instance.LoadSE(SEClip[SEno], SEVolume[SEno], SEPitch[SEno]);
                    }
                }
            }
        }
    }
}
