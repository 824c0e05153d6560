/*
 * Picks a looping animation each frame from grounded and moving state plus a crouch request, and
 * lets other code request a short crouch.
 */
using UnityEngine;
using System.Collections;

public class AnimationController : BaseMono
{
	
	/// <summary>
	/// Looked up on first use and cached; the lookup repeats while it is still missing.
	/// </summary>
	private CharacterController p_charcontroller;
	protected CharacterController pCharControl
	{
		get
		{
			if (p_charcontroller == null)
			p_charcontroller = GetComponent(typeof(CharacterController)) as CharacterController;

			return p_charcontroller;
		}
	}
	
	private Animation p_animation;
	protected Animation pAnimation
	{
		get
		{
			if (p_animation == null)
			p_animation = animation;
			
			return p_animation;
		}
	}
	private PlatformerController p_controller;
	protected PlatformerController pControl
	{
		get
		{
			if (p_controller == null)
			p_controller = GetComponent(typeof(PlatformerController)) as PlatformerController;

			return p_controller;
		}
	}
	
	public bool crouchYES;
	bool lastCrouchDown;
	
	
	// Use this for initialization
	void Start () {
		
		//Setting up the animation
		pAnimation.wrapMode = WrapMode.Loop;

	}
	
	void Update() {
		
		// Crouch is held by the S key or by the flag Crouch() raises briefly.
		bool crouchDown = Input.GetKey(KeyCode.S) || crouchYES;
		
		
		// Grounded and moving gives run or crouch walk, grounded and still gives idle or crouch,
		// and airborne always plays Jump.
		if (pCharControl.isGrounded && pControl.IsMoving()) {
			//walking
			if (crouchDown)
			{
			pAnimation.CrossFade("crouch walk", 0.1f);
			CrouchCollider( true );
			}
			else
			{
			pAnimation.CrossFade("run", 0.15f);
			CrouchCollider( false );
			}
			
		} else if (pCharControl.isGrounded) {
			if (crouchDown)
			{
			pAnimation.CrossFade("crouch", 0.1f);
			CrouchCollider( true );
			}
			else
			{
			pAnimation.CrossFade("idle", 0.15f);
			CrouchCollider( false );
			}
		}
		else {
			pAnimation.CrossFade("Jump", 0.15f);
			CrouchCollider( true, false );
			
		}
		
	}
	
	void CrouchCollider( bool down )
	{
		CrouchCollider(down, false);
	}
	
	void CrouchCollider( bool down, bool jumping )
	{
	}
	
	/// <summary>
	/// Holds the crouch request for 0.15 s, so Update shows a crouch pose for a few frames.
	/// </summary>
	public void Crouch()
	{
		StartCoroutine(DoCrouch());
	}
	
	IEnumerator DoCrouch()
	{
		crouchYES = true;
		yield return new WaitForSeconds(0.15f);
		crouchYES = false;
	}
	
}
