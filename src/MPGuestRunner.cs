/*
 * Mirrors another player's runner in the local scene. It takes no input: position, velocity and
 * power-up flags arrive through UpdatePosition, which snaps the Rigidbody2D in place and calls the
 * Start and End methods to bring skate, rocket and shield in line with the received flags. Between
 * updates, Update keeps pushing the body forward under a speed cap and feeds the Animator.
 * FixedUpdate counts down the crouch and power-up timers and turns each effect off when its count
 * reaches zero. UpdateClothing, run from Start, dresses the avatar from the player record.
 */
using UnityEngine;

public class MPGuestRunner : MonoBehaviour {
    public float maxSpeed = 10f;
    public float speed = 50f;
    public float jumpPower = 150f;
    public Vector2 jumpVelocity;
    /// <summary>
    /// Power-up lengths are counted in physics steps, not seconds: FixedUpdate takes one off the
    /// matching timer per step, so 500 lasts 500 fixed steps.
    /// </summary>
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

    private AudioSource audioSource;
    public AudioSource audioSourceLoop;
    public AudioClip crashClip;
    public AudioClip coinClip;
    public AudioClip scratchClip;
    public AudioClip jumpClip;
    public AudioClip treatClip;
    public AudioClip skateClip;
    public AudioClip rocketClip;
    private float rotateAngle = 0;

    public GameObject magnet;
    public GameObject avatar;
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

        UpdateClothing();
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

        // Landing makes the extra air jump available again for the next time the runner leaves the
        // ground.
        if (grounded)
            isDoubleJump = false;
        
        //Addforce
        float _maxSpeed;
        // Skate and rocket share one higher cap, skateSpeed, which is 15 by default against 10 for
        // plain running.
        if (isSkate || isRocket)
            _maxSpeed = skateSpeed;
        else
            _maxSpeed = maxSpeed;

        // Below the cap the body is pushed right by a force scaled by frame time: with speed 50
        // that is 50 × 50 = 2500 per second, about 42 in a 1/60 s frame. Damage or isStopped halts
        // the push, but only going over the cap clamps horizontal velocity back to it.
        if (rb2d.velocity.x < _maxSpeed && !isStopped && !isDamage)
            rb2d.AddForce(Vector2.right * speed * 50f * Time.deltaTime);
        else if (rb2d.velocity.x > _maxSpeed)
            rb2d.velocity = new Vector2(_maxSpeed, rb2d.velocity.y);

        // On the rocket the runner climbs until its y reaches 10, then has its vertical velocity
        // zeroed every frame, so it hovers at that height until the rocket ends.
        if (isRocket) {
            if (this.transform.position.y < 10) {
                rb2d.AddForce(Vector2.up * Time.deltaTime * 1400f);
            } else {
                rb2d.velocity = new Vector2(rb2d.velocity.x,0);
            }
        }

        //Damage Timer
        if (isDamage) {
            // damageTimer runs in seconds, unlike the step-counted timers; the flag clears on the
            // first frame after the timer reaches zero or below.
            if (damageTimer > 0)
                damageTimer -= Time.deltaTime;
            else
                isDamage = false;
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
                // In the last 60 steps the sprite blinks as a warning: alpha is 0.1 while the
                // timer is 59–50, 39–30 and 19–10, and 1 in the bands between, ending at full
                // opacity for the final 10 steps. Above 60 the alpha is left unchanged.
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
                // Expiry here stops the loop sound and hides the board without calling setAlpha;
                // the last blink band has already restored full opacity.
                isSkate = false;
                audioSourceLoop.Stop();
                if (skateboard != null)
                    skateboard.SetActive(false);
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
            }
        }
        // The shield has no blink warning; it simply disappears when its count runs out.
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

    /// <summary>
    /// Replaces the whole sprite colour with white at the given alpha, so any other tint on the
    /// SpriteRenderer is overwritten.
    /// </summary>
    void setAlpha(float value) {
        Color _color = Color.white;
        _color.a = value;
        sprite.color = _color;
    }

    public void UpdateClothing()
    {
        if (player == null) return;

        // Each out-of-range index is reset to 0 in the player record itself, so the reset value
        // stays in that record for later readers.
        if(player.puppyColor >= GameController.game.puppyColors.Length)
            player.puppyColor = 0;
        if (player.puppyCloth >= GameController.game.puppyCloths.Length)
            player.puppyCloth = 0;
        if (player.puppyCollar >= GameController.game.puppyCollars.Length)
            player.puppyCollar = 0;

        //Puppy Color
        Material _mat = avatar.GetComponent<Renderer>().material;
        _mat.SetTexture("_MainTex", GameController.game.puppyColors[player.puppyColor]);
        _mat.SetTexture("_Overlay1Tex", GameController.game.puppyCloths[player.puppyCloth]);
        _mat.SetTexture("_Overlay2Tex", GameController.game.puppyCollars[player.puppyCollar]);
    }

    /// <summary>
    /// Same jump physics as the local runner, without sound. On the ground jumpVelocity is applied
    /// as a single-step force; in the air one extra jump is allowed, with vertical velocity zeroed
    /// first so its height is the same whether the runner was rising or falling. On the rocket it
    /// becomes a plain upward push of 250.
    /// </summary>
    public void Jump() {
        if (!isStopped) {
            if (!isRocket) {
                if (grounded) {
                    rb2d.AddForce(jumpVelocity, ForceMode2D.Force);
                } else if (!isDoubleJump) {
                    isDoubleJump = true;
                    rb2d.velocity = new Vector2(rb2d.velocity.x, 0);
                    rb2d.AddForce(jumpVelocity, ForceMode2D.Force);
                    anim.SetTrigger("DoubleJump");
                }
            } else {
                rb2d.AddForce(Vector2.up * 250);
            }
        }
    }
    
    public void Crouch() {
        if (!isStopped) {
            if (!isRocket) {
                // A crouch already running is not restarted; the timer is set only on the change
                // into crouch.
                if (!isCrouch) {
                    isCrouch = true;
                    if (scratchParticle != null)
                        scratchParticle.SetActive(true);
                    crouchTimer = crouchDelay;
                }
            } else {
                rb2d.AddForce(Vector2.down * 250);
            }
        }
    }

    public void Damage(int value = 0) {
        // Hits are ignored during skate, rocket, shield or an active damage period, so a second
        // hit cannot stretch the damage time.
        if (!isSkate && !isRocket && !isDamage && !isShield) {
            isDamage = true;
            damageTimer = damageDelay;
            anim.SetTrigger("Roll");
        }
    }

    public void Treat(int value) {
    }

    /// <summary>
    /// Left empty on purpose: a remote runner's coins are counted by that player's own client, not
    /// in this scene's counter.
    /// </summary>
    public void CollectedCoin(int value = 1) {
    }

    /// <summary>
    /// Starting a skate first ends any rocket, so after this call only the skate is on. The loop
    /// clip is set and played only when effects are on, while the timer and board are set either
    /// way.
    /// </summary>
    public void StartSkate()
    {
        if (isRocket)
        {
            EndRocket();
        }
        isSkate = true;
        skateTimer = skateMaxTime;
        if (!GameController.IsEffectOff)
        {
            audioSourceLoop.clip = skateClip;
            audioSourceLoop.volume = 0.5f;
            audioSourceLoop.Play();
        }
        if (skateboard != null)
            skateboard.SetActive(true);
    }

    public void EndSkate()
    {
        isSkate = false;
        setAlpha(1f);
        audioSourceLoop.Stop();
        if (skateboard != null)
            skateboard.SetActive(false);
    }

    /// <summary>
    /// Counterpart of StartSkate for the rocket, adding an upward kick of 500 that starts the climb
    /// Update continues.
    /// </summary>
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
            audioSourceLoop.clip = rocketClip;
            audioSourceLoop.volume = 0.5f;
            audioSourceLoop.Play();
        }
        rb2d.AddForce(Vector2.up * 500);
    }

    public void EndRocket()
    {
        isRocket = false;
        setAlpha(1f);
        if (rocket != null)
            rocket.SetActive(false);
        audioSourceLoop.Stop();
    }

    public void StartShield()
    {
        isShield = true;
        if (shield != null)
            shield.SetActive(true);
        shieldTimer = shieldMaxTime;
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
    /// Received state wins outright: position and velocity are overwritten, then each power-up is
    /// started or ended only when its flag differs from the local state, so an effect already on
    /// keeps its running timer.
    /// </summary>
    public void UpdatePosition(float posX, float posY, float speedX, float speedY, bool mSkate, bool mRocket, bool mShield)
    {
        rb2d.position = new Vector2(posX, posY);
        rb2d.velocity = new Vector2(speedX, speedY);
        
        // Skate is settled before rocket: if both flags are true and neither was on, StartSkate
        // turns skate on and StartRocket then ends it, leaving only the rocket. If a local timer
        // ran out while the flag still arrives true, the effect starts again with a full timer.
        if (mSkate && !isSkate)
            StartSkate();
        if (!mSkate && isSkate)
            EndSkate();
        if (mRocket && !isRocket)
            StartRocket();
        if (!mRocket && isRocket)
            EndRocket();
        if (mShield && !isShield)
            StartShield();
        if (!mShield && isShield)
            EndShield();

        if (player != null)
            player.position = new Vector2(posX, posY);
    }

    /// <summary>
    /// Used for updates that carry no power-up flags; skate, rocket and shield stay as they are.
    /// </summary>
    public void UpdatePosition(float posX, float posY, float speedX, float speedY)
    {
        rb2d.position = new Vector2(posX, posY);
        rb2d.velocity = new Vector2(speedX, speedY);
        
        if (player != null)
            player.position = new Vector2(posX, posY);
    }

    public void PlayerLeave() {
        // Deactivating the object also stops its Update and FixedUpdate, freezing its timers and
        // forward push.
        this.gameObject.SetActive(false);
    }
}
