/*
 * Shakes the object it sits on by offsetting its position with XCurve and YCurve over
 * ShockTimeFactor seconds of scaled real time, then removes itself and restores the position it
 * had at Start. SetShock sets the curves and restarts the timer.
 */
using UnityEngine;

public class CameraShock : MonoBehaviour {
    public AnimationCurve XCurve;
    public AnimationCurve YCurve;
    public float ShockTimeFactor;
    private float timeCounter;
    private Vector3 defaultPos;

    // Use this for initialization
    void Start() {
        defaultPos = transform.position;
    }

    // Update is called once per frame
    void Update() {
        float t = Time.realtimeSinceStartup * Time.timeScale - timeCounter;

        // The curves are read on normalized time; ShockTimeFactor 0.5 with t 0.25 evaluates both
        // curves at 0.5.
        float x = XCurve.Evaluate(t / ShockTimeFactor);
        float y = YCurve.Evaluate(t / ShockTimeFactor);

        if (t > ShockTimeFactor) {
            Destroy(this);
        } else {
            Vector3 v = new Vector3(x, y, 0);
            transform.position = defaultPos + v;
        }
    }

    public void SetShock(AnimationCurve x, AnimationCurve y, float shocktime) {
        XCurve = x;
        YCurve = y;
        ShockTimeFactor = shocktime;

        // defaultPos is not re-read here, so a second SetShock keeps the position captured at
        // Start.
        timeCounter = Time.realtimeSinceStartup * Time.timeScale;
    }

    void OnDestroy() {
        transform.position = defaultPos;
    }
}
