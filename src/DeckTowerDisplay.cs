/*
 * Builds three tower slots from the prefab for indices 0 to 2, fills icon and name from
 * deck.towers, and greys any slot past the end of the list. Unlike the summon display, these slots
 * get no deck index and no drop target, and nothing rebuilds them after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckTowerDisplay : MonoBehaviour
{
    public ScriptableDeck deck; // Reference to your deck
    public GameObject towerItemPrefab; // Assign the prefab in the inspector

    void Start()
    {
        PopulateDeck();
    }

    public void PopulateDeck()
    {
        if (deck == null || towerItemPrefab == null || transform == null)
        {
            Debug.LogError("deckDisplay is not correctly set up. Check your references.");
            return;
        }

        for(int i=0;i<3;i++)
        {
            GameObject item = Instantiate(towerItemPrefab, transform);     
            Image icon = item.transform.Find("Icon").GetComponent<Image>();
            // The root's own Image comes before any child Image, so the greying lands on the root
            // when it has one.
            Image background = item.GetComponentInChildren<Image>();
            if (background != null){
                if(deck.towers.Count > i){
                    item.GetComponent<ShopItemClick>().setTower(deck.towers[i]);
                }else{
                    background.color = Color.grey;

                }
            }
            if (icon != null && deck.towers.Count > i){                    
                icon.sprite = deck.towers[i].towerIcon;
            }
            Text nameText = item.GetComponentInChildren<Text>();
            if (nameText != null && deck.towers.Count > i)
            {
                nameText.text = deck.towers[i].towerName;
            }
        }

        
    }
}
