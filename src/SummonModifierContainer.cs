/*
 * Shows one tier of a summon as a titled card made of stat rows. SetSummon stores the summon, then
 * adds a row for each of life, speed, cost and income, and an upgrade cost row only when the
 * summon is a SummonUpgrade. Each row is given its type and summon and then told to refresh its
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class SummonModifierContainer : MonoBehaviour
{
    // Start is called before the first frame update

    // Referencing UI components
    public GameObject modifierPrefab;
    public GameObject parentContainer;
    
    
    public ScriptableSummon summon;

    public TextMeshProUGUI titleObject;


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetSummon(ScriptableSummon nSummon){
        summon = nSummon;
        DrawAllCaracteristics();
    }

    public void SetTitle(string nTitle){
        titleObject.text = nTitle;
    }

    public void DrawAllCaracteristics(){
        // Rows are created without a parent; AddCarac then places them under parentContainer.
        AddCarac(Instantiate(modifierPrefab), SummonOneModifier.CaracType.LIFE);
        AddCarac(Instantiate(modifierPrefab), SummonOneModifier.CaracType.SPEED);
        AddCarac(Instantiate(modifierPrefab), SummonOneModifier.CaracType.COST);
        AddCarac(Instantiate(modifierPrefab), SummonOneModifier.CaracType.INCOME);
        // Only tiers in an upgrade chain carry a purchase price, so base summons get four rows.
        if(summon is SummonUpgrade){
            AddCarac(Instantiate(modifierPrefab), SummonOneModifier.CaracType.UPGRADE_COST);
        }
    }


    public void AddCarac(GameObject go, SummonOneModifier.CaracType type){
        // With false, the row takes local coordinates under the container rather than keeping a
        // world position.
        go.transform.SetParent(parentContainer.transform, false);
        go.GetComponent<SummonOneModifier>().type = type;
        go.GetComponent<SummonOneModifier>().summon = summon;
        // The type and summon are set first, so the view reads them when it refreshes.
        go.GetComponent<SummonOneModifier>().UpdateView();
    }
}
