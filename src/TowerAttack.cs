/*
 * Fires projectiles from a placed tower at the closest monster in range whenever its cooldown has
 * passed. Damage, cooldown, range and spell come from the definition passed to setScriptableTower,
 * which replaces the field defaults. Each projectile is given the spell, target, damage and owning
 * tower. Its kill event credits half the killed monster's cost as gold to the owning player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityRoyale;

public class TowerAttack : MonoBehaviour
{
    private float attackRange = 5f;
    public GameObject projectilePrefab;
    private int attackDamage = 2;
    private float attackCooldown = 2f;
    private float lastAttackTime;
    private ScriptableTower towerDefinition;

    private Monster currentTarget;
    private PlayerManager playerParent;
    public GameObject TeamIndicator;

    public void setScriptableTower(ScriptableTower nTowerDefinition)
    {
        towerDefinition = nTowerDefinition;
        attackDamage = nTowerDefinition.attackDamage;
        attackCooldown = nTowerDefinition.attackCooldown;
        attackRange = nTowerDefinition.attackRange;
    }

    /// <summary>
    /// Returns a copy made with Instantiate, so callers that modify the result do not change this
    /// tower's own definition.
    /// </summary>
    public ScriptableTower GetTowerDefinition()
    {
        return Instantiate(towerDefinition);
    }

    public void setPlayerParent(PlayerManager nParent)
    {
        playerParent = nParent;
    }

    public void SetColorIndicator(Color nColor)
    {
        if (TeamIndicator != null)
        {
            Renderer teamRenderer = TeamIndicator.GetComponent<Renderer>();
            if (teamRenderer != null)
            {
                teamRenderer.material.color = nColor;
            }
        }
    }
    private bool attackMonster(Monster monster)
    {
        if (monster != null)
        {
            LaunchProjectile(monster);
            // The cooldown restarts only when a shot is actually fired.
            lastAttackTime = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }

  

    void Update()
    {
      
        if (Time.time - lastAttackTime >= attackCooldown)
        {
            Monster[] monsters = FindObjectsOfType<Monster>();
            Monster closestMonster = null;
            // Starting from the squared range lets the loop compare squared distances, so a
            // monster counts only when it is strictly inside the range. With range 5, a monster at
            // distance 4 qualifies because 16 < 25.
            float closestDistance = (attackRange * attackRange);

            foreach (Monster monster in monsters)
            { 
                float sqrDistance = (monster.transform.position - transform.position).sqrMagnitude;

                if (sqrDistance < closestDistance)
                {
                    closestDistance = sqrDistance;
                    closestMonster = monster;
                }
            }

            // Attacks the closest monster found, if any
            if (closestMonster)
            {
                if (attackMonster(closestMonster))
                {
                    currentTarget = closestMonster;
                }

            }
        }
    }

    void LaunchProjectile(Monster targetMonster)
    {
        GameObject projectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity);

        Vector3 direction = (targetMonster.transform.position - transform.position).normalized;
        ProjectileMovement movement = projectile.GetComponent<ProjectileMovement>();
        if (movement != null)
        {
            // towerDefinition must be set before the first shot, because its spell is read here.
            movement.SetSpell(towerDefinition.spell);
            movement.SetTarget(targetMonster, attackDamage);
            movement.SetTowerParent(this);
            movement.OnKillMonster += MonsterKilled;

        }
    }

    public void MonsterKilled(Monster monster)
    {
        // playerParent must have been set through setPlayerParent before any kill is reported.
        playerParent.CurrentGold += monster.GetDefinition().cost / 2;
    }
}
