/*
 * Exposes the most recently awakened listener through the static Instance field.
 */
using UnityEngine;
using Prime31;

namespace Prime31
{
	public class StoreKitEventListener : MonoBehaviour
	{
	    public static StoreKitEventListener Instance;
	
	    void Awake()
	    {
			Instance = this;
	    }
	}
}
