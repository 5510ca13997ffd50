using UnityEngine;

//Keeps the body from tipping over
public class RigidbodyRotationConstraints : MonoBehaviour{

	void FixedUpdate(){
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
	}
}
