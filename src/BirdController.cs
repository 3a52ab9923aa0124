/*
 * Bird obstacle that drifts right each physics step and bobs vertically by switching between a
 * strong and a weak upward force, flipping when its vertical speed crosses plus or minus 5. A tap
 * makes it squawk for 0.7 s. A powerup used for the third time on high quality strikes it with
 * lightning for 0.5 s, freezing it in place. The squawking, electrocuted and ascending flags
 * together choose its animation. It is removed by a brick hit, by passing the x limit, by the game
 * ending or by the powerup event carrying "UpgradableMiniBase". Every removal goes through
 * DestroyObstacle, which raises OnDestroyed before destroying the object.
 */
using UnityEngine;
using System;

public class BirdController : ObstacleCollider {

    /// <summary>
    /// X beyond which FixedUpdate removes the bird without reporting a hit.
    /// </summary>
    private const int _MAX_X_POSITION = 10;

    private GameObject _sweatDrops;
    private bool electrocuted = false;
    private bool squawking = false;
    private tk2dSpriteAnimator _spriteAnimator;
    private GameObject _lightning;

    //SPEED
    private float _speed = 0.04f;
    /// <summary>
    /// True while the strong 25-unit push is applied; FixedUpdate flips it at the velocity
    /// thresholds.
    /// </summary>
    private bool ascending = true;
	
    public delegate void BirdEventHandler (BirdController bird);
    /// <summary>
    /// Raised only from HandleCollision, once per bird because of the collider guard there.
    /// </summary>
    public event BirdEventHandler OnHit;
    /// <summary>
    /// Raised by DestroyObstacle just before the object is destroyed, on every removal path.
    /// </summary>
    public event BirdEventHandler OnDestroyed;

	void Start () {
        _sweatDrops = WBTools.FindChildByName(this.gameObject, "SweatDrops");
        _spriteAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
        // POWERUP_USED is removed only in OnDestroy; the two end-of-game listeners are also
        // removed in _HandelGameEnd.
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_USED, _handlePerkUsed);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER,_HandelGameEnd);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME,_HandelGameEnd);
	}

    private void _handlePerkUsed(BaseEvent evt)
    {
        // The event payload is cast to string, so any other payload type throws here.
        string type = (string)evt.data;
        if (type == "UpgradableMiniBase")
        {
            // The collider is switched off first so HandleCollision and FixedUpdate ignore the
            // bird from now on.
            collider.enabled = false;
            InitDestroy();
        }
        else
        {
            // The payload doubles as the VarManager key of that powerup's use count; lightning
            // comes only on exactly the third use and only with HIGH_QUALITY set.
            int useCount = Singleton<VarManager>.Instance.GetVar<int>(type);
            if (useCount == 3 && Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY"))
            {
                // Invoke finds the method by name, so renaming _CreateLightning silently stops the
                // strike.
                Invoke("_CreateLightning", 0.3f);
            }
        }
    }

    void OnTap(TapGesture gesture)
    {
        // Ignoring taps during a squawk or a strike keeps delayed _StopSquawking calls from
        // stacking.
        if (squawking == true || electrocuted == true)
        {
            return;
        }

        squawking = true;
        Singleton<ResourceManager>.Instance.InstantiateByName("BIRD_TAP_PARTICLE", transform.position, null);
        // After 0.7 s the squawk flag clears and the animation goes back to plain flying unless a
        // strike is running.
        Invoke("_StopSquawking", 0.7f);
        _SetFlyingAnimation();
    }

    private void _StopSquawking()
    {
        squawking = false;
        // An electrocuted bird keeps its animation; the electrocution's end sets the flying one.
        if (!electrocuted) _SetFlyingAnimation();
    }

    private void _CreateLightning()
    {
        _lightning = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0.0f, 0.0f, 1.0f), this.gameObject);
        Lightning lightning = _lightning.GetComponent<Lightning>();

        lightning.segments = 10;
        lightning.startWidth = 0.2f;
        lightning.endWidth = 0.8f;
        lightning.range = 0.6f;

        // The bolt runs from the bird's world position straight up 20 units.
        lightning.start = this.gameObject.transform.position;
        Vector3 endPosition = this.gameObject.transform.position;
        endPosition.y += 20;
        lightning.end = endPosition;

        // While set, FixedUpdate stops the x drift and makes the rigidbody kinematic, and taps are
        // ignored.
        electrocuted = true;
        _spriteAnimator.Play("BirdoeElectrocuted");

        // The strike lasts 0.5 s, then the bolt is removed and the flying animation restored.
        Invoke("_EndElectrocution", 0.5f);
    }

    private void _EndElectrocution()
    {
        electrocuted = false;
        
        if (_lightning != null)
        {
            Destroy(_lightning);
        }
        _SetFlyingAnimation();
    }

    /// <summary>
    /// Picks one of four clips from squawking and ascending. The squawk branch also dispatches
    /// BIRD_SQUAWK, so a velocity flip during a squawk sends that event again.
    /// </summary>
    private void _SetFlyingAnimation()
    {
        if (!squawking)
        {
            if (ascending)
            {
                _spriteAnimator.Play("BirdoeAscend");
            }
            else
            {
                _spriteAnimator.Play("Birdoe");
            }
        }
        else
        {
            if (ascending)
            {
                _spriteAnimator.Play("BirdoeSquawkAscend");
            }
            else
            {
                _spriteAnimator.Play("BirdoeSquawk");
            }
            Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.BIRD_SQUAWK, null));
        }
    }
    
    void OnDestroy()
    {
        // Each removal is guarded by Singleton<EventManager>.exists, so no manager is touched when
        // none exists.
        _RemoveEventListeners();

        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_USED, _handlePerkUsed);
        }
        if (_lightning != null)
        {
            Destroy(_lightning);
        }
    }

    void FixedUpdate()
    {
        // A disabled collider marks a bird already being removed, and the whole step is skipped.
        if (collider.enabled)
        {
            Vector3 position = this.transform.position;
            if (!electrocuted)
            {
                // With Unity's default 0.02 s fixed step, 0.04 per step is 2 units per second.
                position.x += _speed;
            }

            Rigidbody rigidbody = this.gameObject.GetComponent<Rigidbody>();
            // The tilt in degrees is twice the vertical velocity; for example, a velocity of 5
            // gives 10 degrees.
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rigidbody.velocity.y * 2));

            // Kinematic during a strike, so gravity and forces do not move the bird.
            rigidbody.isKinematic = (electrocuted == true);

            if (!electrocuted && rigidbody != null)
            {
                if (ascending)
                {
                    // Once upward speed passes 5, the bird switches to the 10-unit push, a 10 fps
                    // clip and hidden sweat drops.
                    rigidbody.AddForce(new Vector3(0, 25f, 0));
                    if (rigidbody.velocity.y > 5)
                    {
                        ascending = false;
                        _SetFlyingAnimation();
                        _spriteAnimator.ClipFps = 10f;
                        _sweatDrops.SetActive(false);
                    }
                }
                else
                {
                    rigidbody.AddForce(new Vector3(0, 10.0f, 0));
                    // Falling faster than 5 switches back to the strong push, a 30 fps clip and
                    // visible sweat drops.
                    if (rigidbody.velocity.y < -5)
                    {
                        ascending = true;
                        _SetFlyingAnimation();
                        _spriteAnimator.ClipFps = 30f;
                        _sweatDrops.SetActive(true);
                    }
                }
             }
            // Writes back the position read at the top of the step, with only x changed.
            this.transform.position = position;
            // From a spawn at x = -5, 0.04 per step reaches the limit of 10 after 375 steps.
            if (transform.position.x > _MAX_X_POSITION)
            {
                // Off as on a hit, so a second physics step before the destroy does not report it
                // again.
                collider.enabled = false;
                DestroyObstacle();
            }
        }
    }

    private void _RemoveEventListeners ()
    {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener (GameEvent.GAME_OVER, _HandelGameEnd);
            Singleton<EventManager>.Instance.RemoveEventListener (GameEvent.END_GAME, _HandelGameEnd);
        }
    }

    void OnCollisionEnter (Collision collision) 
    {
        // Any collision is reported as a brick hit, using the object that holds the BrickCollider
        // found from the collided object upward.
        BrickCollider brickCollider = WBTools.FindComponentInParent <BrickCollider> (collision.collider.gameObject, true);
        HandleCollision (brickCollider.gameObject);
    }

    /// <summary>
    /// Order: collider off, OnHit, OBSTACLE_HIT with the brick, then InitDestroy. The guard makes
    /// later calls do nothing.
    /// </summary>
    public void HandleCollision(GameObject brickObject)
    {
        if (!collider.enabled)
            return;

        collider.enabled = false;

        if (OnHit != null) {
            OnHit (this);
        }
                
        Singleton<EventManager>.Instance.DispatchEvent (new GameEvent(GameEvent.OBSTACLE_HIT, brickObject));

        InitDestroy();
    }

    private void _HandelGameEnd(BaseEvent evt) {
        InitDestroy();
        _RemoveEventListeners();
    }

    /// <summary>
    /// Shows the hit particle only on high quality and announces BIRD_HIT; each manager is checked
    /// with exists first.
    /// </summary>
    public void InitDestroy()
    {
        if (Singleton<ResourceManager>.exists && Singleton<VarManager>.exists && Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY"))
	    {
		    Singleton<ResourceManager>.Instance.InstantiateByName("BIRD_HIT_PARTICLE", transform.position, null);
	    }
        
        if (Singleton<EventManager>.exists)
        {
            Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.BIRD_HIT, null));
        }
        DestroyObstacle();
    }

    /// <summary>
    /// OnDestroyed fires while the object is still valid, letting the casting state unsubscribe and
    /// drop it from its list; Destroy itself takes effect at the end of the frame.
    /// </summary>
    private void DestroyObstacle()
    {
        if (OnDestroyed != null)
        {
            OnDestroyed(this);
        }
        UnityEngine.Object.Destroy(gameObject);
    }
}
