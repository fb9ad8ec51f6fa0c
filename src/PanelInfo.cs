/*
 * Fills one shared detail panel from either a tower or a summon and shows the panel. Each setInfos
 * overload switches on the stat rows for its kind and switches off the rest. When viewUpgrade is
 * true, it also rebuilds a row of cards: one for the base definition, then one for each upgrade.
 * Each card keeps a reference back to this panel, and clicking it calls setInfos again with
 * viewUpgrade false. That updates the stats without rebuilding the row. The summon overload also
 * passes the summon to adminCaracModifier, which lists its tiers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class PanelInfo : MonoBehaviour
{
    // Start is called before the first frame update

    // Referencing UI components
    public TextMeshProUGUI speedText;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public Image backgroundObject;
    public Image iconObject;

    [Header("Paramètres tour")]
    public TextMeshProUGUI damageText;
    public GameObject damageContainer;
    public TextMeshProUGUI rangeText;
    public GameObject rangeContainer;

    [Header("Paramètres summon")]
    public GameObject incomeContainer;
    public TextMeshProUGUI incomeText;
    public GameObject healthContainer;
    public TextMeshProUGUI healthText;

    [Header("Visibilité upgrade")]
    public GameObject upgradeContainer;
    public GameObject upgradePrefab;
    /// <summary>
    /// Optional; when it is left unset, summon panels skip the tier list.
    /// </summary>
    public SummonAllSteps adminCaracModifier;




    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /*
        TOURS
    */
    public void setInfos(ScriptableTower towerDefinition, bool viewUpgrade = true){       
        // On a null tower, the panel keeps whatever it showed before.
        if(towerDefinition == null){
            Debug.Log("TowerDef est vide");
            return;
        }
        // Tower mode shows damage and range and hides health and income.
        iconObject.sprite = towerDefinition.towerPlain;
        damageText.text = towerDefinition.attackDamage.ToString();
        damageContainer.SetActive(true);
        healthContainer.SetActive(false);
        incomeContainer.SetActive(false);
        rangeContainer.SetActive(true);
        rangeText.text = towerDefinition.attackRange.ToString();
        speedText.text = towerDefinition.attackCooldown.ToString();
        nameText.text = towerDefinition.towerName;
        costText.text = towerDefinition.cost.ToString();
        backgroundObject.sprite = towerDefinition.towerBG;
        this.gameObject.SetActive(true);

        if(viewUpgrade){
            // Destroy everything if it exists
            foreach (Transform child in upgradeContainer.transform)
            {
                // Destroy takes effect at the end of the frame, so for that frame the old cards
                // sit in the container beside the new ones.
                Destroy(child.gameObject);
            }
            // The base tower takes the first card, and its upgrades follow in list order.
            GenUpgradeCard(towerDefinition, 1);
            for(int i=0;i<towerDefinition.upgrades.Count;i++){
                GameObject card = GenUpgradeCard(towerDefinition.upgrades[i], i+2);
                // The final card has no next tier, so its arrow is hidden.
                if(i == towerDefinition.upgrades.Count-1){
                    card.GetComponent<PanelCardContainer>().HideArrowContainer();
                }
            }
            GridLayoutGroup layoutGroup = upgradeContainer.GetComponent<GridLayoutGroup>();
            RectTransform thisRect = upgradeContainer.GetComponent<RectTransform>();

            int totalElementCount = towerDefinition.upgrades.Count + 1;
            // The width is (cell + spacing) times the card count; with a 200 cell, 10 spacing and
            // 3 upgrades, that gives 4 × 210 = 840.
            float desiredWidth = layoutGroup.cellSize.x * totalElementCount + layoutGroup.spacing.x * totalElementCount;

            thisRect.sizeDelta = new Vector2(desiredWidth, thisRect.sizeDelta.y);
        }
    }
    /*
        SUMMONS
    */
    public void setInfos(ScriptableSummon summonDefinition, bool viewUpgrade = true){       
        // A null summon returns without logging, unlike the tower overload.
        if(summonDefinition == null){
            return;
        }
        // Summon mode shows health and income and hides damage and range.
        iconObject.sprite = summonDefinition.summonPlain;
        speedText.text = summonDefinition.speed.ToString();
        nameText.text = summonDefinition.summonName;
        costText.text = summonDefinition.cost.ToString();
        backgroundObject.sprite = summonDefinition.summonBackground;
        healthText.text = summonDefinition.health.ToString();
        damageContainer.SetActive(false);
        incomeContainer.SetActive(true);
        healthContainer.SetActive(true);
        rangeContainer.SetActive(false);
        incomeText.text = summonDefinition.income.ToString();
        this.gameObject.SetActive(true);

        if(viewUpgrade){
            // Destroy everything if it exists
            foreach (Transform child in upgradeContainer.transform)
            {
                Destroy(child.gameObject);
            }
            // The upgrades are SummonUpgrade assets, which derive from ScriptableSummon, so the
            // same card overload takes both the base and each tier.
            GenUpgradeCard(summonDefinition, 1);
            for(int i=0;i<summonDefinition.upgrades.Count;i++){
                GameObject card = GenUpgradeCard(summonDefinition.upgrades[i], i+2);
                if(i == summonDefinition.upgrades.Count-1){
                    card.GetComponent<PanelCardContainer>().HideArrowContainer();
                }
            }
            GridLayoutGroup layoutGroup = upgradeContainer.GetComponent<GridLayoutGroup>();
            RectTransform thisRect = upgradeContainer.GetComponent<RectTransform>();

            int totalElementCount = summonDefinition.upgrades.Count + 1;
            // Same width rule as for towers: the base card plus one card for each upgrade.
            float desiredWidth = layoutGroup.cellSize.x * totalElementCount + layoutGroup.spacing.x * totalElementCount;

            thisRect.sizeDelta = new Vector2(desiredWidth, thisRect.sizeDelta.y);

        }

        // This runs even when viewUpgrade is false, so clicking a summon's upgrade card also
        // redraws the tier list for that card's summon.
        if(adminCaracModifier != null){
            adminCaracModifier.SetSummon(summonDefinition);
        }
    }
    /*
        Pour l'affichage des upgrade dans les card mise à jour
    */
    private GameObject GenUpgradeCard(ScriptableSummon summon, int tierNumber){
        GameObject card = Instantiate(upgradePrefab, upgradeContainer.transform, false);
        card.transform.SetParent(upgradeContainer.transform, false);

        RectTransform rectTransform = card.GetComponent<RectTransform>();
        // Scale and position are reset so that the grid layout alone decides where the card goes.
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;

        PanelCardContainer contentUpgrade = card.GetComponent<PanelCardContainer>();
        contentUpgrade.Set(summon);
        // With this back reference, clicking the card shows its definition in this same panel.
        contentUpgrade.SetPanelInfo(this);
        return card;
    }

    private GameObject GenUpgradeCard(ScriptableTower tower, int tierNumber){
        GameObject card = Instantiate(upgradePrefab, upgradeContainer.transform, false);
        card.transform.SetParent(upgradeContainer.transform, false);

        RectTransform rectTransform = card.GetComponent<RectTransform>();
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;

        PanelCardContainer contentUpgrade = card.GetComponent<PanelCardContainer>();
        contentUpgrade.Set(tower);
        contentUpgrade.SetPanelInfo(this);
        return card;
    }


    public void closePanel(){
        // A later setInfos call activates the panel again.
        this.gameObject.SetActive(false);
    }
}
