/*
 * Data asset for one tower: its sprites, prefab, rarity, attack stats, cost and spell, plus a list
 * of other tower assets that serve as its upgrade tiers.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Tower", menuName = "Towers/Tower")]
public class ScriptableTower : ScriptableObject
{
    public string towerName;
    [TextArea]
    public string towerDescription;
    public Sprite towerIcon;
    public Sprite towerPlain;
    public Sprite towerBG;
    public GameObject towerPrefab;

    public enum Rarity
    {
        Common,
        Rare,
        Epic,
        Legendary
    }

    public Rarity rarity;

    public int attackDamage;
    public float attackRange;
    public float attackCooldown;
    public int cost;

    /// <summary>
    /// Ties an optional spell asset to the tower.
    /// </summary>
    public ScriptableTowerSpell spell;

    public List<ScriptableTower> upgrades;

    /// <summary>
    /// Upgrade cards show this value as their label text.
    /// </summary>
    public int palier = 0;

    void OnEnable()
    {
        // This keeps the list non-null, so the info panel can count upgrades on a fresh asset.
        if (upgrades == null)
            upgrades = new List<ScriptableTower>();
    }
}
