using UnityEngine;

/// <summary>
/// One tile of the map. A click selects a free tile for the tower buttons, or opens the level-up
/// panel for the tower standing on it.
/// </summary>
public class TileClick : MonoBehaviour
{
    private int posX;
    private int posY;
    private MapGenerator parentMap;
    private GameObject tower;

    public void SetPosition(int x, int y, MapGenerator map)
    {
        posX = x;
        posY = y;
        parentMap = map;
    }

    public int GetPosX()
    {
        return posX;
    }

    public int GetPosY()
    {
        return posY;
    }

    public MapGenerator GetParentMap()
    {
        return parentMap;
    }

    public void OnMouseDown()
    {
        if (tower != null)
        {
            ScriptableTower towerDefinition = tower.GetComponent<TowerAttack>().GetTowerDefinition();
            if (towerDefinition.upgrades.Count > 0)
            {
                TowerButtonUpgrade towerButtonUpgrade = parentMap.towerButtonUpgrade;
                towerButtonUpgrade.tileClick = this;
                towerButtonUpgrade.SetPrice(towerDefinition.upgrades[0].cost);
                towerButtonUpgrade.parentPanelLevelUp.SetActive(true);
            }
        }
        else
        {
            GameObject selectedTile = parentMap.getSelectedTile();
            if (selectedTile != null)
                selectedTile.GetComponent<TileClick>().UnselectTile();
            parentMap.SetSelectedTile(this);
            GetComponent<Renderer>().material.color = Color.yellow;
        }
    }

    public void UnselectTile()
    {
        if (parentMap.getSelectedTile() == gameObject)
            parentMap.SetSelectedTile(null);
        GetComponent<Renderer>().material.color = Color.white;
    }

    public bool isFreeOfMonster()
    {
        // A monster stands on the tile its position rounds to.
        foreach (Monster monster in FindObjectsOfType<Monster>())
        {
            Vector3 offset = monster.transform.position - transform.position;
            if (System.Math.Abs(offset.x) < 0.5f && System.Math.Abs(offset.z) < 0.5f)
                return false;
        }
        return true;
    }

    public void setTower(GameObject nTower)
    {
        tower = nTower;
        // A click on the tower is passed on to this tile.
        tower.GetComponent<TowerClick>().setTile(gameObject);
    }

    public GameObject getTower()
    {
        return tower;
    }
}
