/*
 * Replaces the tower on a clicked tile with the first entry of its upgrade list when the player
 * can pay. It then closes the level-up panel and deselects the tile. The new definition is given
 * the remaining upgrades, which carries the chain forward.
 */
using UnityEngine;
using UnityEngine.UIElements;
using TMPro;
using System.Linq;
using UnityRoyale;

public class TowerButtonUpgrade : MonoBehaviour
{
    public TileClick tileClick;
    public GameObject parentPanelLevelUp;
    public TextMeshProUGUI goldText;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetPrice(int price)
    {
        goldText.text = price.ToString();
    }
     

    public void OnMouseDown()
    {
        Debug.Log("On clique sur TowerButtonUpgrade");
        if (tileClick != null)
        {
            Debug.Log("Ya un tileClick");
            GameObject oldTower = tileClick.getTower();
            // GetTowerDefinition returns a copy, so this read leaves the old tower's definition
            // untouched.
            ScriptableTower currentTower = oldTower.GetComponent<TowerAttack>().GetTowerDefinition();
            if (currentTower.upgrades.Count > 0)
            { 
                MapGenerator parentMap =  tileClick.GetParentMap();
                ScriptableTower upgradedTower = Instantiate<ScriptableTower>(currentTower.upgrades[0]);
                if (parentMap.GetComponent<PlayerManager>().CurrentGold >= upgradedTower.cost)
                {
                    parentMap.GetComponent<PlayerManager>().DecreaseGold(upgradedTower.cost);

                    // Dropping the first entry moves the chain along. For example, a tower with
                    // upgrades [A, B] becomes A holding [B].
                    upgradedTower.upgrades = currentTower.upgrades.Skip(1).ToList();

                    GameObject newTower = Instantiate(upgradedTower.towerPrefab, oldTower.transform.position, Quaternion.identity);
                    newTower.GetComponent<TowerAttack>().setScriptableTower(upgradedTower);
                    newTower.GetComponent<TowerAttack>().setPlayerParent(parentMap.GetComponent<PlayerManager>());
                    tileClick.setTower(newTower);
                    Debug.Log("On a tout instancié ");

                    // The old tower is destroyed only after its replacement has been placed on the
                    // tile.
                    Destroy(oldTower);
                }
            }

        }

        parentPanelLevelUp.SetActive(false);
        tileClick.UnselectTile();
    }

}
