using UnityEngine;

public class CastingDestroyTime : MonoBehaviour
{

	public float NextTime ;
	// Use this for initialization
	void Start ()
	{
		// Only the CastingParticle component is removed after NextTime seconds, which runs its
		// OnDestroy.
		Destroy (gameObject.GetComponent<CastingParticle>() , NextTime);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
