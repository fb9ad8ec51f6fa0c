/*
 * Asset listing the towers and summons that a shop holds, shaped like a deck.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Shop", menuName = "Towers/Shop")]
public class ScriptableShop : ScriptableObject
{
    public List<ScriptableTower> towers;
    public List<ScriptableSummon> summons;
}
