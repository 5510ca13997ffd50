using UnityEngine;

//Follows the target from behind at height
public class CameraScript : MonoBehaviour{
	public Transform target;
	public float height;
	public float distance = 10f;

	void LateUpdate(){
		transform.position = target.position + new Vector3(0, height, -distance);
	}
}
