using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Runs one archer enemy's turn. StartAttack either uses up the turn destroying an ice wall, or
/// picks the nearest PlayerCombat-tagged object and starts the shooting animation. ArrowFly,
/// OnRangedAttackEnd and OnDeath are not called from this class. ArrowFly spawns a plain or poison
/// arrow and glides it to the target in 0.4 seconds, dealing 10 damage and, for a poison arrow,
/// setting the target's poisonCount to 2. OnRangedAttackEnd clears the target's block, ends the
/// turn and ticks bleed and chill. A chill that runs out raises the dmgMod value stored in
/// PlayerPrefs.
/// </summary>
public class CombatRangedEnemy : MonoBehaviour
{
    Rigidbody2D rb;
    Animator animator;
    public GameObject floatingCombatTextPrefab; // Reference to the floating text prefab
    public GameObject floatingCritTextPrefab; // Reference to the floating crit text prefab
    public GameObject bloodCFX;
    public GameObject hitCFX;
    /// <summary>
    /// Holds the amount from the most recent GetDamage call, which OnHit shows as floating text.
    /// </summary>
    private int lastDamage = 0;
    private bool hasAttacked = false; // Track if the enemy has attacked

    /// <summary>
    /// Turns of bleed left. Each PeriodicalDmg call with a positive count costs 3 hit points and
    /// uses up one turn.
    /// </summary>
    public int bleedCount = 0;
    /// <summary>
    /// Turns of chill left. It is lowered on every PeriodicalDmg call, so it passes through 0 only
    /// once per chill and then goes negative.
    /// </summary>
    public int chillCount = 0;


    private bool enemyTurn = false;
    private float damageValue = 0;
    public int hitPoints;
    public Slider slider;
    private GameObject targetPlayer;
    private Vector3 targetPosition;
    public Vector3 currentPosition;
    public GameObject arrow;
    public GameObject poisonArrow;
    public GameObject HPBar;
    private GameObject dotGameObject;
    private GameObject chillGameObject;

    private float dmgModifier;

    PlayerCombat playerCombat;


    private GameObject me;
    private GameObject enemySpawn;
    public Vector3 enemySpawnPoint;



    private void Awake()
    {
        // Starts at 40 hit points with a full slider, set in Awake so the bar is correct before
        // any Start runs.
        hitPoints = 40;
        slider.maxValue = hitPoints;
        slider.value = hitPoints;
        targetPosition.Set(0, 0, 0);
        me = gameObject;
    }

    void Start()
    {
        // The prefab needs children at HPBar/StatusEffects/dot and HPBar/StatusEffects/chill; a
        // missing path makes Find return null and this line throw.
        Transform dotTransform = transform.Find("HPBar/StatusEffects/dot");
        dotGameObject = dotTransform.gameObject;
        Transform chillTransform = transform.Find("HPBar/StatusEffects/chill");
        chillGameObject = chillTransform.gameObject;
        // Unlike the melee enemy, rb and animator come from this object itself, not from its
        // children.
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // The first PlayerCombat-tagged object found. OnHit reads its nextHitCrit until OnArrowHit
        // replaces it with the actual target.
        this.playerCombat = GameObject.FindGameObjectWithTag("PlayerCombat").GetComponent<PlayerCombat>();
    }



    public void StartAttack()
    {
        enemyTurn = true;
        GameObject iceWall = GameObject.Find("IceWallPrefab(Clone)");
        if (iceWall != null)
        {
            // An ice wall uses up the turn: no shot is fired, and enemyTurn is set back to false
            // at once.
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
        GameObject[] playerCombats = GameObject.FindGameObjectsWithTag("PlayerCombat");

        if (playerCombats.Length > 0)
        {
            float closestDistance = Mathf.Infinity;
            GameObject closestPlayer = null;

            // Nearest by straight-line distance; on a tie the first object found is kept.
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
                // This melee-style destination is replaced in ArrowFly before the arrow moves.
                this.targetPosition.Set(
                    targetPlayer.transform.position.x + 1,
                    targetPlayer.transform.position.y,
                    -0.3f
                );
                ShootArrow();
            }
        }
        else
        {
            Debug.Log("No enemy target found.");
        }
    }

    void ShootArrow()
    {
        animator.SetTrigger("shootArrow");
    }

    void ArrowFly()
    {
        // Random.Range(0, 2) returns 0 or 1, so each arrow type is chosen half the time.
        GameObject selectedArrow = UnityEngine.Random.Range(0, 2) == 0 ? arrow : poisonArrow;
        // The arrow starts one unit right of and one unit above the archer. This start point stays
        // fixed for the whole flight.
        Vector3 setOffPoint = new Vector3(this.transform.position.x + 1, this.transform.position.y + 1, 0);
        GameObject spawnedArrow = Instantiate(selectedArrow, setOffPoint, Quaternion.identity);
        // targetPlayer is the nearest hero, chosen in SelectTarget.
        if (targetPlayer != null)
        {
            // Aims 0.4 units above the target's position. With no target, targetPosition keeps its
            // previous value.
            this.targetPosition.Set(targetPlayer.transform.position.x, targetPlayer.transform.position.y + 0.4f, 0);

        }
        else
        {
            Debug.Log("No enemy target found.");
        }
        StartCoroutine(MoveArrowToPlayerCoroutine(spawnedArrow.transform, selectedArrow, setOffPoint, 0f));
    }

    IEnumerator MoveArrowToPlayerCoroutine(Transform arrowTransform, GameObject selectedArrow, Vector3 setOffPoint, float delay)
    {
        yield return new WaitForSeconds(delay);

        float elapsedTime = 0f;
        // t is elapsed/0.4. Lerp clamps t at 1, so the last frame puts the arrow exactly on
        // targetPosition.
        float totalTime = 0.4f;

        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / totalTime;
            arrowTransform.position = Vector3.Lerp(setOffPoint,
                                                   this.targetPosition,
                                                   t);

            yield return null;
        }
        // Damage and poison apply only if the arrow ends within 0.15 units of the aim point.
        // Otherwise the arrow object stays where it stopped.
        if (Vector3.Distance(arrowTransform.position, targetPosition) < 0.15f)
        {

            PlayerCombat player = this.targetPlayer.GetComponent<PlayerCombat>();
            UnityEngine.Object.Destroy(arrowTransform.gameObject);
            OnArrowHit();
            // selectedArrow is the prefab, not the spawned copy, so this compares the two prefabs'
            // names.
            if (selectedArrow.name == poisonArrow.name)
            {
                player.poisonCount = 2;
            }
            player = null;
        }
    }

    void OnArrowHit()
    {
        this.playerCombat = targetPlayer.GetComponent<PlayerCombat>();
        // Arrow damage is a flat 10, with no modifier applied.
        float damageValue = 10f;
        this.playerCombat.GetDamage(damageValue);
    }

    void OnRangedAttackEnd()
    {
        // StartCoroutine returns at the first yield, so the lines below run in the same frame, not
        // 2.5 seconds later.
        StartCoroutine(Wait(2.5f));

        // Needs targetPlayer to be set; it is null if SelectTarget never found a player.
        playerCombat = targetPlayer.GetComponent<PlayerCombat>();
        playerCombat.blocked = false;
        BackToStartingState();
        PeriodicalDmg();
    }

    IEnumerator Wait(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

    private void BackToStartingState()
    {
        Debug.Log("StartingState Ranged Enemy");
        hasAttacked = false;   // Reset the flag 
        enemyTurn = false;
    }

    /// <summary>
    /// Hit points are not clamped. Example: 40 − 99 = −59, which triggers enemyDeath.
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
    /// Only starts the death animation; OnDeath destroys the object afterwards.
    /// </summary>
    void enemyDeath()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("getDeadlyHit");
    }

    private void OnDeath()
    {
        Destroy(this.gameObject);
    }

    public void OnHit()
    {
        // The text appears up to 3 units either side of the archer, 0.5 units above it.
        float randomX = UnityEngine.Random.Range(-3f, 3f);
        Vector3 spawnPosition = this.transform.position + new Vector3(randomX, 0.5f, 0f);
        // The player's crit flag is cleared only when the crit prefab has a TMP_Text component.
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
        // A bleed tick costs 3 hit points and uses up one turn.
        if (this.bleedCount > 0)
        {
            rb = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();
            animator.SetTrigger("getHit");
            this.damageValue = 3f;
            hitPoints -= Mathf.RoundToInt(damageValue);
            slider.value = hitPoints;
            if (hitPoints > 0)
            {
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
            // PlayerPrefs.GetFloat returns 0 when the key is absent. Example: a first chill expiry
            // stores 0.33, and a second one stores 0.66. Save writes the value to disk straight
            // away.
            float dmgMod = PlayerPrefs.GetFloat("dmgMod");
            dmgMod += 0.33f;
            PlayerPrefs.SetFloat("dmgMod", dmgMod);
            PlayerPrefs.Save();
        }
    }
}
