/*
 * Shared base for the timed skill steps. Subclasses call Init in Start, which sizes the particle
 * and sound flags and records the start time, then call StartAnimator, their particle loop and
 * SoundCheck from Update. Particle index i reads ParticlePrefab, Position, ParticleNode, StartTime
 * and particleDuration together, so those arrays must be at least as long as ParticlePrefab, and
 * the SE arrays at least as long as SEClip. SearchParticleParent anchors a spawned particle, which
 * must already carry ParticleExistTime, to a character bone or a world position.
 */
using UnityEngine;

public class StepBase : MonoBehaviour {
    /// <summary>
    /// Where a spawned particle is anchored: the body and hand entries are rig paths under the
    /// character, and the two matrix entries are world positions.
    /// </summary>
    public enum NodePos {
        WorldMatrix,
        MirrorMatrix,
        BodyRoot,
        BodyRootRig,
        BodyRootLamber1,
        RightHand,
        LeftHand
    }

    /// <summary>
    /// Seconds after Init before the step's animation starts.
    /// </summary>
    public float AnimatiorStartTime;
    protected bool AnimatorStartFlag;

    public string AnimatorStr = string.Empty;
    public GameObject[] ParticlePrefab;
    public Vector3[] Position;
    public NodePos[] ParticleNode;

    public float[] StartTime;
    public float[] particleDuration;

    public float[] SEClipTime;
    public AudioClip[] SEClip;
    public float[] SEVolume;
    public float[] SEPitch;
    protected bool[] SEFlag;

    /// <summary>
    /// One flag per ParticlePrefab entry, so each particle spawns once.
    /// </summary>
    protected bool[] checkFlag;
    protected float timeCounter;

    private GameObject _fromTarget;
    public GameObject fromTarget {
        get {
            return _fromTarget;
        }
        set {
            _fromTarget = value;
        }
    }

    protected void Init() {
        checkFlag = new bool[ParticlePrefab.Length];
        SEFlag = new bool[SEClip.Length];

        // Shared clock origin for the animation, particle and sound timings.
        timeCounter = Time.realtimeSinceStartup * Time.timeScale;
    }

    protected void StartAnimator() {
        if (!AnimatorStartFlag) {
            // StopPlayback runs once the delay passes even when AnimatorStr is empty, in which
            // case no new state is played.
            if (timeCounter + AnimatiorStartTime < Time.realtimeSinceStartup * Time.timeScale) {
                fromTarget.GetComponent<Animator>().StopPlayback();
                if (AnimatorStr != string.Empty) {
                    fromTarget.GetComponent<Animator>().Play(AnimatorStr);
                }

                AnimatorStartFlag = true;
            }
        }
    }

    /// <summary>
    /// Bone nodes parent the particle under obj and make posConfig local; MirrorMatrix and
    /// WorldMatrix leave the parent unchanged and use world coordinates.
    /// </summary>
    protected void SearchParticleParent(NodePos node, GameObject particle, GameObject obj, Vector3 pos) {
        if (node == NodePos.BodyRoot) {
            particle.transform.parent = obj.transform;
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = true;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        } else if (node == NodePos.BodyRootRig) {
            // If the rig path is absent, FindChild returns null, and assigning it places the
            // particle at the scene root.
            particle.transform.parent = obj.transform.FindChild("rig:rig/rig:GlobalSRT");
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = true;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        } else if (node == NodePos.BodyRootLamber1) {
            particle.transform.parent = obj.transform.FindChild("rig:rig/rig:GlobalSRT/rig:UpperBody/rig:Lumbar1");
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = true;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        } else if (node == NodePos.RightHand) {
            particle.transform.parent = obj.transform.FindChild("rig:rig/rig:GlobalSRT/rig:UpperBody/rig:Lumbar1/rig:Lumbar2/rig:RShoulder/rig:RBicep/rig:RForearm/rig:RHand/rig:right_weapon");
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = true;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        } else if (node == NodePos.LeftHand) {
            particle.transform.parent = obj.transform.FindChild("rig:rig/rig:GlobalSRT/rig:UpperBody/rig:Lumbar1/rig:Lumbar2/rig:LShoulder/rig:LBicep/rig:LForearm/rig:LHand/rig:left_weapon");
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = true;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        } else if (node == NodePos.MirrorMatrix) {
            // The offset is mirrored around ConstParameter.CENTER_POSITION by side: for obj tagged
            // SideA, pos (2, 0, 0) gives CENTER_POSITION minus (2, 0, 0), and for any other tag it
            // gives CENTER_POSITION plus (2, 0, 0).
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = false;
            if (obj.tag == "SideA") {
                particle.GetComponent<ParticleExistTime>().posConfig = ConstParameter.CENTER_POSITION - pos;
            } else {
                particle.GetComponent<ParticleExistTime>().posConfig = ConstParameter.CENTER_POSITION + pos;
            }

        } else {
            // WorldMatrix and any other value use pos as an absolute world position.
            particle.GetComponent<ParticleExistTime>().isRelativeFlag = false;
            particle.GetComponent<ParticleExistTime>().posConfig = pos;
        }
    }

    /// <summary>
    /// Each sound fires once when its SEClipTime passes; without an AudioPathOperation instance it
    /// is skipped but still flagged.
    /// </summary>
    protected void SoundCheck() {
        for (int SEno = 0; SEno < SEClip.Length; SEno++) {
            if (!SEFlag[SEno]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > SEClipTime[SEno]) {
                    SEFlag[SEno] = true;

                    if (AudioPathOperation.Instance != null) {
                        AudioPathOperation.Instance.LoadSE(SEClip[SEno], SEVolume[SEno], SEPitch[SEno]);
                    }
                }
            }
        }
    }
}
