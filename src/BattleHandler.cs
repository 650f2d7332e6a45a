/*
 * Sets up a battle scene and watches for its end. Start spawns the player, a melee enemy and, half
 * the time, a ranged enemy, while only the spawn UI is shown. StartCombat switches to the combat
 * UI and flags the PlayerCombat as started. EndTurn runs one enemy round and refills the player,
 * and checkTargets, polled every frame, ends the fight once no object tagged Enemy or RangedEnemy
 * is left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class BattleHandler : MonoBehaviour
{
    public GameObject playerPrefab;
    public GameObject enemyPrefab;
    public GameObject playerSpawn;
    public GameObject enemySpawn;
    public GameObject rangedSpawn;
    public GameObject rangedEnemyPreFab;
    public GameObject CombatUI;
    public GameObject UIonSpawn;
    public GameObject endOfCombatMessage;

    private GameObject targetEnemy;
    private GameObject targetRangedEnemy;
    private TextMeshProUGUI HPinNumbers;
    /// <summary>
    /// Set once the end-of-combat message is shown, so the ending runs a single time even though
    /// checkTargets keeps running.
    /// </summary>
    private bool battleIsOver;

    void Start()
    {

        CombatUI.gameObject.SetActive(false);
        UIonSpawn.gameObject.SetActive(true);
        endOfCombatMessage.SetActive(false);
        battleIsOver = false;

        Transform playerSpawnPointTransform = playerSpawn.GetComponent<Transform>();
        GameObject player = Instantiate(playerPrefab, new Vector3(playerSpawnPointTransform.position.x, playerSpawnPointTransform.position.y, 0), Quaternion.identity);
        // Player and enemies are spawned at z 0 and scaled to 0.4; the enemies get a negative x
        // scale, which mirrors them to face the player.
        player.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        Transform enemySpawnPointTransform = enemySpawn.GetComponent<Transform>();
        GameObject enemy = Instantiate(enemyPrefab, new Vector3(enemySpawnPointTransform.position.x, enemySpawnPointTransform.position.y, 0), Quaternion.identity);
        enemy.transform.localScale = new Vector3(-0.4f, 0.4f, 0.4f);

        // The int overload excludes the upper bound, so random is 0 or 1 and the ranged enemy
        // appears with a 50% chance.
        int random = Random.Range(0, 2);
        if (random == 0)
        {
            Transform rangedSpawnTransform = rangedSpawn.GetComponent<Transform>();
            GameObject rangedEnemy = Instantiate(rangedEnemyPreFab, new Vector3(rangedSpawnTransform.position.x, rangedSpawnTransform.position.y, 0), Quaternion.identity);
            rangedEnemy.transform.localScale = new Vector3(-0.4f, 0.4f, 0.4f);
        }
    }
    void Update()
    {
        checkTargets();
    }

    // button of the spawn UI
    public void StartCombat()
    {
        UIonSpawn.SetActive(false);
        CombatUI.SetActive(true);
        GameObject.FindGameObjectWithTag("PlayerCombat").GetComponent<PlayerCombat>().combatStarted = true;
    }

    /// <summary>
    /// End-turn button: the enemies attack, poison ticks, then the player gets 5 AP, an unlocked
    /// hand and a full hand of cards.
    /// </summary>
    public void EndTurn()
    {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<CombatEnemy>().StartAttack();
        }
        foreach (GameObject rangedEnemy in GameObject.FindGameObjectsWithTag("RangedEnemy"))
        {
            rangedEnemy.GetComponent<CombatRangedEnemy>().StartAttack();
        }
        PlayerCombat playerCombat = GameObject.FindGameObjectWithTag("PlayerCombat").GetComponent<PlayerCombat>();
        playerCombat.PeriodicalDmg();
        // The points are set, not added, so unspent points do not carry over.
        playerCombat.actionPoints = 5;
        playerCombat.blocked = false;
        GameObject.Find("Hand").GetComponent<DeckHandler>().DrawCards();
    }

    // button of the end of combat message: CameraFollow brings the dungeon back on the unload
    public void LeaveBattle()
    {
        SceneManager.UnloadSceneAsync(3);
    }

    void checkTargets()
    {
        // FindGameObjectWithTag returns null when no object has the tag, which is how an emptied
        // battlefield is detected.
        targetEnemy = GameObject.FindGameObjectWithTag("Enemy");
        targetRangedEnemy = GameObject.FindGameObjectWithTag("RangedEnemy");

        if (targetEnemy == null && targetRangedEnemy == null && !battleIsOver)
        {
            HPinNumbers = GameObject.Find("PlayerHPBar/inNumbers").GetComponent<TextMeshProUGUI>();
            HPinNumbers.enabled = false;
            GameObject playerMC = GameObject.FindGameObjectWithTag("PlayerCombat");
            PlayerCombat playerCombatScript = playerMC.GetComponent<PlayerCombat>();

            playerCombatScript.blocked = true;
            playerCombatScript.combatStarted = false;
            CombatUI.gameObject.SetActive(false);
            endOfCombatMessage.SetActive(true);
            battleIsOver = true;
        }
    }
}
