/*
 * In Start, sets the render queue of this object's material and of every direct child's material
 * to rQueue, 4000 by default, so they draw after materials in lower queues. Every direct child
 * needs a Renderer.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour {
    [SerializeField]
    private int rQueue = 4000;

    // Use this for initialization
    void Start() {
        gameObject.GetComponent<Renderer>().material.renderQueue = rQueue;

        Transform parent = transform;
        for (int i = 0; i < parent.childCount; i++) {
            parent.GetChild(i).gameObject.GetComponent<Renderer>().material.renderQueue = rQueue;
        }
    }
}
