/*
 * Destroys the whole rigidbody object of anything entering this trigger.
 */
using UnityEngine;

[System.Serializable]
public class DestroyCollider : MonoBehaviour
{
	public void OnTriggerEnter(Collider col)
	{
		Destroy(col.attachedRigidbody.gameObject);
	}
}
