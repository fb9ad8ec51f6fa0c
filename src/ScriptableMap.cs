using UnityEngine;

/// <summary>
/// Map asset; ScriptableTowerSpell imports its members and uses none of them.
/// </summary>
[CreateAssetMenu(fileName = "New Map", menuName = "Towers/Map")]
public class ScriptableMap : ScriptableObject
{
}
