/*
 * Data asset for one summon: its sprites, prefab, rarity, stats, and an ordered chain of upgrade
 * tiers, each itself a summon asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSummon", menuName = "Towers/Summon")]
public class ScriptableSummon : ScriptableObject
{
    public string summonName;
    public Sprite summonIcon;
    
    public Sprite summonBackground;
    public Sprite summonPlain;
    public GameObject summonPrefab;

    public enum Rarity
    {
        Common,
        Rare,
        Epic,
        Legendary
    }

    public Rarity rarity;

    public int health;
    public int cost;
    public int income;
    public float speed;
    /// <summary>
    /// Upgrade cards show this value as their label text.
    /// </summary>
    public int palier;
    public List<SummonUpgrade> upgrades;

    void OnEnable()
    {
        // This keeps the list non-null, so code reading upgrades.Count on a new asset gets 0.
        if (upgrades == null)
            upgrades = new List<SummonUpgrade>();
    }
}
