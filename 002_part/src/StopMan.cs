using UnityEngine;

/// <summary>
/// Side-scrolling player: horizontal motion and jumping through a CharacterController; particle
/// hits kill it unless it is frozen.
/// </summary>
public class StopMan : BaseMono
{
    public Texture2D redTexture;
    public KeyCode leftKey;
    public KeyCode rightKey;
    public KeyCode jumpKey;
    public KeyCode stopKey;
    private CharacterController p_control;
    protected CharacterController pControl
    {
        get
        {
            if (p_control == null)
                p_control = GetComponent(typeof(CharacterController)) as CharacterController;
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
    private Collider kzz_collider;
    private Rigidbody kzz_rigid;
    void Start()
    {
        isDucking = false;
        speedLeft = 0f;
        speedRight = 0f;
        speedUp = 0f;
        isGrounded = false;
        jumpIsPressed = false;

        KeepZZero keepZZero = FindObjectOfType(typeof(KeepZZero)) as KeepZZero;
        if (keepZZero != null)
        {
            kzz_collider = keepZZero.GetComponent(typeof(Collider)) as Collider;
            kzz_rigid = keepZZero.rigidbody;
        }
    }
    public float speedLeft;
    public float speedRight;
    public float speedUp;
    public bool isOnGround;
    private bool jumpIsPressed;
    Ray ray;
    void OnDrawGizmos()
    {
        Gizmos.DrawLine(ray.origin, -ray.direction * 0.75F);
    }
    private void FixedUpdate2()
    {
        if (Input.GetKey(leftKey))
            speedLeft = Mathf.Min(speedLeft + Time.fixedDeltaTime * acceleration, maxSpeed);
        else
            speedLeft = Mathf.Max(0, speedLeft - Time.fixedDeltaTime * deceleration);

        if (Input.GetKey(rightKey))
            speedRight = Mathf.Min(speedRight + Time.fixedDeltaTime * acceleration, maxSpeed);
        else
            speedRight = Mathf.Max(0, speedRight - Time.fixedDeltaTime * deceleration);

        if (isGrounded && jumpIsPressed)
        {
            speedUp = jumpSpeed;
            // Detaches from any parent transform at takeoff so a platform it rode on no longer
            // carries it through the jump.
            pTransform.parent = null;
        }else if (isGrounded)
            speedUp = -0.35f;
        else
            speedUp += -Time.fixedDeltaTime * gravity;
        
        // Left minus right: holding both keys at full speed gives zero. Example: 5 - 0 with a 0.02
        // step moves -0.1 along x after scaling.
        Vector3 moveVect = new Vector3(speedLeft - speedRight, speedUp, 0)* Time.fixedDeltaTime;
        CollisionFlags flags = pControl.Move(moveVect);
        
        // Grounded only when this frame's move touched something below; this result drives the
        // jump and stick-down choice next step.
        isGrounded = !((flags & CollisionFlags.Below) == 0);
        if (((flags & CollisionFlags.Above) != 0) && speedUp > 0)
            speedUp = 0; //stop jumping if bonk your head
        isOnGround = isGrounded;

        // Cleared after every step, so a press only counts on the step it is seen.
        jumpIsPressed = false;
    }

    private bool frozen;
    private void Freeze()
    {
        enabled = false;
        frozen = true;

        PlatformerController pc = GetComponent(typeof(PlatformerController)) as PlatformerController;
        if (pc != null)
            pc.enabled = false;
        animation.enabled = false;
        pGameLord.Respawn();
        Renderer rend = GetComponentInChildren(typeof(Renderer)) as Renderer;
        rend.material.mainTexture = redTexture;
        if(rend.material.HasProperty("_SpecColor"))
            rend.material.SetColor("_SpecColor", Color.red);
        Light l = GetComponentInChildren(typeof(Light)) as Light;
        if (l != null)
            l.color = Color.red;
        float h = pCharControl.height;
        Vector3 c = pCharControl.center;
        // Shortens the capsule by 0.2 and raises its center by 0.2, so the top rises 0.1 and the
        // bottom 0.3.
        pCharControl.height = h - 0.2f;
        pCharControl.center = c + Vector3.up * 0.2f;
        AnimationController ac = GetComponent(typeof(AnimationController)) as AnimationController;
        if (ac != null)
            ac.enabled = false;
    }
    private void Die()
    {
        // Destroy only takes effect at frame end, so the calls below still run.
        Destroy(gameObject);
        pGameGUI.LifeFreed();
        pGameLord.Die();
        pGameLord.Respawn();
    }
    public Transform p
    {
        get
        {
            ActionObjectPlatform platform = FindObjectOfType(typeof(ActionObjectPlatform)) as ActionObjectPlatform;
            return platform.transform;
        }
    }
    public void OnParticleCollision(GameObject other)
    {
        // Frozen bodies ignore particle hits and stay in the level.
        if (!frozen)
            Die();
    }
    protected CharacterController pCharControl
    {
        get
        {
            if (p_charcontroller == null)
                p_charcontroller = GetComponent(typeof(CharacterController)) as CharacterController;
            return p_charcontroller;
        }
    }
    private CharacterController p_charcontroller;
}
