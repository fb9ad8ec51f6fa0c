using UnityEngine;
using TMPro;

public class TwPalierViewer : MonoBehaviour
{
    public TowerAttack tower;
    public TextMeshProUGUI textObj;
    private bool isUpdated = false;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The text is written once, on the first frame where both tower and textObj are set. Later
        // changes to palier are not shown.
        if(!isUpdated && tower!= null && textObj != null)
        {
            textObj.text = tower.GetTowerDefinition().palier.ToString();   
            isUpdated = true;
        }
    }
}
