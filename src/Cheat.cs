/*
 * Debug actions that deal 99 damage: KillEnemy hits the first object found under each enemy tag,
 * if there is one, and KillPlayer hits the object tagged PlayerCombat. The enemies here start with
 * 65 or 40 hit points.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    public void KillEnemy()
    {
        GameObject enemy = GameObject.FindWithTag("Enemy");
        if (enemy != null)
        {
            CombatEnemy enemyCombat = enemy.GetComponent<CombatEnemy>();
            enemyCombat.GetDamage(99);
        }
        GameObject rangedEnemy = GameObject.FindWithTag("RangedEnemy");
        if (rangedEnemy != null)
        {
            CombatRangedEnemy rangedEnemyCombat = rangedEnemy.GetComponent<CombatRangedEnemy>();
            rangedEnemyCombat.GetDamage(99);
        }
    }

    public void KillPlayer()
    {
        PlayerCombat pc = GameObject.FindWithTag("PlayerCombat").GetComponent<PlayerCombat>();
        pc.GetDamage(99);
    }
}
