/*
 * Runs one melee enemy's turn in a turn-based fight. StartAttack either uses up the turn
 * destroying an ice wall, or picks the nearest PlayerCombat-tagged object, glides to a point
 * beside it over 0.7 seconds and rolls a strike or a kick. OnBashHit then applies the stored
 * damage, scaled by dmgModifierForEnemy, to that target. OnAttackEnd glides the enemy back to the
 * spawn point, clears the turn flags and applies the bleed and chill ticks. GetDamage and
 * PeriodicalDmg lower hitPoints and fire the death animation, and OnDeath removes the object.
 * FixedUpdate keeps currentPosition and the status icons current.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class CombatEnemy : MonoBehaviour
{
    /// <summary>
    /// Start fills rb and animator from children, but GetDamage, enemyDeath and PeriodicalDmg fetch
    /// them again from this object itself.
    /// </summary>
    Rigidbody2D rb;
    Animator animator;
    public GameObject floatingCombatTextPrefab; // Reference to the floating text prefab
    public GameObject floatingCritTextPrefab; // Reference to the floating crit text prefab
    public GameObject bloodCFX;
    public GameObject hitCFX;
    public GameObject dot;
    /// <summary>
    /// Holds the amount from the most recent GetDamage call, which OnHit shows as floating text.
    /// </summary>
    private int lastDamage = 0;
    private bool hasLeftStart = false; // Track if the enemy has left the starting point
    private bool hasAttacked = false; // Track if the enemy has attacked

    /// <summary>
    /// Turns of bleed left. Each PeriodicalDmg call with a positive count costs 3 hit points and
    /// uses up one turn, and the dot icon shows while the count is above zero.
    /// </summary>
    public int bleedCount = 0;
    /// <summary>
    /// Turns of chill left. PeriodicalDmg lowers it on every call, even from zero, so the count
    /// goes negative and the bonus applied when it reaches exactly 0 happens once per chill.
    /// </summary>
    public int chillCount = 0;
    public bool chilled = false;


    private bool enemyTurn = false;
    private float damageValue = 0;
    public int hitPoints;
    public Slider slider;
    private GameObject targetPlayer;
    private Vector3 targetPosition;
    public Vector3 currentPosition;
    private GameObject dotGameObject;
    private GameObject chillGameObject;

    private float dmgModifier;

    private GameObject me;
    private GameObject enemySpawn;
    public Vector3 enemySpawnPoint;
    PlayerCombat playerCombat;
    /// <summary>
    /// Multiplies melee damage in OnBashHit. Start sets it to 1, and each chill that runs out adds
    /// 0.33 to it.
    /// </summary>
    public float dmgModifierForEnemy;


    private void Awake()
    {
        // Awake sets 65 hit points and a full slider before any Start runs, so the health bar
        // begins at its maximum.
        hitPoints = 65;
        slider.maxValue = hitPoints;
        slider.value = hitPoints;
        targetPosition.Set(0, 0, 0);
        me = gameObject;
    }

    void Start()
    {
        chillCount = 0;
        this.dmgModifierForEnemy = 1;
        // The prefab needs children at HPBar/StatusEffects/dot and HPBar/StatusEffects/chill. Find
        // returns null for a missing path, and reading .gameObject from it throws.
        Transform dotTransform = transform.Find("HPBar/StatusEffects/dot");
        dotGameObject = dotTransform.gameObject;
        Transform chillTransform = transform.Find("HPBar/StatusEffects/chill");
        chillGameObject = chillTransform.gameObject;
        rb = GetComponentInChildren<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        this.enemySpawn = GameObject.Find("SpawnpointEnemy");
        Transform enemySpawnPointTransform = this.enemySpawn.GetComponent<Transform>();
        // Only x and y come from the SpawnpointEnemy object; z is forced to 0.
        this.enemySpawnPoint.Set(
                enemySpawnPointTransform.transform.position.x,
                enemySpawnPointTransform.transform.position.y,
                0
            );
        // The first PlayerCombat-tagged object found. OnHit reads its nextHitCrit until OnBashHit
        // replaces it with the actual target.
        this.playerCombat = GameObject.FindGameObjectWithTag("PlayerCombat").GetComponent<PlayerCombat>();
    }

    public void StartAttack()
    {
        // An ice wall uses up the whole turn: the enemy does not move, and enemyTurn is set back
        // to false at once.
        enemyTurn = true;
        GameObject iceWall = GameObject.Find("IceWallPrefab(Clone)");
        if (iceWall != null)
        {
            enemyTurn = false;
            Destroy(iceWall);
        }
        else
        {
            SelectTarget();
        }

    }

    void FixedUpdate()
    {
        this.currentPosition = transform.position;
        // Clears input axes on each physics step of the enemy's turn so that held player input has
        // no effect.
        if (enemyTurn) Input.ResetInputAxes();

        if (bleedCount > 0)
        {
            dotGameObject.SetActive(true);
        }
        else
        {
            dotGameObject.SetActive(false);
        }

        if (chillCount > 0)
        {
            chillGameObject.SetActive(true);
        }
        else
        {
            chillGameObject.SetActive(false);
        }
    }

    private void SelectTarget()
    {
        // Chooses the closest object by straight-line distance. The strict < keeps the first one
        // found when two are equally close.
        GameObject[] playerCombats = GameObject.FindGameObjectsWithTag("PlayerCombat");

        if (playerCombats.Length > 0)
        {
            float closestDistance = Mathf.Infinity;
            GameObject closestPlayer = null;

            foreach (GameObject playerObj in playerCombats)
            {
                float distance = Vector3.Distance(transform.position, playerObj.transform.position);

                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPlayer = playerObj;
                }
            }

            if (closestPlayer != null)
            {
                this.targetPlayer = closestPlayer;
                Debug.Log("Selected target: " + targetPlayer.name);
                // Stands one unit to the right of the target at z -0.3. Example: a target at (2,
                // 1) gives a destination of (3, 1, -0.3).
                this.targetPosition.Set(
                    targetPlayer.transform.position.x + 1,
                    targetPlayer.transform.position.y,
                    -0.3f
                );
                MoveToMelee();
            }
        }
        else
        {
            // With no player found, no move starts and enemyTurn stays true.
            Debug.Log("No enemy target found.");
        }
    }

    public void MoveToMelee()
    {
        StartCoroutine(MoveToAttack(this.me.transform, 0f));
    }

    /// <summary>
    /// t is elapsed/0.7. The last frame can push t past 1, but Vector3.Lerp clamps it, so the move
    /// ends exactly on targetPosition.
    /// </summary>
    IEnumerator MoveToAttack(Transform enemyTransform, float delay)
    {
        yield return new WaitForSeconds(delay);

        float elapsedTime = 0f;
        float totalTime = 0.7f;

        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / totalTime;
            enemyTransform.position = Vector3.Lerp(this.currentPosition,
                                                   this.targetPosition,
                                                   t);

            yield return null;
        }
        // Attacks only once the enemy is within 0.15 units of the target, and hasAttacked blocks a
        // second roll until BackToStartingState clears it.
        if (Vector3.Distance(currentPosition, targetPosition) < 0.15f)
        {
            if (!hasAttacked)
            {
                // Range with int bounds excludes the upper bound, so attackRoll is 0 or 1: a
                // 16-damage strike or an 8-damage kick, each half the time.
                int attackRoll = UnityEngine.Random.Range(0, 2);
                if( attackRoll == 0)
                {
                    animator.SetTrigger("attack");
                    damageValue = 16;
                    hasAttacked = true;
                    hasLeftStart = true;
                }
                else
                {
                    animator.SetTrigger("kick");
                    damageValue = 8;
                    hasAttacked = true;
                    hasLeftStart = true;

                }


            }

        }
    }


    void OnBashHit()
    {
        this.playerCombat = targetPlayer.GetComponent<PlayerCombat>();
        // Example: a 16-damage strike with a modifier of 1.33 sends 21.28 to the target.
        float damageValue = this.damageValue * this.dmgModifierForEnemy;
        Debug.Log(this.dmgModifierForEnemy);
        playerCombat.GetDamage(damageValue);
        playerCombat.blocked = false;
    }

    public void OnAttackEnd()
    {
        // Order: start the glide home, reset flags and facing, then tick status effects. A bleed
        // tick here can therefore kill the enemy right after its attack.
        MoveCharacterBack();
        BackToStartingState();
        PeriodicalDmg();
    }

    private void MoveCharacterBack()
    {
        // Reads the spawn point again so that the return trip uses its current position.
        this.enemySpawn = GameObject.Find("SpawnpointEnemy");
        Transform enemySpawnPointTransform = this.enemySpawn.GetComponent<Transform>();
        this.enemySpawnPoint.Set(
                enemySpawnPointTransform.transform.position.x,
                enemySpawnPointTransform.transform.position.y,
                0
            );
        this.targetPosition = this.enemySpawnPoint;
        StartCoroutine(MoveCharacterBackToStartingSpot(this.me.transform, 0f));
            
    }

    private void BackToStartingState()
    {
        Debug.Log("StartingStateEnemy");
        // Resets to facing left. The return coroutine can flip it to face right after the glide
        // ends.
        transform.localScale = new Vector3(-0.4f,0.4f,1);
        rb.velocity = Vector3.zero;
        hasAttacked = false;   // Reset the flag 
        hasLeftStart = false;  // Reset the flag
        enemyTurn = false;


    }

    IEnumerator MoveCharacterBackToStartingSpot(Transform enemyTransform, float delay)
    {
        yield return new WaitForSeconds(delay);

        float elapsedTime = 0f;
        float totalTime = 1f;

        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / totalTime;
            enemyTransform.position = Vector3.Lerp(this.currentPosition,
                                                   this.targetPosition,
                                                   t);

            yield return null;
        }
        // Faces right (positive x scale) only when the spawn point lies to the right of the last
        // recorded position.
        Vector3 direction = this.targetPosition - this.currentPosition;
        if (direction.x > 0)
        {
            transform.localScale = new Vector3(0.4f, 0.4f, 1);
        }
    }

    /// <summary>
    /// Hit points are not clamped and can go negative. Example: 65 − 99 = −34, which triggers
    /// enemyDeath.
    /// </summary>
    public void GetDamage(int damageValue)
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        animator.SetTrigger("getHit");
        lastDamage = damageValue;
        hitPoints -= damageValue;
        slider.value = hitPoints;


        if (hitPoints > 0)
        {

        }
        else
        {
            enemyDeath();
        }
    }

    /// <summary>
    /// Only starts the death animation; the object stays until OnDeath destroys it.
    /// </summary>
    void enemyDeath()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("getDeadlyHit");
        chilled = false;
    }

    private void OnDeath()
    {
        Destroy(this.gameObject);
    }

    public void OnHit()
    {
        // The text appears up to 3 units either side of the enemy, 0.5 units above it.
        float randomX = UnityEngine.Random.Range(-3f, 3f);
        Vector3 spawnPosition = this.transform.position + new Vector3(randomX, 0.5f, 0f);
        // The crit flag is cleared only when the crit prefab has a TMP_Text, so a prefab without
        // one leaves the next hit marked as a crit too.
        if (this.playerCombat.nextHitCrit)
        {
            GameObject floatingCritText = Instantiate(floatingCritTextPrefab, spawnPosition, Quaternion.identity);
            TMP_Text floatingCritTextComponent = floatingCritText.GetComponent<TMP_Text>();
            if (floatingCritTextComponent != null)
            {
                // Set the text
                string text = this.lastDamage.ToString();
                floatingCritTextComponent.SetText(text);

                Destroy(floatingCritText, 1.4f);

                this.playerCombat.nextHitCrit = false;
            }
        }
        else
        {
            GameObject floatingCombatText = Instantiate(floatingCombatTextPrefab, spawnPosition, Quaternion.identity);
            TMP_Text floatingCombatTextComponent = floatingCombatText.GetComponent<TMP_Text>();
            if (floatingCombatTextComponent != null)
            {
                // Set the text
                string text = this.lastDamage.ToString();
                floatingCombatTextComponent.SetText(text);

                Destroy(floatingCombatText, 1.4f);
            }
        }
        GameObject bloodSplash = Instantiate(this.bloodCFX, this.transform.position, Quaternion.identity);
        ParticleSystem bloodSplashParticleSystem = bloodSplash.GetComponent<ParticleSystem>();
        bloodSplashParticleSystem.Play();

        GameObject hitParticle = Instantiate(this.hitCFX, this.transform.position, Quaternion.identity);
        ParticleSystem hitParticleSystem = hitParticle.GetComponent<ParticleSystem>();
        hitParticleSystem.Play();
    }

    public void PeriodicalDmg()
    {
        // Bleed always costs 3: RoundToInt(3f) is 3. Writing 3 into the melee damage field is
        // harmless, because MoveToAttack sets that field again before the next hit.
        if (this.bleedCount > 0)
        {
            rb = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();
            animator.SetTrigger("getHit");
            this.damageValue = 3f;
            hitPoints -= Mathf.RoundToInt(damageValue);
            slider.value = hitPoints;
            if (hitPoints > 0) {
            }
            else
            {
                this.enemyDeath();
            }
            this.bleedCount -= 1;
        }
        this.chillCount = this.chillCount - 1;
        if (this.chillCount == 0)
        {
            this.dmgModifierForEnemy += 0.33f;
            this.chilled = false;
        }
    }
}
