using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// One tier card in the upgrade strip; clicking it shows that tier's stats without rebuilding the
/// strip.
/// </summary>
public class PanelCardContainer : MonoBehaviour
{
    // Start is called before the first frame update


    // Referencing UI components
    public TextMeshProUGUI name;
    public Image icon;
    public GameObject arrowContainer;
    private ScriptableSummon summon;
    private ScriptableTower tower;

    private PanelInfo parentPanelInfo;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void ViewUpgradeInfos()
    {
        // A summon takes priority; the card assumes Set was called with exactly one kind.
        if(summon != null){
        // false keeps the strip of cards, so the card doing the clicking isn't destroyed.
        parentPanelInfo.setInfos(summon, false);

        }else{
        parentPanelInfo.setInfos(tower, false);
        }

    }

    public void SetPanelInfo(PanelInfo pi)
    {
        parentPanelInfo = pi;
    }

    public void Set(ScriptableSummon nSummon){
        summon = nSummon;
        icon.sprite = summon.summonIcon;
        // Shows the tier number (palier) rather than a name.
        name.text = summon.palier.ToString();
    }

    public void Set(ScriptableTower nTower){
        tower = nTower;
        
        icon.sprite = tower.towerIcon;
        name.text = tower.palier.ToString();
    }

    // These are for the custom events you want to handle:
    public void HideArrowContainer(){
        arrowContainer.SetActive(false);
    }
}
