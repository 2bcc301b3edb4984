using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// This is the main class used to represent the player
/// </summary>
public class Player : Character
{
	private const float MOVEMENT_DEADZONE = 0.25f;	// The minimum amount of input before the player is actually allowed to move
	private bool m_playerInput = true;				// If we still want to accept the player's input.
	private bool m_wantJump;						// If the player wants to jump or not
	private bool m_disableJumpingDialogue;			// If jumping is currently disabled (used for dialogue)
	private bool m_disableJumpingPauseMenu;			// If jumping is currently disabled (used for pause menu)
	private bool m_disableInteractPauseMenu;		// If interaction is currently disabled (used for pause menu)
	private bool m_allowPause = true;				// If the player is currently allowed to pause

	private GameObject m_deathImage;				// The death counter image, faded when the player is behind it
	private bool m_deadThisFrame;					// Has the player died this frame?
	
	private SpriteRenderer m_interactionMark;		// The icon that shows the player can interact with the closest object

	private Vector3 m_startingPosition;				// Where the player started the level at
	private Vector3 m_startingScale;

	private Animator m_animator;                    // The animator used to change our state
	private Camera   m_camera;						// The camera the player uses

	public bool DoubleJump = true;
	public int NumberOfJumps = 2;

	private int m_currentJumps;
	private bool m_doubleJumpReady;

	// **REPLAY**
	// add bool to static class to start a replay.
	public static bool IsReplayActive = false;

	private InteractableObject m_closeInteractableObject;	// What is the closest interactable object to the player
	private float startingTime;

	private AudioSource m_deadHandsLoop;							// Handle the dead hand sound

	protected override void Start()
	{
		m_animator 			= GetComponent<Animator>();
        m_controller        = GetComponent<CharacterController2D>();
		// Index 1 takes the second SpriteRenderer found in this object and its children, so the
		// child layout sets which sprite becomes the mark.
		m_interactionMark 	= GetComponentsInChildren<SpriteRenderer>()[1];
		m_startingPosition	= this.transform.position;
		m_startingScale		= this.transform.localScale;

		// We dont start with an interaction mark
		m_interactionMark.enabled = false;

		//Get audiosource and play death loop
		m_deadHandsLoop		= GetComponent < AudioSource>();
		// The loop always plays, and trigger callbacks raise or drop its volume, so no Play/Stop
		// calls are needed later.
		m_deadHandsLoop.Play();
		m_deadHandsLoop.volume = 0.0f;

		// Find the death image
		m_deathImage 	= GameObject.Find( "DeathImage" );
		m_pauseMenu		= GameObject.FindGameObjectWithTag( "PauseMenu" );

		// Get the camera we are using... we need it to check if the player has left the "valid" area
		m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		// A level placed with a negative Y scale starts upside down, so gravity is flipped to
		// match before Reset runs.
		if(this.transform.localScale.y < 0)
		{
			Runtime.ReverseGravity();
		}

		// Reset needs m_controller, m_startingPosition and m_startingScale, so it must run after
		// they are set above.
		Reset();

		//***REPLAY***
		startingTime = Time.time;

		// A replay or a new recording starts on every Start, so each level load begins a fresh run
		// for KeyRecorder.
		if ( IsReplayActive )
		{
			KeyRecorder.StartReplaying();
		}
		else
		{
			//***REPLAY***
			KeyRecorder.StartRecording();
		}

		base.Start ();
	}

	/// <summary>
	/// Callback when we collide with a trigger
	/// </summary>
	/// <param name="coll">The collider we collided with</param>
	void OnTriggerEnter2D( Collider2D coll )
	{
		// If it is a class... oh boy this is hacky
		if( coll.gameObject.name.Contains("Alcohol") )
		{
			// Setting the count to 2 gives one spare air jump even after the double jump is used,
			// because the double-jump branch decrements first and needs the result above zero.
			m_currentJumps = 2;
			m_animator.SetBool( "Intoxicated", true );
			AudioHandler.Instance.PlaySound("Alcohol2");
			GameStats.Instance.AddDrink();
		}
		else if( coll.gameObject.name.Contains("GravityReversal") )
		{
			// Gravity and the sprite flip together here, so IsGravityReversed and the sign of the
			// Y scale stay in step.
			Runtime.ReverseGravity();
			FlipY();
			AudioHandler.Instance.PlaySound("Alcohol1");
			GameStats.Instance.AddDrink();
		}
		else if( coll.gameObject.name.Contains("Spikes")
				|| coll.gameObject.name.Contains("GreenCream")
				|| coll.gameObject.name.Contains("Duck"))
		{
			Kill( coll.gameObject );
		}
		else if( coll.gameObject.name.Contains("StopBlock") )
		{
			// StopBlock only moves the player back; unlike Kill it keeps velocity and gravity and
			// does not reset the level or count a death.
			this.transform.position = m_startingPosition;
			AudioHandler.Instance.PlaySound("Death");
		}
		// Else if it is an interactable object
		else
		{
			InteractableObject iO = coll.gameObject.GetComponent<InteractableObject>();
			if( iO != null )
			{
				m_closeInteractableObject = iO;
				m_closeInteractableObject.PlayerEnter();
			}
		}
	}

	/// <summary>
	/// Callback when we exit a trigger
	/// </summary>
	/// <param name="coll"></param>
	void OnTriggerExit2D( Collider2D coll )
	{
		// If the object we exited was an interactable object handle that
		InteractableObject iO = coll.gameObject.GetComponent<InteractableObject>();
		// Only the object stored as closest is cleared, so leaving an older trigger while inside a
		// newer one keeps the newer target.
		if( iO != null && iO == m_closeInteractableObject )
		{
			m_closeInteractableObject.PlayerExit();
			m_closeInteractableObject = null;
		}

		// If we were exiting an interactable object get rid of the interaction sprite
		if( iO != null )
		{
			m_interactionMark.enabled = false;
		}

		if (coll.gameObject.name.Contains ("DeadHands")) {
			m_deadHandsLoop.volume = 0.0f;
		}

	}

	/// <summary>
	///  Callback when we collide with a trigger, we need this so we can keep track of if the player is close to an interactable object
	/// </summary>
	/// <param name="coll">The object we collided with</param>
	void OnTriggerStay2D( Collider2D coll )
	{
		if (coll.gameObject.name.Contains ("DeadHands")) {
			// Setting 0.1 each frame inside the hands keeps Shocked above zero; Update lowers it
			// by 1 per second, so it goes negative about 0.1 s after leaving.
			m_animator.SetFloat ("Shocked", 0.1f);
			m_deadHandsLoop.volume = AudioHandler.Instance.SFXVolume;
		}
				
		// If it is an interactable object show the prompt!
		InteractableObject iO = coll.gameObject.GetComponent<InteractableObject>();
		if( iO != null )
		{
			m_interactionMark.enabled = true;
		}
	}

	/// <summary>
	///  A hack-o-rama to get the player sprite to do something 'funny' when the gravity is reversed
	/// </summary>
	void FlipY ()
	{
		this.transform.localScale = new Vector3( this.transform.localScale.x, - this.transform.localScale.y, this.transform.localScale.z );
		
	}

	/// <summary>
	///  A hack-o-rama to reset the player back to normal because for some reason Unity freaks out like this when it is flipped on the Y axis?
	/// </summary>
	void ResetY()
	{
		// The sign comes back from the starting scale, not from negating again, so a flip count
		// that went out of step is corrected here.
		this.transform.localScale = new Vector3( this.transform.localScale.x,  m_startingScale.y, this.transform.localScale.z );
	}

	/// <summary>
	/// Update the jump logic for the player
	/// </summary>
	/// <param name="wantJumping">If we want to jump or not</param>
	public void UpdateJump( bool wantJumping )
	{
		bool hasDoubleJumped = false;

		// Landing refills jumps and arms no double jump until the button is released, which the
		// else branch at the bottom does.
		if( m_controller.isGrounded )
		{
			m_currentJumps = NumberOfJumps;
			m_doubleJumpReady = false;
			m_animator.SetBool("Intoxicated", false);
		}

		if( wantJumping )
		{
			bool isCurrentlyGrounded = m_controller.isGrounded;

			// If we are not grounded, are allowed to doublejump, and it isnt too soon after the first jump we are good
			if( DoubleJump && !isCurrentlyGrounded && m_doubleJumpReady)
			{
				// With NumberOfJumps at 2 the first air press goes 2 to 1 and jumps; the next goes
				// 1 to 0 and does nothing until landing or a drink.
				m_currentJumps--;
				if( m_currentJumps > 0 )
				{
					jumpTime	= 0.0f;
					m_movement.y = 0.0f;
					m_controller.Velocity = new Vector3( m_controller.Velocity.x, 0, m_controller.Velocity.z );

					// This makes the normal jump block below treat the air jump as a fresh launch
					// from the ground.
					isCurrentlyGrounded = true;
					m_doubleJumpReady = false;
					if(m_animator.GetBool("Intoxicated"))
					{
						// Create the double jump dust
						Vector3 pos = new Vector3(0f, (Runtime.IsGravityReversed ? 1 : -1) * 10);
						ParticleEffectHandler.Instance.EmitAt("Jump Effect", 2, transform.position + pos);					
						AudioHandler.Instance.PlaySound("DrunkJump");
						GameStats.Instance.AddJump();
						hasDoubleJumped = true;
						m_animator.SetFloat("Hiccup", 0.5f);
						m_animator.SetBool("Intoxicated", false);
					}
					else
					{
						// Create the double jump dust
						Vector3 pos = new Vector3(0f, (Runtime.IsGravityReversed ? 1 : -1) * 10);
						ParticleEffectHandler.Instance.EmitAt("Jump Effect", 5, transform.position + pos);					
						AudioHandler.Instance.PlaySound("DoubleJump");
						GameStats.Instance.AddJump();
						hasDoubleJumped = true;
					}

				}
			}

			if( ( !wasJumping && isCurrentlyGrounded ) || jumpTime > 0.0f )
			{
				// The dust and sound only go off on the first frame of a ground jump with a full
				// count; hasDoubleJumped keeps an air jump from playing them twice.
				if(m_currentJumps == 2 && jumpTime == 0 && !hasDoubleJumped)
				{
					// Create the jump dust
					Vector3 pos = new Vector3(0f, (Runtime.IsGravityReversed ? 1 : -1) * 10);
					ParticleEffectHandler.Instance.EmitAt("Jump Effect", 10, transform.position + pos);					
					AudioHandler.Instance.PlaySound("Jump");
					GameStats.Instance.AddJump();
				}
				jumpTime	+= Time.deltaTime;

				if( jumpTime > 0.0f && jumpTime <= MaxJumpTime )
				{
					// Launch speed falls off linearly over MaxJumpTime (0.25 s) of holding: at 0.1 s
					// it is 60% of JumpLaunchVelocity, and after MaxJumpTime it stops being set.
					jumpVel = JumpLaunchVelocity * ( 1.0f - Mathf.Pow( jumpTime / MaxJumpTime, JumpControlPower ) );
					// Shocked stays at zero or above for a short time after the hands, and jumps
					// in that window get 75% of the speed.
					if(m_animator.GetFloat("Shocked") >= 0){
						jumpVel *= 0.75f;
					}
				}
			} 
		} 
		else 
		{
			// Letting go ends the variable-height jump and arms the double jump, so each air jump
			// needs its own press.
			jumpTime = 0.0f;
			jumpVel	 = 0.0f;
			m_doubleJumpReady = true;
		}

		wasJumping = wantJumping;
	}

    /// <summary>
    /// Calls for the player to die.
    /// </summary>
    /// <param name="killer"></param>
	public void Kill( GameObject killer )
	{
		// A player can hit several hazards, or fall off screen, in the same frame; Update clears
		// this flag at its end, so only one death counts per frame.
		if( !m_deadThisFrame )
		{
			m_deadThisFrame = true;

			// The effect plays only when a killer is given; self-kills pass this gameObject, so
			// they also show it.
			if( killer != null )
			{
				ParticleEffectHandler.Instance.EmitAt("Death Effect", 7, transform.position);
			}

			// Move us back to the start of the level and say we are dead
			Reset();
			AudioHandler.Instance.PlaySound("Death");
			LevelHandler.ResetCurrentLevel();
			GameStats.Instance.AddDeath();
		}	
	}

	/// <summary>
	/// Resets the player position back to the start of the level
	/// </summary>
	public void Reset()
	{
		this.transform.position = m_startingPosition;	// Move us to the starting position
		m_controller.Velocity = Vector3.zero;			// Don't keep or momentum or anything
		// Moving by zero makes the controller update its state at the new position right away.
		m_controller.move( Vector3.zero );				// "move" us by 0
		// Gravity goes back to the level's starting direction, which comes from the sign of the
		// starting Y scale, not normal gravity.
		Runtime.ResetGravity( m_startingScale.y < 0 );	// Reset the gravity to the default gravity
		m_normalizedHorizontalSpeed = 0;				// No move, Mr
		ResetY();
	}

	/// <summary>
	/// Checks if we are not in the failure state i.e off the Y axis of the screen
	/// </summary>
	/// <returns>true if we on screen, false if we are off screen</returns>
	private bool SafeFrameCheck()
	{
		Vector3 screenPosition 	= m_camera.WorldToScreenPoint( this.transform.position );
		// This is 0 at the bottom of the view and 1 at the top; only the edge the player falls
		// toward, per gravity direction, counts as out.
		float yOffset 		= screenPosition.y / m_camera.pixelHeight;
		
		if( yOffset < 0 && !Runtime.IsGravityReversed)
		{
			return false;
		}
		if( yOffset > 1.0f && Runtime.IsGravityReversed)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Controls the state of animations and checks various things for failure states every frame
	/// </summary>
	protected override void Update()
	{
		// Handle shocked fade
		float shockedAnimator = m_animator.GetFloat( "Shocked" );
		if( shockedAnimator >= 0 ) 
		{
			m_animator.SetFloat("Shocked", shockedAnimator - 1f * Time.deltaTime);
		}

		// Handle the hiccup fade
		float hiccupAnimator = m_animator.GetFloat( "Hiccup" );
		if( hiccupAnimator >= 0 ) 
		{
			m_animator.SetFloat("Hiccup", hiccupAnimator - 1f * Time.deltaTime);
		}

		CheckIfOnDeathCounter ();

		// In Resolution if we go too far to the left pull us back
		if( Application.loadedLevelName == "Resolution" )
		{
			Vector3 screenPosition 	= m_camera.WorldToScreenPoint( this.transform.position );
			// The 14 pixel margin stops the player before the left edge, and the fix moves them 2
			// world units back to the right.
			float xOffset 		= (screenPosition.x - 14)/ m_camera.pixelWidth;
			if( xOffset < 0 )
			{
				this.transform.position = new Vector3(m_camera.ScreenToWorldPoint( screenPosition ).x + 2, this.transform.position.y );
			}
		}

		// If we are not in a safe state kill us
		if( !SafeFrameCheck() )
		{
			Kill( this.gameObject );
		}



		// Handle the player input so we know what direction to move
		HandleInput();

		// Update the parent
		base.Update();

		// Cleared at the end of the frame so the next frame can kill again.
		m_deadThisFrame = false;
	}

	/// <summary>
	/// At regular intervals do various things
	/// 1) Update the players jump state
	/// </summary>
	protected override void FixedUpdate() 
	{
		// Update the players jumping logic
		UpdateJump( m_wantJump );

		// Update the parent's physics
		base.FixedUpdate();
	}

	private bool IsPaused
	{
		get{
			// Pause works only through timeScale, so any other code setting it to 0 also counts as
			// paused here.
			return Time.timeScale <= 0;
		}
	}


	/// <summary>
	/// Handles the control logic for the player
	/// </summary>
	private void HandleInput()
	{
		if( Runtime.IsEnding )
			return;


		// **REPLAY**
		if ( KeyRecorder.IsRecording || KeyRecorder.IsReplaying )
		{
			// KeyRecorder is driven from here, before any input reads below, so recorded or
			// replayed keys are ready for this frame.
			KeyRecorder.Update ( startingTime );
		}
		/////////////////////////////////

		// Check if we unpaused so we don't jump unexpectedly
		if( !IsPaused && m_disableJumpingPauseMenu && !Input.GetButton("Jump") )
		{
			m_disableJumpingPauseMenu = false;
		}
		// if we are paused cancel any jump
		else if( IsPaused )
		{
			m_disableJumpingPauseMenu = true;
		}

		// Check if we unpaused so we don't interact
		if( !IsPaused && m_disableInteractPauseMenu && !Input.GetButton("Interact") )
		{
			m_disableInteractPauseMenu = false;
		}
		// if we are paused
		else if( IsPaused )
		{
			m_disableInteractPauseMenu = true;
		}

		if( Input.GetButtonDown("Pause") )
		{
			// Pause the game if we want to
			if(	!IsPaused && m_allowPause)
			{
				CanvasGroup menu = m_pauseMenu.GetComponent<CanvasGroup>();
				menu.alpha				= 1;
				menu.interactable 		= true;
				menu.blocksRaycasts 	= true;

				TextHandler.GetInstance().SetLevelChangeText(true);

				// Input is cleared before time stops so held axes do not carry through the pause.
				Input.ResetInputAxes();
				Time.timeScale = 0;

				// A new pause is blocked until EnablePausing runs 0.1 s after resuming, so one
				// press cannot pause and unpause at once.
				m_allowPause = false;
			}
			// Unpause the game
			else if( IsPaused )
			{
				CanvasGroup menu = m_pauseMenu.GetComponent<CanvasGroup>();
				menu.alpha				= 0;
				menu.interactable 		= false;
				menu.blocksRaycasts 	= false;

				TextHandler.GetInstance().SetLevelChangeText(false);

				Time.timeScale = 1;
				
			}
		}

		// Handle unpausing the game
		if( !IsPaused && wasPaused ) {
			TextHandler.GetInstance ().SetLevelChangeText (false);
			StartCoroutine( EnablePausing( 0.1f ) );
		}
		wasPaused = IsPaused;


		// When paused we no longer accept input
		if( IsPaused )
		{
			return;
		}

		// Check if we want to accept input
		if ( m_playerInput && Time.timeScale > 0 ) 
		{
			// Grab a bool to know when dialogue is open we should not accept most inputs.
			bool isInDialogue = DialogueHandler.GetInstance().IsDialogueOpen;

			// Get the player's axis input
			float joystickInput = Input.GetAxis("Horizontal");

			// Grab whether or not they want to move... if we want to move then move
			bool wantMoveLeft 	= joystickInput < -MOVEMENT_DEADZONE || Input.GetButton("Left");
			bool wantMoveRight 	= joystickInput >  MOVEMENT_DEADZONE || Input.GetButton("Right");

			// Will our movement be paused because we are in a talking state?
			if ( isInDialogue ? KeyRecorder.IsKeySimulatedDown ( KeyCode.D ) : wantMoveRight ) 
			{
				m_normalizedHorizontalSpeed = 1;
				if( !m_isFacingRight )
					Flip();
			}
			else if ( isInDialogue ? KeyRecorder.IsKeySimulatedDown ( KeyCode.A ) : wantMoveLeft ) 
			{
				m_normalizedHorizontalSpeed = -1;
				if( m_isFacingRight )
					Flip();
			}
			else
			{
				m_normalizedHorizontalSpeed = 0;
			}

			// If we are not in a talking state and want to jump then set the jump state
			m_wantJump = ( isInDialogue ? KeyRecorder.IsKeySimulatedDown ( KeyCode.Space) : Input.GetButton("Jump") );

			// If we are in a talking state or the jump button is held down when they start a dialogue
			// then don't let the player jump to prevent bugs with swaping between them

			if( m_disableJumpingDialogue || m_disableJumpingPauseMenu)
			{
				m_wantJump = false;
			}

			// If we are currently in dialogue then cancel the jump ... 
			if( isInDialogue )
			{
				// Jumping stays blocked after dialogue closes until Jump is released, so the press
				// that ended the dialogue does not launch the player.
				m_disableJumpingDialogue = true;
			}

			// disable the in dialogue thing if necsesarry
			if( m_disableJumpingDialogue && ( !isInDialogue && !Input.GetButton("Jump") ) )
			{
				m_disableJumpingDialogue = false;
			}

			// Handle dropping down from platforms...
			if( m_wantJump && Input.GetButton("Down") )
			{
				// The jump is dropped only when the controller reports a successful drop through
				// the platform.
				m_wantJump = !m_controller.DropFromPlatform();
			}

			// Handle checking if we want to die
			if( Input.GetButtonDown("Reset") && !isInDialogue)
			{
				Kill(this.gameObject);
			}
		}

		// if we press interact try and talk to someone or interact with a thing!
		if( Input.GetButtonDown("Interact") || Input.GetButtonDown("Jump") || Input.GetButtonDown( "Cancel") )
		{
			if( DialogueHandler.GetInstance().IsDialogueOpen )
			{
				DialogueHandler.GetInstance().NextPage();
			}
			else if( m_closeInteractableObject != null 
				&& ( Input.GetButtonDown("Interact") && !m_disableInteractPauseMenu) )
			{
				m_closeInteractableObject.Interact( this );
			}
		}


		// These are set even when input is off, so the animator keeps matching the controller.
		m_animator.SetBool( "Grounded", m_controller.isGrounded );
		m_animator.SetBool( "Moving", !( m_normalizedHorizontalSpeed == 0 ) );

	}

	private bool wasPaused;
	private GameObject m_pauseMenu;

	/// <summary>
	/// Re-allows pause after an animation
	/// </summary>
	/// <returns>coroutine</returns>
	/// <param name="waitTime">Time to wait before re-enabling pausing</param>
	private IEnumerator EnablePausing( float waitTime )
	{
		// wait for a bit
		yield return new WaitForSeconds( waitTime );

		m_allowPause = true;
	}

	/// <summary>
	/// Waits for a little bit and then re-enables jumping and such after dialogue ends
	/// </summary>
	/// <returns>coroutine</returns>
	/// <param name="waitTime">Time to wait before re-enabling jumping</param>
	private IEnumerator EnableJumping( float waitTime )
	{
		// wait for a bit
		yield return new WaitForSeconds( waitTime );
		
		// re-enable jumping
		m_disableJumpingDialogue = false;
	}

	/// <summary>
	/// Directly controllable from outside scripts (i.e the dialogue script) to turn on PlayerInput 
	/// </summary>
	public void ActivatePlayerInput()
	{
		m_playerInput = true;
	}

	/// <summary>
	/// Directly controllable from outside scripts (i.e the dialogue script) to turn off PlayerInput 
	/// </summary>
	public void DeactivatePlayerInput()
	{
		m_playerInput = false;
	}

	/// <summary>
	/// Checks if player is out of bounds on the top left corner to turn transparency for thei death counter
	/// </summary>
	private void CheckIfOnDeathCounter() 
	{
		Image deathImage = m_deathImage.GetComponent<Image>();
		Text[] texts = m_deathImage.GetComponentsInChildren<Text> ();


		// The top-left area is in local units; when the player is there, the counter and its two
		// texts go to half opacity.
		if (transform.localPosition.x < -498 && transform.localPosition.y > 280
			&& deathImage.color.a != 100) {

			if (deathImage != null) {
				deathImage.color = new Color (1, 1, 1, 0.5f);
				if (texts != null && texts.Length == 2) {
					texts [0].color = new Color (texts [0].color.r, texts [0].color.g, texts [0].color.b, 0.5f);
					texts [1].color = new Color (texts [1].color.r, texts [1].color.g, texts [1].color.b, 0.5f);
				}
			}		
		} else if ((transform.localPosition.x >= -498
			|| transform.localPosition.y <= 280)
			&& deathImage.color.a != 255 && deathImage != null) {

			deathImage.color = new Color (1, 1, 1, 1);
			if (texts != null && texts.Length == 2) {
				texts [0].color = new Color (texts [0].color.r, texts [0].color.g, texts [0].color.b, 1f);
				texts [1].color = new Color (texts [1].color.r, texts [1].color.g, texts [1].color.b, 1f);
			}
		}
	}
}
