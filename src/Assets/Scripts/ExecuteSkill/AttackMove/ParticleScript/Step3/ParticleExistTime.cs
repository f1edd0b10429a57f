/*
 * Gives a spawned particle object its lifetime and placement. At Start it schedules destruction of
 * the whole object after particleDuration seconds and places it at posConfig, either relative to
 * its parent or in world space. Callers set the fields between Instantiate and the first frame.
 */
using UnityEngine;

public class ParticleExistTime : MonoBehaviour {
    public float particleDuration;

    public bool _isRelativeFlag;
    public bool isRelativeFlag {
        get {
            return _isRelativeFlag;
        }
        set {
            _isRelativeFlag = value;
        }
    }

    private Vector3 _posConfig;
    public Vector3 posConfig {
        get {
            return _posConfig;
        }
        set {
            _posConfig = value;
        }
    }

    // Use this for initialization
    void Start() {
        Destroy(this.gameObject, particleDuration);

        if (isRelativeFlag) {
            // Zeroing first makes the offset absolute within the parent instead of being added to
            // the prefab's own local position.
            this.gameObject.transform.localPosition = Vector3.zero;
            this.gameObject.transform.localPosition += posConfig;
        } else {
            this.gameObject.transform.position = posConfig;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
