/*
 * Controls the single-player runner. Each frame it drives the body right at a fixed speed and
 * reads keyboard, on-screen buttons and vertical swipes for jump and crouch. It also writes
 * distance and time into SceneController and mirrors its state into Animator flags. Crouch, skate
 * and rocket count down once per FixedUpdate tick and end themselves, blinking the sprite over
 * their last 60 ticks. After Death, once the body comes fully to rest, endTimer counts down and
 * then flags SceneController to load the result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Runner : MonoBehaviour
{
    /// <summary>
    /// Added as a single Force-mode push on each ground jump and on the mid-air jump.
    /// </summary>
    public Vector2 jumpVelocity = new Vector2();	
    /// <summary>
    /// When set, Damage still plays the crash sound and roll but leaves health unchanged.
    /// </summary>
    public bool godMode = false;
	public int curHealth;
	public bool isDeath;

	public bool grounded = false;
	/// <summary>
	/// Set by the mid-air jump and cleared on every frame the runner is grounded, so it allows one
	/// extra jump per time in the air.
	/// </summary>
	public bool isDoubleJump;
	public bool isCrouch;
    public bool isSkate;
    public bool isRocket;

    /// <summary>
    /// Set by the on-screen buttons so that the touch which pressed them is not also read as a
    /// swipe when it ends.
    /// </summary>
    public bool isJumpBtnDown;
    public bool isSlideBtnDown;

    /// <summary>
    /// Counted in FixedUpdate ticks; crouchDelay 50 at Unity's default 0.02 s step lasts about one
    /// second.
    /// </summary>
    public int crouchTimer = 0;
	/// <summary>
	/// FixedUpdate ticks to wait after the dead runner has stopped before the game is flagged as
	/// ended.
	/// </summary>
	public int endTimer = 300;

    public int skateTimer = 0;
    public int rocketTimer = 0;

	/// <summary>
	/// Horizontal velocity forced every frame while alive; skateSpeed replaces it during a skate.
	/// </summary>
	public float maxSpeed = 10f;
	public float speed = 50f;
	public float jumpPower = 150f;
    /// <summary>
    /// Skate and rocket each last this many FixedUpdate ticks: 500 is about 10 s at the default
    /// step.
    /// </summary>
    public int skateMaxTime = 500;
    public int rocketMaxTime = 500;

    public float skateSpeed = 15f;
    public int maxHealth = 100;
    public int crouchDelay = 50;

    AudioSource audioSource;

    /// <summary>
    /// Looped source shared by the skate and rocket sounds; whichever started last owns its clip.
    /// </summary>
    public AudioSource audioSourceLoop;

    public AudioClip crashClip;
    public AudioClip coinClip;
    public AudioClip scratchClip;
    public AudioClip jumpClip;
    public AudioClip treatClip;

    public AudioClip skateClip;
    public AudioClip rocketClip;

    float rotateAngle;
	Rigidbody2D rb2d;
	Animator anim;
    SpriteRenderer sprite;

    public GameObject magnet;
    public GameObject skateboard;
    public GameObject rocket;
    public GameObject scratchParticle;
    public GameObject waterParticle;

    /// <summary>
    /// Minimum vertical travel of a touch, in screen pixels, for it to count as a swipe.
    /// </summary>
    public float minSwipeDistY;
    public float minSwipeDistX;
    private Vector2 startPos;

    // Use this for initialization


    void Start ()
	{
		// The components are fetched from this same object; Animator and SpriteRenderer may be
		// absent, which Update and setAlpha check for.
		this.rb2d = this.gameObject.GetComponent<Rigidbody2D> ();
		this.anim = this.gameObject.GetComponent<Animator> ();
        this.sprite = this.gameObject.GetComponent<SpriteRenderer>();
        this.curHealth = this.maxHealth;
        this.audioSource = this.GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update ()
	{
		//automatic animation update
		if (this.anim != null) {
			// These parameter names must match the Animator controller; Speed takes the absolute x
			// velocity.
			this.anim.SetBool ("Grounded", this.grounded);
			this.anim.SetFloat ("Speed", Mathf.Abs (this.rb2d.velocity.x));
			this.anim.SetFloat ("VelocityY", this.rb2d.velocity.y);
			this.anim.SetBool ("Death", this.isDeath);
			this.anim.SetBool ("Crouch", this.isCrouch);
            this.anim.SetBool("Skate", this.isSkate);
            this.anim.SetBool("Rocket", this.isRocket);
        }

        // toggle double jump when on ground
        if (this.grounded)
        {
            // Touching ground restores the mid-air jump for the next time the runner leaves it.
            this.isDoubleJump = false;
        }

        // press jump
        if (Input.GetButtonDown("Jump") && Time.timeScale > 0)
        {
            // Input is ignored while time is paused at timeScale 0.
            this.Jump();
        }

			
		//press crouch
		if (Input.GetButtonDown ("Crouch") && Time.timeScale > 0) {
			this.Crouch ();
		}

		//update distance in controller
		SceneController.scene.runDistance = (int)this.gameObject.transform.position.x;
		//update time in controller
		SceneController.scene.runTime += Time.deltaTime;

		//update rotateAngle for animation
		this.rotateAngle = this.transform.localEulerAngles.z;

		//automatic maximum speed add
		float maxSpeed;
        // Skate swaps the cruise speed for skateSpeed, e.g. 15 instead of 10 with the defaults.
        if (this.isSkate)
        {
            maxSpeed = this.skateSpeed;
        }
        else
        {
            maxSpeed = this.maxSpeed;
        }

		if (!this.isDeath) {
			// The x velocity is overwritten every frame, so forces only change vertical motion.
			// After death it is left to physics, so the body can slow to the full stop FixedUpdate
			// waits for.
			this.rb2d.velocity = new Vector2 (maxSpeed, this.rb2d.velocity.y);
		}

        // rocket movement
        if (this.isRocket)
        {
            // Below height 10 the rocket pushes up each frame, scaled by deltaTime. At or above
            // that height the vertical speed is zeroed, so the runner hovers around it.
            if (transform.position.y < 10)
            {
                rb2d.AddForce(Vector2.up * Time.deltaTime * 1400);
            }
            else
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, 0);
            }
        }
        // swipe event

        if (Input.touchCount > 0)
        {
            // Only the first touch is tracked; its start position is kept from Began until Ended.
            Touch touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPos = touch.position;
                    break;
                case TouchPhase.Ended:
                    // Only vertical travel counts because x is dropped before measuring. With
                    // minSwipeDistY 100, a 200 px upward drag qualifies and a flat sideways one
                    // does not.
                    float swipeDistVertical = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;

                    if (swipeDistVertical > minSwipeDistY || isSlideBtnDown || isJumpBtnDown)
                    {
                        // Sign gives the direction: +1 (up) means jump and -1 (down) means crouch.
                        float swipeValue = Mathf.Sign(touch.position.y - startPos.y);
                        // A touch that pressed an on-screen button also ends as a touch, whatever
                        // its length, so the swipe is skipped once and the button flags are
                        // cleared instead of jumping or sliding twice.
                        if (!isSlideBtnDown && !isJumpBtnDown)
                        {
                            if (swipeValue > 0 && Time.timeScale > 0) //up swipe
                            {
                                this.Jump();
                            }
                            else if (swipeValue < 0 && Time.timeScale > 0)//down swipe
                            {
                                this.Crouch();
                            }
                        }
                        else
                        {
                            isSlideBtnDown = false;
                            isJumpBtnDown = false;
                        }
                    }

                    break;
            }
        }

    }
    void FixedUpdate()
	{
		// A crouch ends when its tick counter reaches zero, which also hides the scratch
		// particles.
		if (this.isCrouch) {
			if (this.crouchTimer > 0) {
				this.crouchTimer--;
			} else {
				this.isCrouch = false;
                if (this.scratchParticle != null)
                {
                    this.scratchParticle.SetActive(false);
                }
			}
		}

      

		if (this.isSkate) {
			if (this.skateTimer > 0) {
				this.skateTimer--;
				// Over the final 60 ticks the sprite switches every 10 ticks between alpha 0.1 and
				// 1, ending opaque. For example, with 35 ticks left it is dimmed.
				if (this.skateTimer < 10) {
					this.setAlpha(1);
				} else if (this.skateTimer < 20) {
					this.setAlpha(0.1f);
				} else if (this.skateTimer < 30) {
					this.setAlpha(1);
				} else if (this.skateTimer < 40) {
					this.setAlpha(0.1f);
				} else if (this.skateTimer < 50) {
					this.setAlpha(1);
				} else if (this.skateTimer < 60) {
					this.setAlpha(0.1f);
				}
			} else {
				// EndSkate stops the shared loop only if it still holds the skate clip.
				this.EndSkate();
            }
		}

        if (this.isRocket)
        {
            if(this.rocketTimer > 0)
            {
                this.rocketTimer--;

                // Same 60-tick blink as the skate.
                if (this.rocketTimer < 10)
                {
                    this.setAlpha(1);
                }
                else if (this.rocketTimer < 20)
                {
                    this.setAlpha(0.1f);
                }
                else if (this.rocketTimer < 30)
                {
                    this.setAlpha(1);
                }
                else if (this.rocketTimer < 40)
                {
                    this.setAlpha(0.1f);
                }
                else if (this.rocketTimer < 50)
                {
                    this.setAlpha(1);
                }
                else if (this.rocketTimer < 60)
                {
                    this.setAlpha(0.1f);
                }
            }
            else
            {
                // The rocket ends here inline and stops the shared loop whatever clip it holds.
                this.isRocket = false;

                if(this.rocket != null)
                {
                    this.rocket.SetActive(false);
                }
                this.audioSourceLoop.Stop();
            }
        }

        // end game 
        if (this.isDeath) {
			// is stoped?
			if (this.rb2d.velocity.x == 0) {
				// Both velocity components must be exactly zero before the countdown runs. The
				// default 300 ticks then last about 6 s at the default step.
				if (this.rb2d.velocity.y == 0) {
					if (this.endTimer > 0) {
						this.endTimer--;
					} else {
						// SceneController.Update sees this flag and loads the result scene with
						// isFinish set to false.
						SceneController.scene.isGameEnded = true;
					}
				}
			}
		} 
	}

	/// <summary>
	/// Tints the sprite white with the given alpha, so any other sprite color is replaced.
	/// </summary>
	void setAlpha(float value){

		Color color = Color.white;
		color.a = value;

        if (this.sprite != null)
        {
            this.sprite.color = color;
        }

	}

    // Player Actions

    public void Jump()
    {
        // On the ground this gives one push. In the air it gives one extra jump that first zeroes
        // vertical speed, so its height is the same whether rising or falling. On a rocket it
        // gives a smaller nudge of 250. Nothing happens once dead.
        if (!this.isDeath)
        {
            if (!isRocket)
            {
                if (this.grounded)
                {
                    this.rb2d.AddForce(this.jumpVelocity, ForceMode2D.Force);
                    if (!GameController.IsEffectOff)
                    {
                        this.audioSource.PlayOneShot(this.jumpClip, 1.0f);
                    }
                }
                else if (!this.isDoubleJump)
                {
                    this.isDoubleJump = true;
                    this.rb2d.velocity = new Vector2(this.rb2d.velocity.x, 0);
                    this.rb2d.AddForce(this.jumpVelocity, ForceMode2D.Force);
                    this.anim.SetTrigger("DoubleJump");
                    if (!GameController.IsEffectOff)
                    {
                        this.audioSource.PlayOneShot(this.jumpClip, 1.0f);
                    }
                }
            }
            else
            {
                rb2d.AddForce(Vector2.up * 250);
            }
        }
    }

    /// <summary>
    /// Starts a timed crouch of crouchDelay ticks that FixedUpdate ends, and pressing again while
    /// crouched does not restart it. On a rocket it pushes down instead.
    /// </summary>
    public void Crouch()
    {
        if (!this.isDeath)
        {
            if (!isRocket)
            {
                if (!this.isCrouch)
                {
                    this.isCrouch = true;
                    if (this.scratchParticle != null)
                    {
                        this.scratchParticle.SetActive(true);
                    }
                    this.crouchTimer = this.crouchDelay;
                    if (!GameController.IsEffectOff)
                    {
                        this.audioSource.PlayOneShot(this.scratchClip, 0.5f);
                    }
                }
            }
            else
            {
                rb2d.AddForce(Vector2.down * 250);
            }
        }
    }

    // no damage on skateboard or rocket
    public void Damage(int value)
    {
        // While skating or on a rocket a hit has no effect at all: no sound, no roll and no health
        // loss.
        if (!this.isSkate && !this.isRocket){
            if (!this.godMode)
            {
                this.curHealth -= value;
            }

            if (!GameController.IsEffectOff)
            {
                this.audioSource.PlayOneShot(this.crashClip, 1.0f);
            }

            
            this.anim.SetTrigger("Roll");

            // Death is checked after each hit; for example, 30 health minus a 40 hit leaves -10
            // and the runner dies.
            if (this.curHealth < 1)
            {
                Death();
            }
            
        }
    }

    /// <summary>
    /// Healing is capped at maxHealth, so 90 plus 30 gives 100, not 120.
    /// </summary>
    public void Treat(int value)
    {
        this.curHealth += value;
        if (this.curHealth > this.maxHealth)
        {
            this.curHealth = this.maxHealth;
        }
        if (!GameController.IsEffectOff)
        {
            this.audioSource.PlayOneShot(this.treatClip, 1.0f);
        }
    }

    /// <summary>
    /// Coins go only into the scene total, which SceneController copies to GameController when the
    /// run ends.
    /// </summary>
    public void CollectedCoin(int value)
    {
        SceneController.scene.coinCollected += value;
        if (!GameController.IsEffectOff)
        {
            this.audioSource.PlayOneShot(this.coinClip, 0.250f);
        }

    }

    /// <summary>
    /// Calling this again while skating restarts the full timer. The magnet turns on here and off
    /// in EndSkate. The loop sound is taken over only when effects are on.
    /// </summary>
    public void StartSkate()
    {
        this.isSkate = true;
        this.skateTimer = this.skateMaxTime;
        if (!GameController.IsEffectOff)
        {
            this.audioSource.PlayOneShot(this.treatClip, 1.0f);
            this.audioSourceLoop.clip = this.skateClip;
            this.audioSourceLoop.volume = 0.5f;
            this.audioSourceLoop.Play();
        }
        magnet.SetActive(true);
        if (this.skateboard != null)
        {
            this.skateboard.SetActive(true);
        }
    }

    public void EndSkate()
    {
        this.isSkate = false;
        this.magnet.SetActive (false);
        // The loop is shared with the rocket, so it is stopped only while it plays the skate.
        if (this.audioSourceLoop.clip == this.skateClip)
            this.audioSourceLoop.Stop();

        if (this.skateboard != null)
        {
            this.skateboard.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the rocket, resets its timer and takes over the loop sound when effects are on. It
    /// also gives a 500 upward push, after which Update keeps it climbing to height 10.
    /// </summary>
    public void StartRocket()
    {
        this.isRocket = true;
        if (this.rocket != null)
        {
            this.rocket.SetActive(true);
        }

        this.rocketTimer = this.rocketMaxTime;
        if (!GameController.IsEffectOff)
        {
            this.audioSource.PlayOneShot(this.treatClip, 1.0f);
            this.audioSourceLoop.clip = this.rocketClip;
            this.audioSourceLoop.volume = 0.5f;
            this.audioSourceLoop.Play();
        }
        this.rb2d.AddForce(Vector2.up * 500);

    }

    /// <summary>
    /// Water only toggles its particles and does not touch movement or health.
    /// </summary>
    public void StartWater()
    {
        if (this.waterParticle != null)
        {
            this.waterParticle.SetActive(true);
        }
    }

    public void EndWater()
    {
        if (this.waterParticle != null)
        {
            this.waterParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Only sets the flag: Update then stops driving the speed, and FixedUpdate waits for the body
    /// to stop before ending the game.
    /// </summary>
    public void Death()
    {
        this.isDeath = true;
    }

    // for mobile button

    public void JumpBtnDown()
    {
        // The flag makes the Ended phase of this same touch clear itself instead of also being
        // read as a swipe.
        this.isJumpBtnDown = true;
        this.Jump();
    }

    public void SlideBtnDown()
    {
        this.isSlideBtnDown = true;
        this.Crouch();
    }
}
