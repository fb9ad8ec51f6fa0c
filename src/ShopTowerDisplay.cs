/*
 * At start, fills its own transform with one shop entry per tower in the assigned shop. Each
 * entry's ShopItemClick is given its tower, and the entry shows the tower's icon and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTowerDisplay : MonoBehaviour
{
    public ScriptableShop shop;
    public GameObject towerItemPrefab;
    void Start()
    {
        PopulateShop();
    }

    public void PopulateShop()
    {
        if (shop == null || towerItemPrefab == null || transform == null)
        {
            Debug.LogError("ShopDisplay is not correctly set up. Check your references.");
            return;
        }

        foreach (ScriptableTower tower in shop.towers)
        {

            GameObject towerItemInstance = Instantiate(towerItemPrefab, transform);
            // Tower entries get no added Draggable, unlike summon entries. The prefab must carry
            // ShopItemClick and an Icon child for these lookups.
            towerItemInstance.GetComponent<ShopItemClick>().setTower(tower);
            Image iconImage = towerItemInstance.transform.Find("Icon").GetComponent<Image>();

            if (iconImage != null )
            {
                iconImage.sprite = tower.towerIcon;
            }            
            Text text = towerItemInstance.GetComponentInChildren<Text>();

            if (text != null)
            {
                text.text = tower.towerName;
            }
        }
    }
}
