/*
 * Holds the tower or summon definition behind one shop entry. On click, it opens an info panel for
 * that definition unless the entry is being dragged. The panel is found by name among all loaded
 * transforms, inactive ones included. When both definitions are set, the tower is shown.
 */
using UnityEngine;

public class ShopItemClick : MonoBehaviour
{
    private ScriptableTower tower;
    private ScriptableSummon summon;

    private int deckIndex;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetDeckIndex(int index)
    {
        deckIndex = index;
    }

    public int GetDeckIndex()
    {
        return deckIndex;
    }

    public void setTower(ScriptableTower nTowerDefinition)
    {
        tower = nTowerDefinition;
    }

    public void setSummon(ScriptableSummon nSummonDefinition)
    {
        summon = nSummonDefinition;
    }

    public ScriptableSummon GetSummon()
    {
        return summon;
    }

    public void onClickShopItem()
    {
        Draggable draggable = GetComponent<Draggable>();
        // A click that ends a drag is ignored, so dragging an entry does not also open the info
        // panel.
        if (draggable != null && draggable.IsDragging()) return;

        Transform inactivePanelInfo = FindInactiveObjectByName("PanelInfo");
        Transform inactivePanelInfoSummon = FindInactiveObjectByName("PanelInfoSummon");

        // A tower takes precedence when both a tower and a summon have been assigned.
        if (inactivePanelInfoSummon != null && tower != null)
        {
            inactivePanelInfoSummon.gameObject.SetActive(true);
            inactivePanelInfoSummon.GetComponent<PanelInfo>().setInfos(tower, true);
        } else if (inactivePanelInfoSummon != null && summon != null)
        {
            inactivePanelInfoSummon.gameObject.SetActive(true);
            inactivePanelInfoSummon.GetComponent<PanelInfo>().setInfos(summon, true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Searches every loaded Transform, inactive ones included. It returns the first one with this
    /// exact name whose hideFlags are None, which skips objects carrying any hide flag. It returns
    /// null if nothing matches.
    /// </summary>
    Transform FindInactiveObjectByName(string name)
    {
        Transform[] allObjects = Resources.FindObjectsOfTypeAll<Transform>();
        foreach (Transform obj in allObjects)
        {
            if (obj.hideFlags == HideFlags.None)
            {
                if (obj.name == name)
                {
                    return obj;
                }
            }
        }
        return null;
    }
}
