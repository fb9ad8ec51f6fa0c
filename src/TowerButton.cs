/*
 * Places the tower held in one deck slot on the tile currently selected on the map, after checking
 * placement rules and the player's gold. Start finds the map and the player manager on the object
 * named MapGen, then shows the slot's cost and icon. deckSlot is one-based, so slot 1 reads
 * towers[0].
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityRoyale;

public class TowerButton : MonoBehaviour
{
    private MapGenerator map;
    public GameObject towerPrefab;
    public ScriptableDeck userDeck;
    public int deckSlot;

    public GameObject iconSprite;
    public TextMeshProUGUI costText;
    private PlayerManager playerManager;

    void Start()
    {
        GameObject mapObject = GameObject.Find("MapGen");
        if (mapObject != null)
        {
            playerManager = mapObject.GetComponent<PlayerManager>();
            map = mapObject.GetComponent<MapGenerator>();
        }

        // A slot beyond the end of the deck leaves the label and icon unchanged.
        if(userDeck != null && userDeck.towers.Count > deckSlot - 1)
        {
            costText.text = userDeck.towers[deckSlot - 1].cost.ToString();
            iconSprite.GetComponent<Image>().sprite = userDeck.towers[deckSlot - 1].towerIcon;   
        }      
    }

    public void OnMouseDown()
    {
        OnTowerButtonClick();
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("TOWERBUTTON Clicked: " + eventData.pointerCurrentRaycast.gameObject.name);
    }



    public void OnTowerButtonClick()
    {
        if (map != null)
        {

            GameObject selectedTile = map.getSelectedTile();
            if (selectedTile == null) return;

            TileClick tile = selectedTile.GetComponent<TileClick>();
            int posY = tile.GetPosY();
            int posX = tile.GetPosX();

            
            // The checks run in order: path blocking, then row 0 or 19 (the first and last rows),
            // then a monster on the tile. The first failing check shows a toast. The first two
            // checks also deselect the tile, while an occupied tile stays selected.
            if (map.PathIsBlocked(posX, posY))
            {
                ToastManager.Instance.ShowToast("Vous ne pouvez pas bloquer le chemin", 2f);
                tile.UnselectTile();
            } else if (posY == 0 || posY == 19)
            {
                ToastManager.Instance.ShowToast("Vous ne pouvez pas poser de tours sur la premiere et la dernière ligne", 2f);
                tile.UnselectTile();
            }
            else if (!tile.isFreeOfMonster()) 
            {
                ToastManager.Instance.ShowToast("Un monstre est déjà présent sur la case", 2f);
            }
            else
            {
                Vector3 tilePosition = selectedTile.transform.position;
                if(userDeck != null && userDeck.towers.Count > deckSlot - 1)
                {
                    // Having exactly the cost in gold is enough to buy.
                    if(playerManager.CurrentGold < userDeck.towers[deckSlot - 1].cost)
                    {
                        ToastManager.Instance.ShowToast("Vous n'avez pas assez d'argent !", 2f);
                    }
                    else
                    {
                        // Gold is deducted before the tower is created. The new TowerAttack
                        // receives the slot's definition and the map's PlayerManager, so its kills
                        // pay that player.
                        playerManager.DecreaseGold(userDeck.towers[deckSlot - 1].cost);
                        GameObject tower = Instantiate(userDeck.towers[deckSlot - 1].towerPrefab, tilePosition, Quaternion.identity);
                        tower.GetComponent<TowerAttack>().setScriptableTower(userDeck.towers[deckSlot - 1]);
                        tower.GetComponent<TowerAttack>().setPlayerParent(map.GetComponent<PlayerManager>());
                        tile.setTower(tower);
                    }                   
                }
                // The tile is deselected after any attempt in this branch, even when gold was
                // short or the slot was empty.
                tile.UnselectTile();
            }

        }
        else
        {
            Debug.Log("Aucune MapGenerator référencée pour placer la tour.");
        }
    }

}
