/*
 * Drives the player in a turn-based card battle: walking to a foe and back, throwing ice daggers,
 * taking shielded damage, poison ticks and an ice wall. HP, max HP and shield live in PlayerPrefs
 * under "HP", "maxHP" and "shield". GetDamage and GetShield write them, and FixedUpdate reads them
 * back into fields and the HUD while combatStarted is true. A melee move needs SelectTarget first,
 * which fills targetEnemies, targetEnemy and targetPosition. MoveCharacterToMelee then lerps there
 * and fires an animation trigger, OnAttackEnd walks back, and FixedUpdate restores the idle state
 * once the player stands on the spawn point; targetPosition is the one destination shared by
 * walking and dagger flight.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerCombat : MonoBehaviour
{

    //Standard
    Rigidbody2D rb;
    /// <summary>
    /// Filled by SelectTarget with every "Enemy" object and then every "RangedEnemy" object;
    /// AfterAxeStrike reads it, so it is null until SelectTarget has run once.
    /// </summary>
    GameObject[] targetEnemies;
    /// <summary>
    /// The foe a melee hit lands on; SelectTarget, AfterAxeStrike and DaggerThrow each overwrite
    /// it.
    /// </summary>
    GameObject targetEnemy;
    GameObject targetRangedEnemy;
    public float moveSpeed = 10f;
    public Material highlightedMaterial;
    /// <summary>
    /// Set by DaggerThrow or by a click in Update; the dagger coroutine waits until it is non-null.
    /// </summary>
    public GameObject selectedTarget;
    public Material standardMaterial;
    /// <summary>
    /// True while both foes are highlighted and Update is listening for a click.
    /// </summary>
    private bool selectionIsOpen = false;
    bool isMoving = false;
    bool hasAttacked = false;
    /// <summary>
    /// Set when the walk back starts; FixedUpdate uses it to tell the end of the return trip from
    /// standing at the spawn point before attacking.
    /// </summary>
    bool hasLeftStart = false;
    GameObject playerSpawn;
    Animator animator;
    public int hitPoints;
    /// <summary>
    /// Damage held from the melee arrival until OnAttackHit applies it.
    /// </summary>
    int damageValue = 0;
    /// <summary>
    /// Amount shown by OnHit's floating text; GetDamage stores the damage left after shield here.
    /// </summary>
    int lastDamage = 0;
    GameObject HPBar;
    public Slider slider;
    public GameObject floatingCombatTextPrefab;
    /// <summary>
    /// Refreshed every FixedUpdate and used as the lerp start, so each frame's move starts from the
    /// latest physics-step position rather than a fixed departure point.
    /// </summary>
    public Vector3 currentPlayerPosition;
    public Vector3 targetPosition;
    public Vector3 playerSpawnPoint;
    public GameObject iceDagger;

    //proficiency
    public GameObject iceWallprefab;
    public GameObject mightyIceStrike;
    /// <summary>
    /// While true, FixedUpdate disables every DragAndDrop card each physics step; IceWall sets it.
    /// </summary>
    public bool blocked = false;
    private GameObject spawnedWall;

    //situation
    public bool combatStarted = false;
    /// <summary>
    /// Field copy of the "shield" PlayerPrefs value; FixedUpdate overwrites it during combat, so a
    /// change only lasts if it is also written to PlayerPrefs.
    /// </summary>
    public int shieldAmount = 0;
    private GameObject handPanel;
    public int actionPoints;
    private GameObject player;
    private TMPro.TextMeshProUGUI HPinNumbers;
    

    //combos & equipment
    public bool nextHitCrit;

    //status effects
    private Camera mainCamera;
    /// <summary>
    /// Remaining poison ticks; each PeriodicalDmg call with a positive count deals 5 and lowers it
    /// by one.
    /// </summary>
    public int poisonCount;
    [SerializeField]
    private GameObject dot;
    [SerializeField]
    private GameObject poison;
    [SerializeField]
    private GameObject vulnerable;
    [SerializeField]
    private GameObject burning;
    [SerializeField]
    private GameObject chill;
    [SerializeField]
    private GameObject buff;
    


    /// <summary>
    /// Caches components and the spawn point with z forced to 0, the same z that MoveCharacterBack
    /// gives targetPosition, so the equality check in FixedUpdate can match. A missing
    /// "SpawnpointPlayer" object makes the GetComponent call throw.
    /// </summary>
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        player = gameObject;
        targetPosition = new Vector3();
        playerSpawnPoint = new Vector3();
        playerSpawn = GameObject.Find("SpawnpointPlayer");
        Transform spawnPointTransform = playerSpawn.GetComponent<Transform>();
        playerSpawnPoint.Set(spawnPointTransform.transform.position.x, spawnPointTransform.transform.position.y, 0);
        // FixedUpdate shows this number in the "APContainer" text during combat.
        actionPoints = 5;

        selectionIsOpen = false;
        nextHitCrit = false;
    }

    /// <summary>
    /// Polls each physics step: poison icon and green HP fill, card dragging on or off by blocked,
    /// the idle reset after a return walk, and the combat HUD.
    /// </summary>
    private void FixedUpdate()
    {
        currentPlayerPosition = transform.position;
        if (poisonCount > 0)
        {
            poison.SetActive(true);
            GameObject hpfill = GameObject.Find("PlayerHPBar/Fill");
            if (hpfill != null) 
            {
                Image fillimage = hpfill.GetComponent<Image>();
                // The fill stays green until PeriodicalDmg turns it white once poisonCount reaches
                // zero.
                fillimage.color = Color.green;
            }
                
        }
        else
        {
            poison.SetActive(false);
        }
        if (blocked == true)
        {
            DragAndDrop[] handCards = FindObjectsOfType<DragAndDrop>();
            foreach (DragAndDrop handCard in handCards)
            {
                handCard.enabled = false;
            }
        }
        else
        {
            DragAndDrop[] handCards = Object.FindObjectsOfType<DragAndDrop>();
            foreach (DragAndDrop handCard in handCards)
            {
                handCard.enabled = true;
            }
        }
        // Unity's Vector3 == tolerates tiny differences, and the last lerp frame lands exactly on
        // targetPosition because Lerp clamps t to 1, so the return walk ends here.
        if (hasLeftStart == true && currentPlayerPosition == playerSpawnPoint)
        {
            BackToStartingState();
        }
       
        //wird im Combat ausgefuehrt
        if (combatStarted == true)
        {
            GameObject actionPointDisplay = GameObject.Find("APContainer");
            TMPro.TextMeshProUGUI actionpoints = actionPointDisplay.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            actionpoints.text = actionPoints.ToString();

            // Reading HP and shield from PlayerPrefs each step keeps the fields and HUD in line
            // with what GetDamage and GetShield wrote.
            shieldAmount = PlayerPrefs.GetInt("shield");
            GameObject shield = GameObject.Find("PlayerHPBar");
            TMPro.TextMeshProUGUI shieldAmountDisplay = shield.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            shieldAmountDisplay.text = shieldAmount.ToString();

            HPinNumbers = GameObject.Find("PlayerHPBar/inNumbers").GetComponent<TMPro.TextMeshProUGUI>();
            HPinNumbers.enabled = true;
            hitPoints = PlayerPrefs.GetInt("HP");
            // Shown as current over maximum, for example "37 / 50".
            HPinNumbers.text = PlayerPrefs.GetInt("HP").ToString() + " / " + PlayerPrefs.GetInt("maxHP").ToString();
        }
        
}

    // With both foes highlighted for the ice shards, a tap on one of them chooses it.
    void Update()
    {
        if (selectionIsOpen && Input.GetMouseButtonDown(0))
        {
            Vector2 mousePosition2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-direction ray acts as a point test at the cursor; only colliders tagged Enemy
            // or RangedEnemy are taken.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition2D, Vector2.zero, 10f);
            if (hit.collider != null && (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("RangedEnemy")))
            {
                selectedTarget = hit.collider.gameObject;
                // The 1.3 lift aims daggers above the foe's pivot, the same offset DaggerThrow
                // uses when it picks a lone foe itself.
                targetPosition.Set(selectedTarget.transform.position.x, selectedTarget.transform.position.y + 1.3f, 0);
            }
        }
    }

    /// <summary>
    /// Picks the nearest foe of either tag by straight distance, and on a tie the first one found
    /// stays; the stand point is 1 unit left of it. With no foes it only logs, leaving targetEnemy
    /// and targetPosition as they were while targetEnemies becomes empty.
    /// </summary>
    public void SelectTarget()
    {
        targetEnemies = GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("RangedEnemy")).ToArray();
        if (targetEnemies.Length != 0)
        {
            var closestDistance = float.PositiveInfinity;
            GameObject closestEnemy = null;
            foreach (GameObject enemy in targetEnemies)
            {
                float actualDistance = Vector3.Distance(transform.position, enemy.transform.position);
                if (actualDistance < closestDistance)
                {
                    closestDistance = actualDistance;
                    closestEnemy = enemy;
                }
            }
            if (closestEnemy != null)
            {
                targetEnemy = closestEnemy;
                targetPosition.Set(targetEnemy.transform.position.x - 1, targetEnemy.transform.position.y, 0);
            }
        }
        else
        {
            Debug.Log("No enemy target found.");
        }
    }

    /// <summary>
    /// Starts the walk to targetPosition, so SelectTarget or AfterAxeStrike must set it first. The
    /// local MoveCharacter hides the class-level one and adds the arrival step that plays the
    /// attack.
    /// </summary>
    public void MoveCharacterToMelee(int dmg, string animationTrigger)
    {

        StartCoroutine(MoveCharacter(player.transform, 0f));


        IEnumerator MoveCharacter(Transform playerTransform, float delay)
        {
            yield return new WaitForSeconds(delay);
            // Example: at 60 frames per second, with deltaTime about 0.0167, the walk takes about
            // 42 frames; the last step pushes t past 1, which Lerp clamps to the target.
            float journeyTime = 0.7f;
            float timeSinceStarted = 0f;
            float percentageComplete;
            while (timeSinceStarted < journeyTime)
            {
                timeSinceStarted += Time.deltaTime;
                percentageComplete = timeSinceStarted / journeyTime;
                playerTransform.position = Vector3.Lerp(currentPlayerPosition, targetPosition, percentageComplete);
                yield return null;
            }
            //if on position to attack -> trigger attack anim
            if (Vector3.Distance(transform.position, targetPosition) < 0.15f)
            {
                isMoving = false;
                animator.SetBool("isMoving", isMoving);
                rb.velocity = Vector3.zero;
                // hasAttacked limits the attack to one per trip until BackToStartingState or
                // AfterAxeStrike clears it.
                if (!isMoving && !hasAttacked)
                {
                    animator.SetTrigger(animationTrigger);
                    hasAttacked = true;
                    // Stored rather than dealt here; OnAttackHit applies it later.
                    damageValue = dmg;
                }
            }
        }
    }

    /// <summary>
    /// Applies damageValue from the last melee arrival to targetEnemy through whichever enemy
    /// component its tag matches; a matching tag without that component does nothing. AxeStrikeFX
    /// calls it too.
    /// </summary>
    void OnAttackHit()
    {
        if (targetEnemy.CompareTag("Enemy"))
        {
            CombatEnemy melee = targetEnemy.GetComponent<CombatEnemy>();
            
            if (melee != null)
            {
                Debug.Log(damageValue.ToString() + "auf den Melee");
                melee.GetDamage(damageValue);
            }
        }
        if (targetEnemy.CompareTag("RangedEnemy"))
        {
            CombatRangedEnemy range = targetEnemy.GetComponent<CombatRangedEnemy>();
            if (range != null)
            {
                Debug.Log(damageValue.ToString() + "auf den Ranged");
                range.GetDamage(damageValue);
            }
                
        }
    }

    /// <summary>
    /// Marks the return trip so FixedUpdate resets state once the player reaches the spawn point.
    /// </summary>
    public void OnAttackEnd()
    {
        hasLeftStart = true;
        MoveCharacterBack();
    }

    /// <summary>
    /// Re-reads the spawn point each time and faces the sprite left with a negative x scale when
    /// the spawn lies to the left; BackToStartingState turns it back.
    /// </summary>
    void MoveCharacterBack()
    {

        isMoving = true;
        animator.SetBool("isMoving", isMoving);

        playerSpawn = GameObject.Find("SpawnpointPlayer");
        Transform spawnPointTransform = playerSpawn.GetComponent<Transform>();
        targetPosition.Set(spawnPointTransform.transform.position.x, spawnPointTransform.transform.position.y, 0);
        StartCoroutine(MoveCharacter(player.transform, 0f));
        //if character moves
        if ((targetPosition - currentPlayerPosition).x <0)
        {          
            transform.localScale = new Vector3(-0.4f, 0.4f, 1f);
          }

    }

    /// <summary>
    /// Same 0.7-second lerp as in MoveCharacterToMelee but with no arrival step; MoveCharacterBack
    /// uses it for the walk back.
    /// </summary>
    IEnumerator MoveCharacter(Transform playerTransform, float delay)
    {
        yield return new WaitForSeconds(delay);
        float journeyTime = 0.7f;
        float timeSinceStarted = 0f;
        float percentageComplete;
        while (timeSinceStarted < journeyTime)
        {
            timeSinceStarted += Time.deltaTime;
            percentageComplete = timeSinceStarted / journeyTime;
            playerTransform.position = Vector3.Lerp(currentPlayerPosition, targetPosition, percentageComplete);
            yield return null;
        }
    }

    /// <summary>
    /// Undoes a trip: right-facing scale, no velocity, and cleared flags so the next melee arrival
    /// can trigger its attack again.
    /// </summary>
    void BackToStartingState()
    {
        transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        rb.velocity = Vector3.zero; 
        isMoving = false;
        hasAttacked = false;
        hasLeftStart = false;
        animator.SetBool("isMoving", isMoving);
    }

    //wenn normaler enemy den Spieler angreift
    public void GetDamage(float damageValue)
    {
        float damageValueThrough = damageValue;
        //shield rechnung
        if (shieldAmount > 0)
        {
            // Each shield point soaks 3 damage. Example: 10 damage with shield 5 gives 10 - 15 =
            // -5, shield becomes |round(-5/3)| = 2 and nothing passes; 10 damage with shield 2
            // lets 4 through and leaves shield 0.
            damageValueThrough = damageValueThrough - shieldAmount*3;

            if (damageValueThrough < 0)
            {
                shieldAmount = System.Math.Abs((int)System.Math.Round(damageValueThrough/3d));
                PlayerPrefs.SetInt("shield", shieldAmount);
                damageValueThrough = 0;
            }
            else
            {
                shieldAmount = 0;
                PlayerPrefs.SetInt("shield", shieldAmount);
            }
        }

        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        animator.SetTrigger("getHit");
        // This rounded, post-shield amount is what OnHit shows.
        lastDamage = Mathf.RoundToInt(damageValueThrough);
        // HP comes from PlayerPrefs, not the field, and is saved right after subtracting.
        hitPoints = PlayerPrefs.GetInt("HP");
        hitPoints -= lastDamage;
        PlayerPrefs.SetInt("HP", hitPoints);
        PlayerPrefs.Save();
        HPBar = GameObject.Find("PlayerHPBar");
        if (HPBar != null)
        {
            slider = HPBar.GetComponent<Slider>();
        }
        else
        {
            Debug.Log("no Slider");
        }
        // If "PlayerHPBar" is not found, the previously assigned slider is updated instead.
        slider.value = hitPoints;
        // At zero or below the HUD refresh stops and the scene is unloaded after 1.5 seconds.
        if (hitPoints <= 0)
        {
            combatStarted = false;
            StartCoroutine(WaitAndLoadScene(1.5f));
        }
    }

    /// <summary>
    /// Waits, then unloads the scene at build index 3.
    /// </summary>
    IEnumerator WaitAndLoadScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.UnloadSceneAsync(3);
    }

    //schild in die hp addieren
    public void GetShield(int amount)
    {
        lastDamage = damageValue;
        // Starts from the stored value so repeated calls add up; FixedUpdate then shows the new
        // total.
        shieldAmount = PlayerPrefs.GetInt("shield");
        shieldAmount += amount;
        PlayerPrefs.SetInt("shield", shieldAmount);
    }

    //combat text for the player
    public void OnHit()
    {
        // Create a temporary floating combat text instance with a random offset and destroy the dummy in 1.4 seconds.
        float sideOffset = UnityEngine.Random.Range(-1f, 1f);
        Vector3 combatTextOffset = transform.position + new Vector3(sideOffset, 0, 0);
        GameObject floatingCombatTextInstance = Instantiate(floatingCombatTextPrefab, combatTextOffset, Quaternion.identity);
        TMPro.TMP_Text smallText = floatingCombatTextInstance.GetComponent<TMPro.TMP_Text>();

        if (smallText != null)
        {
            // Shows lastDamage, so the number matches the most recent GetDamage call.
            string textDisplayed = lastDamage.ToString();
            smallText.SetText(textDisplayed);
            // The instance is destroyed on a timer only when it has a text component.
            Destroy(floatingCombatTextInstance, 1.4f);
        }
        // Needs an object named "CombatUI" carrying ScreenshakeAndFlash.
        ScreenshakeAndFlash combatUI = GameObject.Find("CombatUI").GetComponent<ScreenshakeAndFlash>();
        combatUI.ShakeAndFlash();

    }

    //Dagger spawn and throw 

    public void DaggerThrow(int damageValue)
    {
        // Clearing the target makes the OnClick coroutine wait for a fresh choice.
        selectedTarget = null;
        float randomYOffset = UnityEngine.Random.Range(0.7f, 1.3f);
        var setOffPoint = new Vector3(transform.position.x + 1, transform.position.y + randomYOffset, 0);
        GameObject dagger1 = Instantiate(iceDagger, setOffPoint, Quaternion.identity);
        // Both daggers start at the same point; the second waits 0.9 seconds before flying.
        GameObject dagger2 = Instantiate(iceDagger, setOffPoint, Quaternion.identity);
        // Only the first object found with each tag is considered.
        targetRangedEnemy = GameObject.FindGameObjectWithTag("RangedEnemy");
        targetEnemy = GameObject.FindGameObjectWithTag("Enemy");
        //wenn ich zwei hab
        if (targetEnemy != null && targetRangedEnemy != null)
        {
            // With one foe of each tag the player chooses: both get highlightedMaterial and Update
            // takes the click.
            selectionIsOpen = true;

            Renderer[] meleeRenderers = targetEnemy.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in meleeRenderers)
            {
                renderer.material = highlightedMaterial;
            }

            Renderer[] rangedRenderers = targetRangedEnemy.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in rangedRenderers)
            {
                renderer.material = highlightedMaterial;
            }
        }
        //wenn es nur einen gibt
        else
        {
            if (targetEnemy != null)
            {
                targetPosition.Set(targetEnemy.transform.position.x, targetEnemy.transform.position.y + 1.3f, 0);
                selectedTarget = targetEnemy;   
            }
            else if (targetRangedEnemy != null)
            {
                targetPosition.Set(targetRangedEnemy.transform.position.x, targetRangedEnemy.transform.position.y + 1.3f, 0);
                selectedTarget = targetRangedEnemy;
            }
        }
        // With no foe of either tag, selectedTarget stays null and this coroutine keeps waiting.
        StartCoroutine(OnClick());

        IEnumerator OnClick()
        {
            yield return new WaitUntil(() => selectedTarget != null);
            // Restoring materials also closes selection, so clicks after the choice no longer
            // change selectedTarget.
            if (selectionIsOpen == true)
            {
                ResetTargetMaterial();
            }

            StartCoroutine(MoveDagger(dagger1.transform, 0f));
            StartCoroutine(MoveDagger(dagger2.transform, 0.9f));
        }

        // Each dagger flies for 0.3 seconds from setOffPoint toward targetPosition, which is read
        // every frame; on arrival it is destroyed and deals damageValue. With two daggers a foe
        // takes damageValue twice, and its bleedCount is set, not added, to 2.
        IEnumerator MoveDagger(Transform daggerTransform, float delay)
        {
            yield return new WaitForSeconds(delay);
            float journeyTime = 0.3f;
            float timeSinceStarted = 0f;
            float percentageComplete;
            while (timeSinceStarted < journeyTime)
            {
                timeSinceStarted += Time.deltaTime;
                percentageComplete = timeSinceStarted / journeyTime;
                daggerTransform.position = Vector3.Lerp(setOffPoint, targetPosition, percentageComplete);
                yield return null;
            }
            if (Vector3.Distance(daggerTransform.position, targetPosition) < 0.15f)
            {
                //damage und darstellung erstmal aneinander triggern, es kann immer nur ein enemy angewaehlt werden
                Destroy(daggerTransform.gameObject);


                if (selectedTarget.CompareTag("Enemy"))
                {
                    CombatEnemy melee = selectedTarget.GetComponent<CombatEnemy>();

                    melee.GetDamage(damageValue);
                    melee.bleedCount = 2;
                }
                if (selectedTarget.CompareTag("RangedEnemy"))
                {
                    CombatRangedEnemy range = targetRangedEnemy.GetComponent<CombatRangedEnemy>();

                    range.GetDamage(damageValue);
                    range.bleedCount = 2;
                }
            }
        }
    }



    /// <summary>
    /// Highlights both foes and opens selection like the two-foe branch of DaggerThrow; targetEnemy
    /// and targetRangedEnemy must both be non-null.
    /// </summary>
    void ChooseTarget()
    {
        selectionIsOpen = true;

        Renderer[] meleeRenderers = targetEnemy.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in meleeRenderers)
        {
            renderer.material = highlightedMaterial;
        }

        Renderer[] rangedRenderers = targetRangedEnemy.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in rangedRenderers)
        {
            renderer.material = highlightedMaterial;
        }
    }

    /// <summary>
    /// Puts standardMaterial back on both foes and closes selection; it needs both references set,
    /// as they are when DaggerThrow opened selection.
    /// </summary>
    void ResetTargetMaterial()
    {
        Renderer[] meleeRenderers = targetEnemy.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in meleeRenderers)
        {
            renderer.material = standardMaterial;
        }

        Renderer[] rangedRenderers = targetRangedEnemy.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in rangedRenderers)
        {
            renderer.material = standardMaterial;
        }
        selectionIsOpen = false;
    }

    //Combo

    private void AxeStrikeFX()
    {
        // Damage is applied first, then the effect is spawned 1 unit right and 0.5 up.
        OnAttackHit();
        var setOffPoint = new Vector3(transform.position.x + 1, transform.position.y + 0.5f, 0);
        GameObject axeStrikeFXGO = Instantiate(mightyIceStrike, setOffPoint, Quaternion.identity);
        //play the wonderful axestrike visuals
        ParticleSystem axeStrikeFX = axeStrikeFXGO.GetComponent<ParticleSystem>();
        axeStrikeFX.Play();
    }

    private void AfterAxeStrike()
    {
        // With one foe or fewer found by the last SelectTarget, the combo ends and the hero walks
        // back. Otherwise it chains a second strike for 10 damage at the other foe.
        if (targetEnemies.Length <= 1)
        {
            hasLeftStart = true;
            MoveCharacterBack();
        }
        else
        {
            //attack the other enemy if there is one
            hasLeftStart = true;
            // First takes the earliest entry that is not the current foe; melee-tagged foes come
            // before ranged ones in the array.
            var otherEnemy = targetEnemies.First(enemy => enemy != targetEnemy);
            targetEnemy = otherEnemy;
            targetPosition.Set(targetEnemy.transform.position.x - 1, targetEnemy.transform.position.y, 0);
            // Cleared so the arrival step can trigger "axeSecond".
            hasAttacked = false;
            MoveCharacterToMelee(10, "axeSecond");
        }
    }

    //block

    public void IceWall()
    {
        //show it on the field
        var setOffPoint = new Vector3(transform.position.x + 3, transform.position.y, 0);
        // Placed 3 units right of the player; setting blocked makes FixedUpdate disable card
        // dragging from the next physics step on.
        GameObject wall = Instantiate(iceWallprefab, setOffPoint, Quaternion.identity);
        blocked = true;
    }

    /// <summary>
    /// Example: with poisonCount 3, three calls deal 5 each, less shield, and a fourth call turns
    /// the HP fill back to white.
    /// </summary>
    public void PeriodicalDmg()
    {
        if (poisonCount > 0)
        {
            animator = GetComponent<Animator>();
            animator.SetTrigger("getHit");
            // GetDamage subtracts the 5 after shield, saves HP, sets the slider and ends the
            // battle at zero.
            GetDamage(5);

            poisonCount--;
        }
        else
        {
            var hpfill = GameObject.Find("PlayerHPBar/Fill").GetComponent<Image>();
            hpfill.color = Color.white;
        }

    }

}
