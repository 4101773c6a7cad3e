/*
 * Drives the local player's runner and reports it to the others. Update reads keyboard buttons and
 * the first touch, pushes the body forward under a speed cap, writes run distance and time into
 * the scene controller, and every positionUpdateDelay seconds sends position, velocity and
 * power-up flags through MultiplayerController. Each action method changes local state, plays its
 * sound when effects are on, then calls SendRunAction with the action type and current motion.
 * FixedUpdate counts the step-based timers and reports skate and rocket expiry, while shield
 * changes travel only in the periodic run state.
 */
using UnityEngine;

public class MPRunner : MonoBehaviour {
    public float maxSpeed = 10f;
    public float speed = 50f;
    public float jumpPower = 150f;
    public Vector2 jumpVelocity;
    public int skateMaxTime = 500;
    public int rocketMaxTime = 500;
    public int shieldMaxTime = 500;
    public float skateSpeed = 15f;
    public bool isStopped;

    private Rigidbody2D rb2d;
    private Animator anim;
    private SpriteRenderer sprite;
    public bool grounded;
    public bool isDoubleJump;
    public bool isCrouch;
    public int crouchDelay = 50; //In FixedUpdate
    public int crouchTimer;
    public bool isSkate;
    public bool isRocket;
    public bool isDamage;
    public float damageDelay = 1.0f;
    public float damageTimer;
    public bool isShield;
    public int endTimer;
    public int skateTimer;
    public int rocketTimer;
    public int shieldTimer;

    public bool isJumpBtnDown;
    public bool isSlideBtnDown;

    /// <summary>
    /// Seconds since the last run-state message, compared with positionUpdateDelay.
    /// </summary>
    private float posUpdateTimer;

    private AudioSource audioSource;
    public AudioSource audioSourceLoop;
    public AudioClip crashClip;
    public AudioClip coinClip;
    public AudioClip scratchClip;
    public AudioClip jumpClip;
    public AudioClip treatClip;
    public AudioClip skateClip;
    public AudioClip rocketClip;
    /// <summary>
    /// Seconds between run-state messages, 1 by default.
    /// </summary>
    public float positionUpdateDelay = 1;
    private float rotateAngle = 0;

    public GameObject magnet;
    public GameObject shield;
    public GameObject skateboard;
    public GameObject rocket;

    public GameObject scratchParticle;
    public GameObject waterParticle;

    //Touch
    public float minSwipeDistY;
    public float minSwipeDistX;
    private Vector2 startPos;

    //Multiplayer
    public MultiplayerController.MPlayer player;

    // Use this for initialization
    void Start () {
        rb2d = this.gameObject.GetComponent<Rigidbody2D>();
        anim = this.gameObject.GetComponent<Animator>();
        sprite = this.gameObject.GetComponent<SpriteRenderer>();
        audioSource = this.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        if (anim != null) {
            anim.SetBool("Grounded", grounded);
            anim.SetFloat("Speed", Mathf.Abs(rb2d.velocity.x));
            anim.SetFloat("VelocityY", rb2d.velocity.y);
            anim.SetBool("Crouch", isCrouch);
            anim.SetBool("Skate", isSkate);
            anim.SetBool("Rocket", isRocket);
        }

        if (grounded)
            isDoubleJump = false;

        //Jump
        if (Input.GetButtonDown("Jump") && Time.timeScale > 0)
        {
            Jump();
        }

        if (Input.GetButtonDown("Crouch") && Time.timeScale > 0)
        {
            Crouch();
        }

        //Addforce
        float _maxSpeed;
        if (isSkate || isRocket)
            _maxSpeed = skateSpeed;
        else
            _maxSpeed = maxSpeed;

        // Below the cap, force is added in proportion to frame time; above it, horizontal velocity
        // is clamped to the cap. Damage or isStopped only stops the push.
        if (rb2d.velocity.x < _maxSpeed && !isStopped && !isDamage)
            rb2d.AddForce(Vector2.right * speed * 50f * Time.deltaTime);
        else if (rb2d.velocity.x > _maxSpeed)
            rb2d.velocity = new Vector2(_maxSpeed, rb2d.velocity.y);

        // The rocket climbs until y reaches 10, then holds there by zeroing vertical velocity each
        // frame.
        if (isRocket) {
            if (this.transform.position.y < 10) {
                rb2d.AddForce(Vector2.up * Time.deltaTime * 1400f);
            } else {
                rb2d.velocity = new Vector2(rb2d.velocity.x,0);
            }
        }

        // Distance is the whole-number part of x, so 123.9 gives 123; time adds each frame's
        // deltaTime. Both are written every frame, even while isStopped is set.
        SceneController.scene.runDistance = (int)this.gameObject.transform.position.x;
        SceneController.scene.runTime += Time.deltaTime;

        //Damage Timer
        if (isDamage) {
            if (damageTimer > 0)
                damageTimer -= Time.deltaTime;
            else
                isDamage = false;
        }

        //Touch
        if (Input.touchCount > 0)
        {
            // Only the first touch is read. Began stores where it started, and Ended measures
            // vertical travel only, so sideways movement does not count toward a swipe.
            Touch _touch = Input.touches[0];

            switch (_touch.phase)
            {
                case TouchPhase.Began:
                    startPos = _touch.position;
                    break;
                case TouchPhase.Ended:
                    float _distance = (new Vector3(0, _touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;

                    if (_distance > minSwipeDistY || isSlideBtnDown || isJumpBtnDown)
                    {
                        // The sign of the vertical travel picks the action: upward travel longer
                        // than minSwipeDistY jumps, downward travel crouches.
                        float _sign = Mathf.Sign(_touch.position.y - startPos.y);

                        // A touch that started on an on-screen button is not read as a swipe. Its
                        // release, whatever its length, just clears the button flags.
                        if (!isSlideBtnDown && !isJumpBtnDown)
                        {
                            if (_sign > 0 && Time.timeScale > 0)
                                Jump();
                            else if (_sign < 0 && Time.timeScale > 0)
                                Crouch();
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

        //Update status to partners
        posUpdateTimer += Time.deltaTime;
        // The timer is reset to 0 rather than reduced, so time past the delay is dropped: with a 1
        // s delay and 0.3 s frames, messages go out at 1.2 s and 2.4 s.
        if (posUpdateTimer >= positionUpdateDelay)
        {
            // The argument list matches MPGuestRunner's seven-parameter UpdatePosition overload.
            MultiplayerController.mpc.SendRunState(rb2d.position.x, rb2d.position.y, rb2d.velocity.x, rb2d.velocity.y, isSkate, isRocket, isShield);

            if(player!=null) player.position = new Vector2(rb2d.position.x, rb2d.position.y);

            posUpdateTimer = 0;
        }
    }

    void FixedUpdate () {
        if (isCrouch)
        {
            if (crouchTimer > 0)
                crouchTimer--;
            else {
                isCrouch = false;
                if (scratchParticle != null)
                    scratchParticle.SetActive(false);
            }
        }
        if (isSkate)
        {
            if (skateTimer > 0)
            {
                skateTimer--;
                // In the last 60 steps alpha alternates every 10 steps, 0.1 at 59–50, 39–30 and
                // 19–10 and 1 between, ending fully opaque.
                if (skateTimer < 10)
                    setAlpha(1f);
                else if (skateTimer < 20)
                    setAlpha(0.1f);
                else if (skateTimer < 30)
                    setAlpha(1f);
                else if (skateTimer < 40)
                    setAlpha(0.1f);
                else if (skateTimer < 50)
                    setAlpha(1f);
                else if (skateTimer < 60)
                    setAlpha(0.1f);
            }
            else
            {
                isSkate = false;
                audioSourceLoop.Stop();
                if (skateboard != null)
                    skateboard.SetActive(false);
                // Expiry sends NoSkate at once; otherwise the change would go out only with the
                // next run-state message.
                SendRunAction(MultiplayerController.MPMessage.ActionType.NoSkate);
            }
        }
        if (isRocket)
        {
            if (rocketTimer > 0)
            {
                rocketTimer--;
                if (rocketTimer < 10)
                    setAlpha(1f);
                else if (rocketTimer < 20)
                    setAlpha(0.1f);
                else if (rocketTimer < 30)
                    setAlpha(1f);
                else if (rocketTimer < 40)
                    setAlpha(0.1f);
                else if (rocketTimer < 50)
                    setAlpha(1f);
                else if (rocketTimer < 60)
                    setAlpha(0.1f);
            }
            else
            {
                isRocket = false;
                if (rocket != null)
                    rocket.SetActive(false);
                audioSourceLoop.Stop();
                SendRunAction(MultiplayerController.MPMessage.ActionType.NoRocket);
            }
        }
        // Shield expiry sends no action; the change reaches others only through the isShield flag
        // of the next run-state message.
        if (isShield)
        {
            if (shieldTimer > 0)
            {
                shieldTimer--;
            }
            else
            {
                isShield = false;
                if (shield != null)
                    shield.SetActive(false);
            }
        }
    }

    void setAlpha(float value) {
        Color _color = Color.white;
        _color.a = value;
        sprite.color = _color;
    }

    /// <summary>
    /// A failing send is logged and swallowed, so the local action still completes; the player
    /// record's position is updated either way.
    /// </summary>
    public void SendRunAction(MultiplayerController.MPMessage.ActionType type)
    {
        try
        {
            MultiplayerController.mpc.SendRunAction(type, rb2d.position.x, rb2d.position.y, rb2d.velocity.x, rb2d.velocity.y);
       
        }catch(System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        if (player != null) player.position = new Vector2(rb2d.position.x, rb2d.position.y);
    }

    /// <summary>
    /// Each branch sends its own type: Jump on the ground, DblJump for the one extra air jump,
    /// FlyUp on the rocket. Vertical velocity is zeroed before the air jump so its height does not
    /// depend on whether the runner was falling.
    /// </summary>
    public void Jump() {
        if (!isStopped) {
            if (!isRocket) {
                if (grounded) {
                    rb2d.AddForce(jumpVelocity, ForceMode2D.Force);
                    if (!GameController.IsEffectOff) {
                        audioSource.PlayOneShot(jumpClip, 1f);
                    }

                    SendRunAction(MultiplayerController.MPMessage.ActionType.Jump);

                } else if (!isDoubleJump) {
                    isDoubleJump = true;
                    rb2d.velocity = new Vector2(rb2d.velocity.x, 0);
                    rb2d.AddForce(jumpVelocity, ForceMode2D.Force);
                    anim.SetTrigger("DoubleJump");
                    if (!GameController.IsEffectOff) {
                        audioSource.PlayOneShot(jumpClip, 1f);
                    }

                    SendRunAction(MultiplayerController.MPMessage.ActionType.DblJump);
                }
            }else {
                rb2d.AddForce(Vector2.up * 250);
                SendRunAction(MultiplayerController.MPMessage.ActionType.FlyUp);
            }
        }
    }
    
    /// <summary>
    /// A crouch already in progress is not restarted and sends nothing; on the rocket, Crouch
    /// instead pushes down by 250 and sends FlyDown.
    /// </summary>
    public void Crouch() {
        if (!isStopped) {
            if (!isRocket) {
                if (!isCrouch) {
                    isCrouch = true;
                    if (scratchParticle != null)
                        scratchParticle.SetActive(true);
                    crouchTimer = crouchDelay;
                    if (!GameController.IsEffectOff) {
                        audioSource.PlayOneShot(scratchClip, 0.5f);
                    }

                    SendRunAction(MultiplayerController.MPMessage.ActionType.Crouch);
                }
            } else {
                rb2d.AddForce(Vector2.down * 250);
                SendRunAction(MultiplayerController.MPMessage.ActionType.FlyDown);
            }
        }
    }

    public void Damage(int value = 0) {
        // No isDamage check here, so a hit during a damage period restarts the timer, plays the
        // crash again and sends another Crash.
        if (!isSkate && !isRocket && !isShield) {
            isDamage = true;
            damageTimer = damageDelay;
            if (!GameController.IsEffectOff)
                audioSource.PlayOneShot(crashClip, 1f);
            anim.SetTrigger("Roll");

            SendRunAction(MultiplayerController.MPMessage.ActionType.Crash);
        }
    }

    public void Treat(int value) {
        if (!GameController.IsEffectOff)
            audioSource.PlayOneShot(treatClip, 1f);
    }

    /// <summary>
    /// Coins add to the scene controller's total; the sound plays at quarter volume.
    /// </summary>
    public void CollectedCoin(int value = 1) {
        SceneController.scene.coinCollected += value;
        if (!GameController.IsEffectOff)
            audioSource.PlayOneShot(coinClip, 0.25f);
    }

    /// <summary>
    /// Ending a rocket first sends NoRocket before this method's GetSkate, so the two messages go
    /// out in that order.
    /// </summary>
    public void StartSkate()
    {
        if (isRocket)
        {
            EndRocket();
        }
        isSkate = true;
        // The timer is reset even if a skate is already on, so another pickup gives a full
        // skateMaxTime again.
        skateTimer = skateMaxTime;
        if (!GameController.IsEffectOff)
        {
            audioSource.PlayOneShot(treatClip, 1f);
            audioSourceLoop.clip = skateClip;
            audioSourceLoop.volume = 0.5f;
            audioSourceLoop.Play();
        }
        if (skateboard != null)
            skateboard.SetActive(true);

        SendRunAction(MultiplayerController.MPMessage.ActionType.GetSkate);
    }

    /// <summary>
    /// Sends NoSkate also when called from StartRocket, and restores full opacity in case a blink
    /// band left the sprite at 0.1.
    /// </summary>
    public void EndSkate()
    {
        isSkate = false;
        setAlpha(1f);
        audioSourceLoop.Stop();
        if (skateboard != null)
            skateboard.SetActive(false);

        SendRunAction(MultiplayerController.MPMessage.ActionType.NoSkate);
    }

    public void StartRocket()
    {
        if (isSkate)
        {
            EndSkate();
        }
        isRocket = true;
        if (rocket != null)
            rocket.SetActive(true);
        rocketTimer = rocketMaxTime;
        if (!GameController.IsEffectOff)
        {
            audioSource.PlayOneShot(treatClip, 1f);
            audioSourceLoop.clip = rocketClip;
            audioSourceLoop.volume = 0.5f;
            audioSourceLoop.Play();
        }
        // The kick of 500 starts the climb that Update continues until y reaches 10.
        rb2d.AddForce(Vector2.up * 500);

        SendRunAction(MultiplayerController.MPMessage.ActionType.GetRocket);
    }

    public void EndRocket()
    {
        isRocket = false;
        setAlpha(1f);
        if (rocket != null)
            rocket.SetActive(false);
        audioSourceLoop.Stop();

        SendRunAction(MultiplayerController.MPMessage.ActionType.NoRocket);
    }

    /// <summary>
    /// Starting a shield sends no action message; others learn of it from the isShield flag in the
    /// run state.
    /// </summary>
    public void StartShield()
    {
        isShield = true;
        if (shield != null)
            shield.SetActive(true);
        shieldTimer = shieldMaxTime;
        if (!GameController.IsEffectOff)
        {
            audioSource.PlayOneShot(treatClip, 1f);
        }
    }

    public void EndShield()
    {
        isShield = false;
        if (shield != null)
            shield.SetActive(false);
    }

    public void StartWater()
    {
        if (waterParticle != null)
            waterParticle.SetActive(true);
    }

    public void EndWater()
    {
        if (waterParticle != null)
            waterParticle.SetActive(false);
    }

    /// <summary>
    /// The flag is set before acting, so the Ended phase of this same touch only clears the flags
    /// and does not act a second time.
    /// </summary>
    public void JumpBtnDown()
    {
        isJumpBtnDown = true;
        Jump();
    }

    public void SlideBtnDown()
    {
        isSlideBtnDown = true;
        Crouch();
    }
}
