/*
 * Asset listing a deck's towers and summons, which displays and buttons read by slot index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Deck", menuName = "Towers/Deck")]
public class ScriptableDeck : ScriptableObject
{
    public List<ScriptableTower> towers;
    public List<ScriptableSummon> summons;
}
