/*
 * Controls the runner: a Rigidbody2D character that jumps with a half-turn rotation, lands on
 * squares, dies on hazards and can teleport to a mirrored bottom side. FixedUpdate checks ground
 * and square contact with raycasts and handles jumps, and Update handles teleports; both act only
 * while the game runs or the tutorial is active, and only while the held pointer is inside the
 * jump or teleport detector rectangle. topSide is shared state that sets the ray directions, the
 * jump sign, the sprite and the particle materials, and teleport flips it along with the gravity
 * scale and the y position. Death stops the game, records progress and analytics, saves, waits,
 * and may show an interstitial ad before asking LevelControl to restart.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public Sprite topCharacter;
    public Sprite bottomCharacter;

    /// <summary>
    /// true means the player stands on the upper side; teleport sets false, mirrors y and reverses
    /// the gravity scale, and resetPlayer sets it back.
    /// </summary>
    bool topSide = true;
    /// <summary>
    /// Animator parameter hashes are computed once, so triggers are not looked up by string each
    /// time.
    /// </summary>
    int shrinkAnimHash = Animator.StringToHash("Shrink");
    int expandAnimHash = Animator.StringToHash("Expand");
    int deathAnimHash = Animator.StringToHash("Dead");
    bool IsDuringUndead;
    DataLoader m_dataLoader;

    private bool IsDead
    {
        get;
        set;
    }

    private float jumpHeight;
    private Vector3 initialPosition;

    private bool inAir;
    private bool fallingFromSquare;
    private bool teleporting;

    public RectTransform teleportDetector;
    public RectTransform jumpDetector;

    /// <summary>
    /// Bit masks: 256 is bit 8 and 512 is bit 9, so ground rays only hit layer 8 and square rays
    /// only hit layer 9.
    /// </summary>
    private int groundLayer = 256, squareLayer = 512;

    private PlayerParticleManager particleManager;
    private LevelControl gameControl;
    private UINewBest newBest;

    private Rigidbody2D rigBody;
    private SpriteRenderer spriteRender;
    private Animator anim;

    private float distanceToGround;

    private void Awake()
    {
        if(m_dataLoader==null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }

        gameControl = GameObject.FindGameObjectWithTag("LevelScripts").
        GetComponent<LevelControl>();

        newBest = GameObject.FindGameObjectWithTag("UINewBest").
        GetComponent<UINewBest>();

        particleManager = GetComponent<PlayerParticleManager>();
        rigBody = GetComponent<Rigidbody2D>();
        spriteRender = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        // Half the collider height plus a 0.05 margin, so rays cast from the center reach just
        // past the collider's edge; for example, a half height of 0.5 gives 0.55.
        distanceToGround = GetComponent<BoxCollider2D>().bounds.extents.y + 0.05f;


        // Assign the X axis of the player based on screen width
        Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 7, 0));

        // Assign the Y axis of the player
        transform.position = new Vector3(screenPosition.x, 0.85f, transform.position.z);

        // x is one seventh of the screen width in from the left edge (Screen.width / 7 is integer
        // division) and y is fixed at 0.85; resetPlayer returns the player here.
        initialPosition = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // this check so that won't collects stars when the player dies
        if (IsDead)
        {
            return;
        }

        if (collider.gameObject.CompareTag("Collectable"))
        {
            // The pickup's own collect animation runs as a coroutine owned by this Player.
            StartCoroutine(collider.GetComponent<CollectablePickup>().collectAnimation());
        }else if (collider.gameObject.CompareTag("LevelEnd"))
        {
            gameControl.end();
        }
    }

    // unity function: called when the collider hit something
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Square"))
        {
            Collider2D otherCollider = collision.collider;
            Vector3 sqrPos = otherCollider.bounds.center;

            bool sideHit = false, topHit = false;

            int counter = 0;

            // Each contact point is judged separately. On the top side, a point left of the
            // square's center and more than 0.25 below its top is a side hit, and a point at or
            // above the top is a top hit; the bottom side mirrors this against the square's
            // bottom. Example with top y = 2 and center x = 5: (4.6, 1.5) is a side hit and (5.2,
            // 2.0) is a top hit.
            foreach (ContactPoint2D point in collision.contacts)
            {
                if (topSide)
                {
                    sideHit = (point.point.x < sqrPos.x && point.point.y < otherCollider.bounds.max.y - 0.25f);
                    topHit = (point.point.y >= otherCollider.bounds.max.y);
                }
                else
                {
                    sideHit = (point.point.x < sqrPos.x && point.point.y > otherCollider.bounds.min.y + 0.25f);
                    topHit = (point.point.y <= otherCollider.bounds.min.y);
                }

                // spawn particles after the player landed on square
                if (topHit && 
                    inAir && 
                    counter == 0)
                {
                    particleManager.spawnJumpParticle(collision, point);
                }
                // died
                else if (sideHit && !IsDead)
                {
                    string name = getObstacleParent(otherCollider.gameObject);
                    StartCoroutine(killPlayer(name));
                }

                counter++;
            }
        }
        else if (collision.gameObject.CompareTag("Triangle") && !IsDead)
        {
            // Triangles and spikes kill on any contact, wherever it is.
            string name = getObstacleParent(collision.gameObject);
            StartCoroutine(killPlayer(name));
        }
        else if (collision.gameObject.CompareTag("Spike") && !IsDead)
        {
            string name = getObstacleParent(collision.gameObject);
            StartCoroutine(killPlayer(name));
        }
    }

    private void FixedUpdate()
    {
        if (LevelControl.gameRunning || TutorialManager.tutorialActive)
        {
            // check ground
            if (isTouchingGround())
            {
                particleManager.enableTrailParticle();

                // Ground contact keeps the trail on; square contact turns it off.
                inAir = false;
            }
            // check square
            else if (isTouchingSquare())
            {
                particleManager.disableTrailParticle();

                inAir = false;
                // Clearing this lets the next step off a square start the falling rotation again.
                fallingFromSquare = false;
            }
            // player is falling
            else if (!fallingFromSquare)
            {
                particleManager.disableTrailParticle();

                // fallingFromSquare makes this branch run once per fall instead of on every
                // physics step.
                inAir = true;
                fallingFromSquare = true;

                // The z angle is cut to a whole number and picks a target a quarter turn on, for
                // example 270 goes to -180; a player still partway through a turn matches none of
                // the four values and starts no new rotation.
                if ((int)transform.rotation.eulerAngles.z == 0)
                {
                    StartCoroutine(rotate(-90));
                }
                if ((int)transform.rotation.eulerAngles.z == 270)
                {
                    StartCoroutine(rotate(-180));
                }
                if ((int)transform.rotation.eulerAngles.z == 180)
                {
                    StartCoroutine(rotate(-270));
                }
                if ((int)transform.rotation.eulerAngles.z == 90)
                {
                    StartCoroutine(rotate(-360));
                }
            }

            // Holding the left button is enough, with no fresh click needed, so the player jumps
            // again on every grounded physics step while the pointer stays inside jumpDetector.
            bool jump = Input.GetMouseButton(0) &&
            RectTransformUtility.RectangleContainsScreenPoint(jumpDetector, RectTransformUtility.
            WorldToScreenPoint(null, Input.mousePosition));

            if (jump)
            {
                if (isTouchingGround() || isTouchingSquare())
                {
                    // Each jump turns the player a half turn from its current whole-degree angle,
                    // for example 90 to 270.
                    if ((int)transform.rotation.eulerAngles.z == 0)
                    {
                        StartCoroutine(rotate(180));
                    }
                    if ((int)transform.rotation.eulerAngles.z == 90)
                    {
                        StartCoroutine(rotate(270));
                    }
                    if ((int)transform.rotation.eulerAngles.z == 180)
                    {
                        StartCoroutine(rotate(360));
                    }
                    if ((int)transform.rotation.eulerAngles.z == 270)
                    {
                        StartCoroutine(rotate(90));
                    }

                    particleManager.disableTrailParticle();

                    inAir = true;
                    // +24.5 upward on the top side and -24.5 on the bottom side, where gravity is
                    // reversed; assigning velocity replaces any vertical speed the player had.
                    jumpHeight = (topSide) ? 24.5f : -24.5f;
                    rigBody.velocity = Vector2.up * jumpHeight;

                    m_dataLoader.UserProgress.increaseJumps();
                }
            }
        }

    }

    private void Update()
    {
        if(TutorialManager.tutorialActive)
        {
            particleManager.disableTrailParticle();
        }

        if (LevelControl.gameRunning || TutorialManager.tutorialActive)
        {
            // teleporting is set here and cleared at the end of the teleport coroutine, 0.2
            // seconds later, so a held button cannot start a second teleport before then.
            if (!teleporting)
            {
                if (isTouchingGround() || isTouchingSquare())
                {
                    bool teleport = Input.GetMouseButton(0) &&
                       RectTransformUtility.RectangleContainsScreenPoint(teleportDetector, RectTransformUtility.
                       WorldToScreenPoint(null, Input.mousePosition));

                    if (teleport)
                    {
                        AudioManager.playSoundEffect(AudioManager.playerTeleportSFX);
                        m_dataLoader.UserProgress.increaseTeleports();

                        StartCoroutine(this.teleport());
                        teleporting = true;

                        particleManager.spawnTeleportParticle();
                    }
                }
            }
        }
        else
        {
            // Outside a run or the tutorial the trail stays off.
            particleManager.disableTrailParticle();
        }
    }

    // this function is used to return obstacle (parent) name
    // why? child objects names don't matter on death message on game over screen
    private string getObstacleParent(GameObject obj)
    {
        // Walks up until the next parent is the scene root and returns that child of the root.
        // Example: Level > Obstacle3 > Square returns "Obstacle3" for the Square.
        Transform parent = obj.transform;

        while (parent.parent != obj.transform.root)
        {
            parent = parent.parent;
        }

        return parent.name;
    }

    public void resetPlayer()
    {

        // reset teleport
        if (!topSide)
        {
            topSide = true;
            spriteRender.flipY = false;
            rigBody.gravityScale *= -1;
            jumpHeight *= -1;

            particleManager.resetParticles();
        }

        rigBody.velocity = Vector3.zero;
        transform.position = (topSide) ? initialPosition : new Vector3(initialPosition.x, initialPosition.y * -1, 0f);
        transform.rotation = Quaternion.identity;
        spriteRender.sprite = topCharacter;
        spriteRender.enabled = true;

        // Clearing the trigger keeps the death animation from firing again after the respawn.
        anim.ResetTrigger(deathAnimHash);
        IsDead = false;
    }

    IEnumerator killPlayer(string source)
    {
        if(m_dataLoader==null)
        {
            m_dataLoader = Singleton<DataLoader>.Instance;
        }

        float restartGameDelay = 1.5f;
        // Clearing gameRunning at once stops obstacle movement, the percentage, the obstacle
        // animations and player input in every component that checks it.
        LevelControl.gameRunning = false;
        IsDead = true;
        anim.SetTrigger(deathAnimHash);

        particleManager.spawnDeathParticle();
        particleManager.disableTrailParticle();

        // Example: 63.6 % rounds to 64; if the stored best for the level is 60, the banner shows
        // and the delay grows from 1.5 to 2.5 seconds.
        if (Mathf.Round(LevelPercentage.percentage) > m_dataLoader.UserProgress.getLevelCompletion(LevelControl.currentLevel))
        {
            restartGameDelay = 2.5f;
            newBest.showNewBest();
        }

        // Analytics gets the truncated percentage, so 63.6 is reported as 63, while the new-best
        // check above used 64.
        Singleton<AnalyticsManager>.Instance.EventFire(new GameOverEvent
        {
            Level = LevelControl.currentLevel,
            Killer = source,
            Percentage = (int)LevelPercentage.percentage,
            PickUpItems = CollectablePickup.totalCollected
        });

        AudioManager.playSoundEffect(AudioManager.playerDeathSFX);

        m_dataLoader.UserProgress.increaseLevelCompletion();
        m_dataLoader.UserProgress.increaseCollectibles(CollectablePickup.totalCollected);

        // Progress is saved before any waiting, so the counters are stored even if the scene
        // changes during the delay.
        m_dataLoader.SaveUserProgress(null);

        yield return new WaitForSeconds(restartGameDelay);
        
        // show ad while waiting before proceeding to new game
        if (m_dataLoader.UserProgress.GamePlayedCount % m_dataLoader.GameSettings.ADS_INTERSTITIAL_GAME_SPAN == 0)
        {
            Singleton<AdsManager>.Instance.ShowInterstitial((success) =>
            {
                StartCoroutine(ProceedGame());
            });
        }
        else
        {
            StartCoroutine(ProceedGame());
        }
        
    }

    /// <summary>
    /// Waits one second, then for as long as the game is paused, and only then restarts.
    /// </summary>
    private IEnumerator ProceedGame()
    {
        yield return new WaitForSeconds(1);
        while(LevelControl.gamePaused)
        {
            yield return new WaitForEndOfFrame();
        }
        gameControl.restart();
    }

    /// <summary>
    /// Spins the player to an absolute z angle over 0.2 seconds with Slerp, which takes the shorter
    /// way. It does not check gameRunning, so a turn in progress finishes even after the game
    /// stops.
    /// </summary>
    IEnumerator rotate(float zRotation)
    {
        Quaternion startingRotation = transform.rotation;
        Quaternion targetRotation = Quaternion.Euler(0, 0, zRotation);
        float elapsedTime = 0f;
        float time = 0.2f;

        while (elapsedTime <= time)
        {
            elapsedTime += Time.deltaTime;
            transform.rotation = Quaternion.Slerp(startingRotation, targetRotation, (elapsedTime / time));

            yield return new WaitForEndOfFrame();
        }

        // The last step can stop short or overshoot, and Slerp clamps t, so the exact target is
        // set here; later angle checks rely on whole-degree values.
        transform.rotation = targetRotation;
    }

    /// <summary>
    /// Shrinks for 0.05 seconds, then switches side: the sprite, flipY, the particles and the
    /// gravity sign change, and y is mirrored (0.85 becomes -0.85). After 0.15 seconds more,
    /// teleporting is cleared and both triggers are reset.
    /// </summary>
    IEnumerator teleport()
    {
        // shrink
        anim.SetTrigger(shrinkAnimHash);
        yield return new WaitForSeconds(0.05f);

        // teleport
        anim.SetTrigger(expandAnimHash);
        topSide = !topSide;
        spriteRender.sprite = (topSide) ? topCharacter : bottomCharacter;
        spriteRender.flipY = !topSide;
        particleManager.switchSide(topSide);
        transform.position = new Vector2(transform.position.x, transform.position.y * -1);
        rigBody.gravityScale *= -1;

        yield return new WaitForSeconds(0.15f);
        teleporting = false;
        anim.ResetTrigger(expandAnimHash);
        anim.ResetTrigger(shrinkAnimHash);
    }

    public void disablePlayerAnimationEvent()
    {
        // Hides the sprite; resetPlayer turns it back on.
        spriteRender.enabled = false;
    }

    private bool isTouchingGround()
    {
        // A ray one unit long from the center toward the current side's floor, against the ground
        // layer only.
        return Physics2D.Raycast(transform.position, (topSide) ? -Vector2.up : Vector2.up, 1f, groundLayer);
    }

    private bool isTouchingSquare()
    {
        // Three rays, at the center and 0.8 to each side, so the player still counts as supported
        // when only one edge is over a square; any single hit is enough.
        Vector3 position1 = new Vector3(transform.position.x - 0.8f, transform.position.y, transform.position.z);
        Vector3 position2 = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        Vector3 position3 = new Vector3(transform.position.x + 0.8f, transform.position.y, transform.position.z);

        Debug.DrawLine(position1, position1 - new Vector3(0, distanceToGround, 0), Color.red);
        Debug.DrawLine(position2, position2 - new Vector3(0, distanceToGround, 0), Color.red);
        Debug.DrawLine(position3, position3 - new Vector3(0, distanceToGround, 0), Color.red);

        bool hit1, hit2, hit3;

        if (topSide)
        {
            hit1 = Physics2D.Raycast(position1, -Vector2.up, distanceToGround, squareLayer);
            hit2 = Physics2D.Raycast(position2, -Vector2.up, distanceToGround, squareLayer);
            hit3 = Physics2D.Raycast(position3, -Vector2.up, distanceToGround, squareLayer);
        }
        else
        {
            hit1 = Physics2D.Raycast(position1, Vector2.up, distanceToGround, squareLayer);
            hit2 = Physics2D.Raycast(position2, Vector2.up, distanceToGround, squareLayer);
            hit3 = Physics2D.Raycast(position3, Vector2.up, distanceToGround, squareLayer);
        }

        if (hit1 || hit2 || hit3)
        {
            return true;
        }

        return false;
    }
}
