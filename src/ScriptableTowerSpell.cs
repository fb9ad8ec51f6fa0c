/*
 * Defines a spell asset holding a name, duration, slow ratio and color, and Apply hands the spell
 * to a monster to handle.
 */
using UnityEngine;
using UnityEngine.UI;
using static ScriptableMap;


[CreateAssetMenu(fileName = "New Spell", menuName = "Tower Spell")]
public class ScriptableTowerSpell : ScriptableObject
{
    public string spellName;
    public float duration;
    public float slowRatio;
    public Color effectColor;


    public void Apply(Monster monster)
    {
        monster.ApplySpell(this);
    }


}
