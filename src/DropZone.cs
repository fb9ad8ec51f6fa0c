/*
 * Turns a deck slot into a drop target. When a Draggable carrying a ShopItemClick is dropped on
 * it, the dragged summon is written into the deck at this slot's index, and the summon display
 * found in the scene is rebuilt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropZone : MonoBehaviour, IDropHandler
{
    private ShopItemClick shopItemClick;
    void Awake()
    {
        shopItemClick = GetComponent<ShopItemClick>();
    }
    
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            Draggable draggable = eventData.pointerDrag.GetComponent<Draggable>();
            if (draggable != null)
            {
                ShopItemClick shopItemClickDrag = eventData.pointerDrag.GetComponent<ShopItemClick>();
                // The slot index comes from SetDeckIndex; a drop on an empty slot adds the summon
                // to the deck.
                int thisDeckIndex = shopItemClick.GetDeckIndex();                
                ScriptableSummon summonDrag = shopItemClickDrag.GetSummon();

                // The display is looked up by its object name; if nothing has that name, the drop
                // changes nothing.
                GameObject summonViewer = GameObject.Find("SummonDeckViewer");
                if (summonViewer != null)
                {
                    DeckSummonDisplay deckSummonDisplay = summonViewer.GetComponent<DeckSummonDisplay>();
                    // If the index is past the end of the list, the summon is appended instead;
                    // with one summon in the deck, a drop on slot 2 lands at index 1.
                    if (thisDeckIndex < deckSummonDisplay.deck.summons.Count)
                        deckSummonDisplay.deck.summons[thisDeckIndex] = summonDrag;
                    else
                        deckSummonDisplay.deck.summons.Add(summonDrag);
                    // The rebuild destroys every slot, including the one this component sits on.
                    deckSummonDisplay.RePopulateDeck();
                }                   
            }

        }
    }
}
