/*
 * Schedules camera shakes on the object named BattleCamera. Each entry in ShockStartTime fires
 * once, after that many seconds, adding a CameraShock component when the camera lacks one and
 * passing it the shared curves with the matching ShockTimeFactor. ShockTimeFactor must be at least
 * as long as ShockStartTime.
 */
using UnityEngine;

public class StepCamera : MonoBehaviour {
    public AnimationCurve XCurve;
    public AnimationCurve YCurve;
    public float[] ShockStartTime;
    public float[] ShockTimeFactor;
    private bool[] ShockStartFlag;

    private GameObject cameraObj;
    private Vector3 defaultPos;

    protected float timeCounter;

    // Use this for initialization
    void Start() {
        cameraObj = GameObject.Find("BattleCamera");
        defaultPos = cameraObj.transform.position;
        ShockStartFlag = new bool[ShockStartTime.Length];

        // Scaled real time is the clock, so changing Time.timeScale rescales the whole elapsed
        // value, not just the time since the change.
        timeCounter = Time.realtimeSinceStartup * Time.timeScale;
    }

    // Update is called once per frame
    void Update() {
        for (int i = 0; i < ShockStartTime.Length; i++) {
            if (!ShockStartFlag[i]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > ShockStartTime[i]) {
                    ShockStartFlag[i] = true;

                    if (cameraObj.GetComponent<CameraShock>() == null) {
                        cameraObj.AddComponent(typeof(CameraShock));
                    }
                    // A later shock reuses the existing CameraShock and restarts its timer with
                    // the new length.
                    cameraObj.GetComponent<CameraShock>().SetShock(XCurve, YCurve, ShockTimeFactor[i]);
                }
            }
        }
    }
}
