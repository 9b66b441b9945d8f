using UnityEngine;
using System.Collections;

/// <summary>
/// Corgi.
/// </summary>
public class Corgi : MonoBehaviour 
{
	/// <value>The chase object.</value>
	public Transform ChaseObject { get { return chaseObject; } }

	/// <value>The Y position that the corgi goes off the screen.</value>
	private const float OffScreenY = 32.0f;

	/// <value>The fall speed.</value>
	private const float FallSpeed = 5.0f;

	/// <value>The jump speed.</value>
	private const float JumpSpeed = 5.0f;

	/// <value>The amount the corgi scales when jumping on a platform.</value>
	private const float JumpScale = 0.25f;

	/// <value>The ray distance.</value>
	private const float rayDistance = 1.5f;

	/// <value>The platform layer mask.</value>
	private const int platformLayerMask = 256;
	
	/// <value>The current position of the corgi.</value>
	private Vector3 currentPosition;

	/// <value>The destination position of the corgi.</value>
	private Vector3 destinationPosition;

	/// <value>The current rotation of the corgi.</value>
	private Quaternion currentRotation;

	/// <value>The destination rotation of the corgi.</value>
	private Quaternion destinationRotation;

	/// <value>The current scale of the corgi.</value>
	private Vector3 currentScale;

	/// <value>The current platform the corgi is on.</value>
	private GameObject currentPlatform;

	/// <value>The chase object transform.</value>
	private Transform chaseObject;

	/// <value>Whether the corgi is can move or not.</value>
	private bool isActive;

	/// <value>Whether the corgi is in the air on a jump.</value>
	private bool isJumping;

	/// <summary>
	/// Default action.
	/// </summary>
	public delegate void DefaultAction();

	/// <value>Default action event for when the game starts.</value>
	public static event DefaultAction OnStartGame;
	
	/// <value>Default action event for when corgi jumps on a platform.</value>
	public static event DefaultAction OnPlatformJump;

	/// <value>Default action event for when corgi dies.</value>
	public static event DefaultAction OnCorgiDeath;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Both death paths hook in here. A screenshot capture starts the fall-away animation, and
		// a bone hit starts the physics knock-off.
		CaptureScreenshot.OnCaptureScreenshot += StartDeathAnimation;
		Bone.OnBoneDeath += StartBoneDeathAnimation;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		CaptureScreenshot.OnCaptureScreenshot -= StartDeathAnimation;
		Bone.OnBoneDeath -= StartBoneDeathAnimation;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		currentPosition = transform.localPosition;
		// Starts OffScreenY units above its placed position so TransitionIn can drop it into view.
		currentPosition.y += OffScreenY;
		transform.localPosition = currentPosition;

		currentRotation = transform.rotation;

		currentScale = transform.localScale;

		// Touches are ignored until this coroutine finishes and sets isActive.
		StartCoroutine(TransitionIn());
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		//do nothing if the game isn't active
		if (!isActive)
		{
			return;
		}

		//for all the touches - jump on any and all touches
		for (int i = 0; i < Input.touches.Length; i++)
		{
			// The first touch that begins this frame jumps, unless the corgi is still in the air;
			// the others are ignored, so one jump or miss runs at a time.
			if(Input.touches[i].phase == TouchPhase.Began && !isJumping)
			{
				CalculateJump();
				break;
			}
		}
	}

	/// <summary>
	/// Sets the destination.
	/// </summary>
	/// <param name="destination"> Destination.</param>
	public void SetDestination(Vector3 destination)
	{
		destinationPosition = destination;
	}

	/// <summary>
	/// Calculates the position of the jump.
	/// </summary>
	private void CalculateJump()
	{
		// Check to see if we were on a platform. If so, tell it we jumped off the platform.

		if (currentPlatform != null) 
		{
			// Platforms receive JumpedOff and JumpedOn by method name through SendMessage, so
			// those names must stay in step.
			currentPlatform.SendMessage("JumpedOff", this);

			// Re-read because a moving platform that parented the corgi may have carried it since
			// the last jump.
			currentPosition = transform.localPosition;
		}

		// Find where we're going to jump to.

		RaycastHit rayHit;
		// The ray starts from the chase object, not the corgi. chaseObject is set at the end of
		// TransitionIn, before isActive lets input through, so it is assigned here.
		Ray ray = new Ray(chaseObject.position, Vector3.down);
		
		// Only a hit within 1.5 units straight down, on the layers in mask 256 (layer 8), counts
		// as a landing. A miss ends the run.
		if (Physics.Raycast(ray, out rayHit, rayDistance, platformLayerMask))
		{
			currentPlatform = rayHit.transform.gameObject;
			
			/// Tell the new platform that we jumped to it.
			currentPlatform.SendMessage("JumpedOn", this);
			
			// Read after JumpedOn, because the platform may reparent the corgi and call
			// SetDestination. This changes both the local frame and the target that
			// AnimateJumpPosition uses.
			currentPosition = transform.localPosition;
			
			destinationRotation = chaseObject.rotation;
			
			Jump();
			
			if (OnPlatformJump != null)
			{
				OnPlatformJump();
			}
		}
		else 
		{
			// Input stops before death listeners run, such as the score report and the follow
			// camera.
			isActive = false;
			
			if (OnCorgiDeath != null)
			{
				OnCorgiDeath();
			}
		}
	}

	/// <summary>
	/// Transitions the corgi into the screen.
	/// </summary>
	private IEnumerator TransitionIn()
	{
		// Wait for the platforms to stop moving before bringing the corgi into the screen.
		yield return new WaitForSeconds(0.6f);

		//corgi will be further from destination behind - will move toward 0
		float distance = 0.0f - currentPosition.y;

		// Each step closes 5 × fixedDeltaTime of the remaining height. At 0.02 s that is 10%, so
		// from 32 it takes about 55 steps to get within 0.1.
		while (Mathf.Abs(distance) > 0.1f)
		{
			//move the corgi
			currentPosition.y += distance * FallSpeed * Time.fixedDeltaTime;
			transform.localPosition = currentPosition;

			//update distance
			distance = 0.0f - currentPosition.y;

			yield return new WaitForFixedUpdate();
		}
		// Snaps to exactly 0 so later jumps start from a clean height.
		currentPosition.y = 0;
		transform.localPosition = currentPosition;

		// The corgi will can be active
		isActive = true;
		// Found only after the drop. OnStartGame fires after isActive and chaseObject are set, so
		// listeners see a ready corgi.
		chaseObject = GameObject.FindGameObjectWithTag("ChaseObject").transform;

		if (OnStartGame != null)
		{
			OnStartGame();
		}
	}

	/// <summary>
	/// Starts a coroutine to animate the jump
	/// </summary>
	private void Jump()
	{
		isJumping = true;

		StartCoroutine(AnimateJumpPosition());

		StartCoroutine(AnimateJumpScale());
	}

	/// <summary>
	/// Animates the jump posiion.
	/// </summary>
	private IEnumerator AnimateJumpPosition()
	{
		float timer = 0.0f;

		// The timer starts one step in and grows by 5 × fixedDeltaTime per step. At 0.02 s a hop
		// lasts about 10 steps.
		timer += Time.fixedDeltaTime * JumpSpeed;

		float startingX = currentPosition.x;
		float startingY = currentPosition.y;
		float startingZ = currentPosition.z;
		
		Quaternion startingRotation = currentRotation;

		while(timer < 1)
		{
			currentPosition.x = Mathf.Lerp(startingX, destinationPosition.x, timer);
			currentPosition.z = Mathf.Lerp(startingZ, destinationPosition.z, timer);

			// Height follows half a sine wave: 0 at both ends and 1.75 above the start halfway
			// through.
			currentPosition.y = startingY + Mathf.Sin(timer * Mathf.PI) * 1.75f;

			transform.localPosition = currentPosition;


			currentRotation = Quaternion.Lerp(startingRotation, destinationRotation, timer);
			
			transform.rotation = currentRotation;
						
			timer += Time.fixedDeltaTime * JumpSpeed;

			yield return new WaitForFixedUpdate();
		}

		//make sure the end position is where it is wanted

		currentPosition.x = destinationPosition.x;
		currentPosition.z = destinationPosition.z;
		// The landing height comes from destinationPosition.y, not the starting height. For
		// example, it is 0.6 on a FrontToBackPlatform.
		currentPosition.y = destinationPosition.y;

		transform.localPosition = currentPosition;
		
		
		currentRotation = destinationRotation;
		
		transform.rotation = currentRotation;

		isJumping = false;
	}
		
	/// <summary>
	/// Animates the jump scale.
	/// </summary>
	private IEnumerator AnimateJumpScale()
	{
		float timer = 0.0f;
		
		timer += Time.fixedDeltaTime * JumpSpeed;

		// Runs to 2, a full sine period, so scale y stretches to 1.25 and then squashes to 0.75.
		// This takes twice as long as the hop.
		while (timer < 2)
		{
			currentScale.y = 1 + Mathf.Sin(timer * Mathf.PI) * JumpScale;

			transform.localScale = currentScale;

			timer += Time.fixedDeltaTime * JumpSpeed;

			yield return new WaitForFixedUpdate();
		}
		
		// Always ends at one on every axis, whatever scale was read in Start.
		currentScale = Vector3.one;
		
		transform.localScale = currentScale;
	}
	
	/// <summary>
	/// Starts the death animation and tweens the corgi off of the screen
	/// </summary>
	private void StartDeathAnimation()
	{
		if (chaseObject != null)
		{
			destinationPosition = chaseObject.position;
			// The death hop lands on the chase object's spot flattened to y 0, before the fall
			// starts.
			destinationPosition.y = 0;

			destinationRotation = chaseObject.rotation;


			StartCoroutine(AnimateDeath());
		}
	}

	/// <summary>
	/// Animates the death.
	/// </summary>
	private IEnumerator AnimateDeath()
	{
		yield return new WaitForSeconds(0.4f);
		
		StartCoroutine(AnimateJumpScale());
		
		//animate rotation
		yield return StartCoroutine(AnimateJumpPosition());
				
		// Y is set absolutely as -timer × 5 while the timer climbs to 32. At 0.02 s steps that is
		// 320 steps, ending near y -160, while the corgi rolls 90 degrees per second.
		float timer = 0.0f;
		
		timer += Time.fixedDeltaTime * FallSpeed;
		
		while(timer < OffScreenY)
		{
			currentPosition.y = -timer * FallSpeed;
						
			transform.localPosition = currentPosition;
			
			//tween rotation
            transform.Rotate(90.0f * Time.fixedDeltaTime, 0.0f, 0.0f);

			timer += Time.fixedDeltaTime * FallSpeed;
			
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Bones the death animation.
	/// </summary>
	private IEnumerator BoneDeathAnimation()
	{
		yield return new WaitForSeconds(0.4f);

		Rigidbody myRigidbody = this.GetComponent<Rigidbody>();

		// Turning off isKinematic hands the corgi to physics so the upward and spinning impulses
		// take effect.
		myRigidbody.isKinematic = false;
		myRigidbody.AddRelativeForce(0.0f, 2.5f, 0.0f, ForceMode.Impulse);
		myRigidbody.AddRelativeTorque(0.0f, 0.0f, 2.5f, ForceMode.Impulse);
	}

	/// <summary>
	/// Starts the bone death animation.
	/// </summary>
	private void StartBoneDeathAnimation()
	{
		// Listeners hear of the death before input is blocked. The score report reads the score at
		// this moment.
		if (OnCorgiDeath != null)
		{
			OnCorgiDeath();
		}
		isActive = false;
		StartCoroutine(BoneDeathAnimation());
	}
}
