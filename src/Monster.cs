using UnityEngine;

/// <summary>
/// A summon walking the map from tile to tile along the map's shortest way, removed on the last
/// row. Projectiles damage it and their spells slow it.
/// </summary>
public class Monster : MonoBehaviour
{
    private ScriptableSummon definition;
    private MapGenerator map;
    private GameObject nextTile;
    private int health;
    private float speedFactor = 1f;
    private bool slowed = false;
    private float spellEndTime;
    private Color baseColor;

    public void SetDefinition(ScriptableSummon summon)
    {
        definition = summon;
        health = summon.health;
    }

    public ScriptableSummon GetDefinition()
    {
        return definition;
    }

    public void SetMap(MapGenerator nMap)
    {
        map = nMap;
    }

    void Update()
    {
        if (slowed && Time.time >= spellEndTime)
        {
            slowed = false;
            speedFactor = 1f;
            SetColor(baseColor);
        }
        if (nextTile == null)
        {
            nextTile = map.GetNextTile(transform.position);
            if (nextTile == null)
            {
                Destroy(gameObject);
                return;
            }
        }
        Vector3 target = nextTile.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, target, definition.speed * speedFactor * Time.deltaTime);
        if ((target - transform.position).sqrMagnitude < 0.0001f)
            nextTile = null;
    }

    /// <summary>
    /// Slows the monster and tints it for the spell's duration; a new spell starts the time again.
    /// </summary>
    public void ApplySpell(ScriptableTowerSpell spell)
    {
        Renderer monsterRenderer = GetComponent<Renderer>();
        if (!slowed && monsterRenderer != null)
            baseColor = monsterRenderer.material.color;
        slowed = true;
        speedFactor = 1f - spell.slowRatio;
        spellEndTime = Time.time + spell.duration;
        SetColor(spell.effectColor);
    }

    /// <summary>
    /// Returns true only for the hit that kills, which destroys the monster.
    /// </summary>
    public bool TakeDamage(int amount)
    {
        if (health <= 0)
            return false;
        health -= amount;
        if (health > 0)
            return false;
        Destroy(gameObject);
        return true;
    }

    private void SetColor(Color color)
    {
        Renderer monsterRenderer = GetComponent<Renderer>();
        if (monsterRenderer != null)
            monsterRenderer.material.color = color;
    }
}
