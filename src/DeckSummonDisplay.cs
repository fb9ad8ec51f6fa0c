/*
 * Builds three deck slots under this object, one for each summon index from 0 to 2, and makes each
 * slot a drop target so summons can be dragged onto it. Slots past the end of deck.summons get no
 * summon and are greyed. RePopulateDeck destroys the current slots and builds them again, so the
 * slots show the deck after a DropZone has changed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckSummonDisplay : MonoBehaviour
{
    public ScriptableDeck deck; // Reference to your deck
    public GameObject summonItemPrefab; // Assign the prefab in the inspector

    void Start()
    {
        PopulateDeck();
    }

    public void SetOneButton(GameObject item, int i){

        Image icon = item.transform.Find("Icon").GetComponent<Image>();
        // GetComponentInChildren checks the item itself before its children, so this is the root's
        // Image if it has one, otherwise the first Image below it.
        Image background = item.GetComponentInChildren<Image>();
        if (background != null){
            // Every slot gets its deck index; only filled slots get a summon, and an empty slot is
            // greyed.
            item.GetComponent<ShopItemClick>().SetDeckIndex(i);
            if(deck.summons.Count > i){
                item.GetComponent<ShopItemClick>().setSummon(deck.summons[i]);
            }else{
                background.color = Color.grey;

            }
        }
        if (icon != null && deck.summons.Count > i){                    
            icon.sprite = deck.summons[i].summonIcon;
        }
        Text nameText = item.GetComponentInChildren<Text>();
        if (nameText != null && deck.summons.Count > i)
        {
            nameText.text = deck.summons[i].summonName;
        }
    }

    public void RePopulateDeck()
    {
        // Clear existing children (optional)
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        PopulateDeck();
    }

    public void PopulateDeck()
    {
        if (deck == null || summonItemPrefab == null || transform == null)
        {
            Debug.LogError("deckDisplay is not correctly set up. Check your references.");
            return;
        }

        // The slot count is fixed at three whatever the deck holds; a deck with one summon gives
        // one filled slot and two grey ones at indices 1 and 2.
        for(int i=0;i<3;i++)
        {
            GameObject item = Instantiate(summonItemPrefab, transform);     
            // DropZone's Awake reads the ShopItemClick on this item, so the prefab must already
            // carry that component.
            item.AddComponent<DropZone>();
            SetOneButton(item, i);

        }

        
    }
}
