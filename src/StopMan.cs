/*
 * Drives a keyboard-controlled character on the X/Y plane through a CharacterController, and can
 * turn it into a frozen body made of box colliders. Start removes the child BoxColliders, keeping
 * each one's transform and size, and adds one trigger box in their place. Freeze later puts those
 * colliders back at their recorded sizes. Update only records key presses, while FixedUpdate turns
 * held keys and the jump press into a velocity and moves the controller. Freezing disables this
 * component and sets a flag that stops particle hits from calling Die; both Freeze and Die ask the
 * game lord to respawn.
 */
using UnityEngine;

public class StopMan : BaseMono {
	public Texture2D redTexture;
	public GameObject headBox;
	public KeyCode leftKey;
	public KeyCode rightKey;
	public KeyCode jumpKey;
	public KeyCode stopKey;
	private CharacterController p_control;
	protected CharacterController pControl {
		get {
			if (p_control==null) {
				p_control = GetComponent(typeof(CharacterController)) as CharacterController;
			}
			return p_control;
		}
	}
	public float maxSpeed;
	public float jumpSpeed;
	public float gravity;
	public float acceleration;
	public float deceleration;
	protected bool isDucking;
	protected bool isGrounded;
	Transform[] boxes;
	Vector3[] boxSizes;
	Collider kzz_collider;
	Rigidbody kzz_rigid;
	
	// Use this for initialization
	void Start () {
		isDucking = false;
		speedLeft = 0f;
		speedRight = 0f;
		speedUp = 0.0f;
		isGrounded = false;
		jumpIsPressed = false;
		KeepZZero kzz = FindObjectOfType(typeof(KeepZZero)) as KeepZZero;
		if (kzz!=null) {
			kzz_collider = kzz.GetComponent(typeof(Collider)) as Collider;
			kzz_rigid = kzz.rigidbody;
		}
		// The boxes and boxSizes arrays share this list's indices, so Freeze can rebuild each
		// collider from them.
		BoxCollider[] list = GetComponentsInChildren<BoxCollider>();
		boxes = new Transform[list.Length];
		boxSizes = new Vector3[list.Length];
		for (int i=0;i<list.Length;i++) {
			boxes[i] = list[i].transform;
			boxSizes[i] = list[i].size;
			Destroy(list[i]);
		}
		BoxCollider bx = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
		if (bx!=null) {
			bx.center = Vector3.up*0.8f;
			bx.isTrigger = true;
		}
	}
	
	
	public float speedLeft;
	public float speedRight;
	public float speedUp;
	public bool isOnGround;
	bool jumpIsPressed;
	private void OnDrawGizmos () {
		Gizmos.DrawLine(ray.origin,-ray.direction*0.75f);
	}
	private void Update () {
		if (Input.GetKeyDown(jumpKey)) {
			// The press is stored here because a frame with a key-down may run no FixedUpdate.
			// FixedUpdate clears it after every step, so a press made in the air is dropped.
			jumpIsPressed = true;
		}
		if (Input.GetKeyDown(stopKey)) {
			Freeze();
		}
	}
	private void FixedUpdate () {
		if (Input.GetKey(leftKey)) {
			// With acceleration 10 and a 0.02 step, speed grows by 0.2 per step until it reaches
			// maxSpeed. Releasing the key decays it toward zero, never below.
			speedLeft = Mathf.Min(speedLeft + Time.fixedDeltaTime * acceleration, maxSpeed);
		}
		else {
			speedLeft = Mathf.Max(0.0f, speedLeft - Time.fixedDeltaTime * deceleration);
		}
		if(Input.GetKey(rightKey)) {
			speedRight = Mathf.Min(speedRight + Time.fixedDeltaTime * acceleration, maxSpeed);				
		}
		else {
			speedRight = Mathf.Max(0.0f, speedRight - Time.fixedDeltaTime * deceleration);
		}
		
		if(isGrounded && jumpIsPressed) {
			speedUp = jumpSpeed;
			pTransform.parent = null;
		}
		else if(isGrounded) {
			// A small constant downward speed keeps the controller pressing into the floor, so
			// Move keeps reporting CollidedBelow.
			speedUp = -0.35f;
		}
		else {
			speedUp -= Time.fixedDeltaTime * gravity;
		}
		
		// Opposite keys cancel out; speedLeft 3 and speedRight 1 give x = -2.
		Vector3 velocity = new Vector3(speedRight-speedLeft,speedUp,0.0f);
		
		Vector3 frameVelocity = velocity * Time.fixedDeltaTime;
		
		CollisionFlags whichSide = pControl.Move(frameVelocity);
		
		isGrounded = (whichSide & CollisionFlags.CollidedBelow) != 0;
		
		// A ceiling hit only cancels upward speed; falling speed is kept.
		if((whichSide & CollisionFlags.CollidedAbove) != 0 && speedUp >0.0f) {
			speedUp = 0f;
		}
		
		isOnGround = isGrounded;
		jumpIsPressed = false;
	}
	

	private void Freeze () {
		// Disabling this component stops Update and FixedUpdate, so no more input is read.
		enabled = false;
		frozen = true;
		PlatformerController pc = GetComponent(typeof(PlatformerController)) as PlatformerController;
		if (pc!=null) {
			pc.enabled = false;
		}
		animation.enabled = false;
		pGameLord.Respawn();
		Renderer r = GetComponentInChildren (typeof(Renderer)) as Renderer;
		r.material.mainTexture = redTexture;
		if (r.material.HasProperty("_SpecColor")) {
			r.material.SetColor("_SpecColor",Color.red);
		}
		Light l = GetComponentInChildren (typeof(Light)) as Light;
		if (l!=null) {
			l.color = Color.red;
		}
		pCharControl.height -= 0.2f;
		pCharControl.center += Vector3.up *0.2f;
		AnimationController ac = GetComponent(typeof(AnimationController)) as AnimationController;
		if (ac!=null) {
			ac.enabled = false;
		}
		headBox.active = true;
		headBox.AddComponent(typeof(BoxCollider));
		// Each restored collider takes the size recorded at the same index in Start.
		for (int i=0;i<boxes.Length;i++) {
			BoxCollider b = boxes[i].gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
			if (b!=null) {
				b.size = boxSizes[i];
			}
			else {
				Debug.LogError("FAIL");
			}
		}
	}
	
	private void Die () {
		Destroy(gameObject);
		// Destroy takes effect only at the end of the frame, so these calls still run.
		pGameGUI.LifeFreed();
		pGameLord.Die();
		pGameLord.Respawn();
	}
	
	public Transform p {
		get {
			ActionObjectPlatform aop = FindObjectOfType(typeof(ActionObjectPlatform)) as ActionObjectPlatform;
			return aop.transform;
		}
	}

	public void OnParticleCollision (GameObject other) {
		if (!frozen) {
			Die ();
		}
	}
	
	CharacterController p_charcontroller;	
	protected CharacterController pCharControl {
		get {
			if (p_charcontroller==null) {
				p_charcontroller = GetComponent(typeof(CharacterController)) as CharacterController;
			}
			return p_charcontroller;
		}
	}
	
	private Ray ray;
	bool frozen;
}
