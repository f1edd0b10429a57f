using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestroyShuriken : MonoBehaviour {
    public bool OnlyDeactivate;

    void OnEnable() {
        StartCoroutine("CheckIfAlive");

    }

    IEnumerator CheckIfAlive() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true)) {
                if (OnlyDeactivate) {
#if UNITY_3_5
				this.gameObject.SetActiveRecursively(false);
#else
                    gameObject.SetActive(false);
#endif
                } else
                    GameObject.Destroy(gameObject);
                break;
            }
        }
    }
}
