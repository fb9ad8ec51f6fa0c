/*
 * At start, fills its own transform with one draggable shop entry per summon in the assigned shop.
 * Each entry's click handler is given its summon, and the entry shows the summon's icon and name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopSummonDisplay : MonoBehaviour
{
    public ScriptableShop shop;
    public GameObject summonItemPrefan;
    void Start()
    {
        PopulateShop();
    }

    public void PopulateShop()
    {
        // A missing reference logs an error and stops population before anything is instantiated.
        if (shop == null || summonItemPrefan == null || transform == null)
        {
            Debug.LogError("ShopDisplay is not correctly set up. Check your references.");
            return;
        }

        foreach (ScriptableSummon summon in shop.summons)
        {
            GameObject summonItemInstance = Instantiate(summonItemPrefan, transform);
            // The added Draggable is what ShopItemClick checks to ignore clicks that end a drag.
            summonItemInstance.AddComponent<Draggable>();
            summonItemInstance.GetComponent<ShopItemClick>().setSummon (summon);
            Image iconImage = summonItemInstance.transform.Find("Icon").GetComponent<Image>();

            if (iconImage != null )
            {
                iconImage.sprite = summon.summonIcon;
            }            
            Text text = summonItemInstance.GetComponentInChildren<Text>();

            if (text != null)
            {
                text.text = summon.summonName;
            }
        }
    }
}
