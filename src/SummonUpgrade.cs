/*
 * A summon tier within an upgrade chain, adding its own upgrade cost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewSummonUpgrade", menuName = "Towers/Summon Upgrade")]
public class SummonUpgrade : ScriptableSummon
{
    public int upgradeCost;  
}
