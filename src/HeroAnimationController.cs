using UnityEngine;
using System.Collections;

/// Sets up the AnimatorController parameters we are going to use, then executes them every frame.
public class HeroAnimationController : MonoBehaviour {

	/// Hash values of all of our states.
	/// Some of these states are not used, but they are here in case we need them later. Just like Idle() blend tree, which is not used in this example.
    public InGameGUI ingamegui;

    public GameObject stageGlobalGO;

    public CameraScript camScript;

	public static HeroAnimationController instance;
	public static Health health;
	public Animator anim;					// Reference to the Animator component.

    public int turnLeft = Animator.StringToHash("Base Layer.Left");
    
    public int turnRight = Animator.StringToHash("Base Layer.Right");
    
    public int forward = Animator.StringToHash("Base Layer.Forward");
    
    public int hit = Animator.StringToHash("Base Layer.Hit");
    
    public int jump = Animator.StringToHash("Base Layer.Jump");
    
    private static int idleState = Animator.StringToHash("Base Layer.Idle");

	private AnimatorStateInfo currentBaseState;	// Reference to the current state of the animator.  This is used for any transitions in the Animator. ie: Jump, Roll, etc.				
	private float h, v;

	public Transform hero;						// if we were going to rotate the transform, we would rotate the "hero" transform and not the parent
	public Transform thisTransform;				// transform of this object

	public bool touchingGround;       // Is the character touching the platform?
	public bool touchingRamp;			// Is the character touching a ramp?
	public bool jumped;				// has the character jumped?

    public AnimatorStateInfo currentAnimState;

    public ParticleEmitter snowParticles;
    public AudioSource snowParticlesAudio;

    public float downVal = -0.1f;
    public float upVal = 3f;
    
    //max velocities: set this in the inspector so we can adjust to test game difficulty
    public System.Collections.Generic.List<int> maxVelocities;

    private AudioSource audioSource;
    public int skipFrameCount;
    public int countdown;

    public bool speedyAnim;
    public ScoreManager sm;
    public bool androidJump;

    public float deltaGravity;
    public bool startGravity;


    private void Start() 
	{
        StartCoroutine(StartCountdown());

        skipFrameCount = 3;
		instance = this;

		thisTransform = transform;										// cache transform data for easy access/preformance
		anim = hero.GetComponent<Animator>();							// set up the anim reference to the Animator component in the child transform "hero"
        audioSource = GetComponent<AudioSource>();
        sm = stageGlobalGO.GetComponent<ScoreManager>();
        health = thisTransform.gameObject.GetComponent<Health>();
	}

    public IEnumerator StartCountdown()
    {
        // The body stays fully frozen while Loading_Manager reports inProcess, then gets its old
        // constraints back, so nothing moves before loading ends.
        countdown = 3; //no steering while loading or in the blank second before "3"
        RigidbodyConstraints oldConstraints = GetComponent<Rigidbody>().constraints;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        while (Loading_Manager.instance.inProcess) { yield return null;}
        GetComponent<Rigidbody>().constraints = oldConstraints;
        //NEW COUNTDOWN
        ingamegui.countdownText.gameObject.SetActive(false);
        //wait one second
        yield return new WaitForSeconds(1);
        ingamegui.countdownText.gameObject.SetActive(true);
        // countdown then mirrors the shown number; getInput ignores tilt while it is above zero, so
        // steering unlocks only at GO.
        countdown = 3;
        ingamegui.countdownText.text = ingamegui.countdownText.transform.GetChild(0).GetComponent<TextMesh>().text = countdown + "";
        //count 3
        ingamegui.countdownText.color = Color.red;
        yield return new WaitForSeconds(1f);
        countdown = 2;
        ingamegui.countdownText.text = ingamegui.countdownText.transform.GetChild(0).GetComponent<TextMesh>().text = countdown + "";
        //count 2
        yield return new WaitForSeconds(1f);
        countdown = 1;
        ingamegui.countdownText.text = ingamegui.countdownText.transform.GetChild(0).GetComponent<TextMesh>().text = countdown + "";
        //count 1
        ingamegui.countdownText.color = Color.yellow;
        yield return new WaitForSeconds(1f);
        countdown = 0;
        ingamegui.countdownText.text = ingamegui.countdownText.transform.GetChild(0).GetComponent<TextMesh>().text = "GO";
        //count 0
        ingamegui.countdownText.color = Color.green;
        yield return new WaitForSeconds(1f);
        ingamegui.countdownText.gameObject.SetActive(false);
        yield break;
    }


	private void Update()
	{
        HandleSpeedy();
	}

    void HandleSpeedy()
    {
        // Stages up to 2 get no speed bonus. maxVelocities is indexed by stage, so it needs an
        // entry for every stage played.
        if (SettingsModel.instance.stage <= 2) return;
        //since tweening is hell for framelated animations, this sucks but is fastest option for now
        if (ingamegui.curInGamePage == ingamegui.pages.myGame && Time.frameCount % skipFrameCount == 0)
        {

            float speed;
            Vector3 vel = GetComponent<Rigidbody>().velocity;
            // Only x speed counts, as a fraction of the stage cap; setInput clamps velocity to
            // that cap, so this stays near or below 1.
            speed = Mathf.Abs(vel.x) / maxVelocities[SettingsModel.instance.stage];

            // The cast truncates before the times 3, so a scored frame adds 0 or 3. Stage 3 at
            // 0.9: (int)1.125 = 1, plus 3; at 0.7: (int)0.875 = 0.
            sm.curScore += (int)((SettingsModel.instance.stage == 3 ? 1.25f : 1.5f) * speed) * 3;
            sm.scoreDynamic.text = sm.scoreDynamic.transform.GetChild(0).GetComponent<TextMesh>().text = sm.curScore.ToString();

            speedyAnim = !speedyAnim;
            // The label shows above 0.8 of the cap on stage 3 and above 0.66 on later stages.
            sm.scoreSpeedy.SetActive((speed > (SettingsModel.instance.stage == 3 ? 0.8f : 0.66f)));

            if (sm.scoreSpeedy.activeSelf)
            {
                if (speedyAnim) 
                {
                    sm.scoreSpeedy.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    sm.scoreSpeedy.transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
                }
            }
        }
    }



	private void FixedUpdate()	// all physics calcs / updates are in fixed update
	{
        GetGroundHit();
		getInput();										// get the input from the controllers 
        setInput();
		currentAnimState = anim.GetCurrentAnimatorStateInfo(0);

		handleInput();		// deal with that input

        // Gravity builds only while neither ground nor ramp is touched; GetGroundHit resets it to
        // -10 on landing.
        startGravity = !touchingGround && !touchingRamp;
        if (startGravity) StartGravity();

        //hacky fix for hero rotating off of parent -- mainly for the purpose of hitting trees
        hero.localPosition = new Vector3(0, 0, 0);
        hero.localEulerAngles = new Vector3(0, 180, 0);
        GetComponent<WheelCollider>().motorTorque = (touchingGround ? 100 : 0);
	}

    private void getInput()
    {
        if (health.isDead || countdown > 0)
        {
            h = v = 0;
        }
        else
        {
            h = Input.acceleration.x * 2f;
        }
    }

    private void setInput()
    {

        float adjustedH;
        // Squaring with the sign kept softens small tilts: h 0.5 sends 0.25, h -1 sends -1. In the
        // air the animator gets 0.
        if (touchingGround || touchingRamp) adjustedH = h * Mathf.Abs(h);
        else adjustedH = 0;
        anim.SetFloat("Horizontal", adjustedH);                    // send the data to the animator component

        anim.SetFloat("Speed", GetComponent<Rigidbody>().velocity.magnitude);
        anim.SetBool("OnGround", touchingGround);
        if (GetComponent<Rigidbody>().velocity.magnitude > maxVelocities[SettingsModel.instance.stage])
        {
            GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxVelocities[SettingsModel.instance.stage];
        }

        if (Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.JoystickButton0) || androidJump)
        {
            if (touchingGround || touchingRamp)
            {
                // Clears gravity built up by StartGravity so each jump starts from -10.
                Physics.gravity = new Vector3(0, -10, 0);
                androidJump = false;
                anim.SetTrigger("Jump");
                jumped = true;
                // jumped stays true for 2 seconds; ramps hit in that time score the higher amount.
                StartCoroutine(resetJump());
                // The cast applies before multiplying: Speed 25.7 gives 25 * 400 = 10000. Held
                // between 8000 and 13000, so below speed 20 a jump gets 8000.
                int force = (int)anim.GetFloat("Speed") * 400;
                force = Mathf.Max(8000,Mathf.Min(13000,force));
                GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * force);
                audioSource.clip = Resources.Load("SOUNDS/jump") as AudioClip;
                audioSource.volume = 0.3f;
                if (!SettingsModel.instance.soundMuted)
                    audioSource.Play();
            }
        }
    }

        IEnumerator resetJump()
    {
        yield return new WaitForSeconds(2);
        jumped = false;
    }

	private void handleInput()
	{
		thisTransform.GetComponent<Rigidbody>().AddRelativeTorque(0f, (touchingGround || touchingRamp ? 50 : 25) * h, 0f);

        snowParticles.emit = touchingGround;
        SetSnowAudio(touchingGround && GetComponent<Rigidbody>().velocity.magnitude > 10);

		// Clamp the hero rotation
		float heroY = thisTransform.localEulerAngles.y;
        // Keeps yaw within 210 to 330 degrees, 60 either side of 270.
        thisTransform.localEulerAngles = new Vector3(thisTransform.localEulerAngles.x, Mathf.Min(330, Mathf.Max(210, heroY)), thisTransform.localEulerAngles.z);

        //camera movement
        SetCameraHeight();

	}

    private void SetCameraHeight()
    {
        //camera movement
        if (touchingGround || touchingRamp)
        {
            // Rises 0.1 per physics step on a surface up to 5.5, and falls 0.3 per step in the air
            // down to 0.
            camScript.height += 0.1f;
            camScript.height = Mathf.Min(5.5f, camScript.height);
        }
        else
        {
            camScript.height -= 0.3f;
            camScript.height = Mathf.Max(0f, camScript.height);
        }
    }




    void SetSnowAudio(bool play)
    {
        // Stops on every step it should be silent; starts only when not already playing and not
        // muted.
        if (!play) { snowParticlesAudio.Stop(); return; }

        if (!snowParticlesAudio.isPlaying && !SettingsModel.instance.soundMuted) snowParticlesAudio.Play();
    }

    void GetGroundHit()
    {
        WheelHit hit;
        if (!GetComponent<WheelCollider>().GetGroundHit(out hit))
        {
            touchingGround = false;
            touchingRamp = false;
            return;
        }

        if (hit.collider.tag == "ground")
        {
            touchingGround = true;
            touchingRamp = false;
            Physics.gravity = new Vector3(0, -10, 0);
            startGravity = false;
            deltaGravity = 0;
        }
        else if (hit.collider.tag == "ramp" || hit.collider.tag == "table")
        {
            touchingGround = false;
            touchingRamp = true;
            Physics.gravity = new Vector3(0, -10, 0);
            startGravity = false;
            deltaGravity = 0;
        }



    }

    private void OnCollisionExit(Collision info)
    {
        if (info.collider.tag == "ground" || info.collider.tag == "ramp" || info.collider.tag == "table")
        {
            touchingGround = false;
            touchingRamp = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        switch (other.GetComponent<Collider>().tag)
        {

            // A jump within the last 2 seconds triples each ramp or table score.
            case "jumpYellowRamp":
                thisTransform.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(800f, 200f, 0f));
                if (jumped) stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(300);
                else stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(100);
                break;
            case "jumpRedRamp":
                thisTransform.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(650f, 200f, 0f));
                if (jumped) stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(150);
                else stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(50);
                break;
            case "jumpTable":
                thisTransform.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(1500f, 200f, 0f));
                if (jumped) stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(600);
                else stageGlobalGO.GetComponent<ScoreManager>().UpdateScore(200);
                break;



        }


    }

    void OnCollisionEnter(Collision info)
    {
        if (info.collider.tag == "tree")
        {
            // Trees only hurt above speed 3. A living hero is pushed away from the tree's centre
            // at speed 3.
            if (GetComponent<Rigidbody>().velocity.magnitude > 3)
            {
                if (!health.isDead)
                    GetComponent<Rigidbody>().velocity = (transform.position - info.collider.transform.position).normalized * 3;
                anim.SetTrigger("Hit");
                gameObject.GetComponent<Health>().SetHealth(-50);
                audioSource.clip = Resources.Load("SOUNDS/crash") as AudioClip;
                audioSource.volume = 1.0f;
                if (!SettingsModel.instance.soundMuted)
                    audioSource.Play();
            }

        }
        else if (info.collider.tag == "ramp")
        {
            thisTransform.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(300f, 0f, 0f));
        }

    }

    void StartGravity()
    {
        // Rising strengthens the pull by upVal per step, falling eases it by 0.1. From -10 rising:
        // -13, -16; then falling: -15.9. Always kept between -60 and -10.
        deltaGravity = GetComponent<Rigidbody>().velocity.y > 0 ? upVal : downVal;
        float gravityY = Mathf.Max(-60, Physics.gravity.y - deltaGravity);
        gravityY = Mathf.Min(-10, gravityY);
        Physics.gravity = new Vector3(0, gravityY, 0);
    }

}
