using UnityEngine;
using UnityEngine.Assertions;

public class TowerClick : MonoBehaviour
{
    GameObject parentTile = null;
    ScriptableTower currentTower = null;


    /// <summary>
    /// A click on the tower is passed to its tile, so setTile must have been called first.
    /// </summary>
    void OnMouseDown()
    {
         parentTile.GetComponent<TileClick>().OnMouseDown();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setTile(GameObject parent)
    {
        parentTile = parent;
    }

    public void SetScriptableTower(ScriptableTower nTower)
    {
        
    }
}
