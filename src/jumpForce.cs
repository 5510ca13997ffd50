/*
 * Pushes any Player-tagged body that hits this object upward along the body's local up axis.
 */
using UnityEngine;

public class jumpForce : MonoBehaviour {

	void OnCollisionEnter(Collision info){
		if (info.collider.tag == "Player") {
			info.collider.gameObject.GetComponent<Rigidbody> ().AddRelativeForce (new Vector3 (0, 10000, 0));
		}
	}
}
