/*
 * Flies a shot toward a monster each frame, after the tower has set its target, damage, spell and
 * parent. On arrival the spell lands first, then the damage. OnKillMonster fires only for the
 * killing hit, and the shot is destroyed on arrival or once its target is gone.
 */
using UnityEngine;

/// <summary>
/// A tower's shot: flies to its target, applies the tower's spell and deals the damage.
/// </summary>
public class ProjectileMovement : MonoBehaviour
{
    public float speed = 10f;
    public event System.Action<Monster> OnKillMonster;

    private Monster target;
    private int damage;
    private ScriptableTowerSpell spell;
    private TowerAttack towerParent;

    public void SetTarget(Monster nTarget, int nDamage)
    {
        target = nTarget;
        damage = nDamage;
    }

    public void SetSpell(ScriptableTowerSpell nSpell)
    {
        spell = nSpell;
    }

    public void SetTowerParent(TowerAttack nTower)
    {
        towerParent = nTower;
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 targetPosition = target.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
        // MoveTowards lands exactly on the target once a step covers the distance left. The
        // squared threshold means within 0.01 units.
        if ((targetPosition - transform.position).sqrMagnitude < 0.0001f)
        {
            if (spell != null)
                spell.Apply(target);
            // TakeDamage returns true only for the hit that kills, so two shots reaching one
            // monster never both raise the event.
            if (target.TakeDamage(damage) && OnKillMonster != null)
                OnKillMonster(target);
            Destroy(gameObject);
        }
    }
}
