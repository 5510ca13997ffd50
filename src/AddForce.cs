using UnityEngine;

public class AddForce : MonoBehaviour {

	public Rigidbody rb;
	Animator anim;
    public float extraForce;
	// Use this for initialization
	void Start () {
		rb = transform.parent.GetComponent<Rigidbody>();
		anim = gameObject.GetComponent<Animator>();
	}

    //called by an animation event
    void AddForwardForce()
    {
        // Pushes only while the animator's OnGround flag is set, so the event adds nothing in the
        // air.
        if (anim.GetBool("OnGround"))
        {
            rb.AddRelativeForce(Vector3.forward * extraForce);
        }
    }
}
