/*
 * Shows and edits one stat of a summon, chosen by type. The plus and minus buttons change the
 * value directly on the assigned summon, then refresh the label and icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SummonOneModifier : MonoBehaviour
{
    /// <summary>
    /// The order of these values matters because UpdateView uses each value's integer position as
    /// its index into icons. For example, LIFE uses icons[0] and INCOME uses icons[4].
    /// </summary>
    public enum CaracType { LIFE, SPEED, COST, UPGRADE_COST, INCOME}

    public CaracType type;
    public ScriptableSummon summon;
    public TextMeshProUGUI textGameObject;
    public Image iconGameObject;
    public List<Sprite> icons;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public  void UpdateView()
    {
        switch (type) {
            case CaracType.LIFE:
                textGameObject.text = summon.health.ToString();
                break;
            case CaracType.COST:
                textGameObject.text = summon.cost.ToString();
                break;
            case CaracType.UPGRADE_COST:
                // An upgrade summon shows its own upgrade cost. A base summon shows the cost of
                // its first upgrade, and a summon with no upgrades shows X.
                if(summon is SummonUpgrade) {
                    textGameObject.text = ((SummonUpgrade)summon).upgradeCost.ToString();
                } else if(summon.upgrades.Count>0) {
                    textGameObject.text = summon.upgrades[0].upgradeCost.ToString();
                } else { 
                    textGameObject.text = "X";
                }
                break;
            case CaracType.SPEED: 
                textGameObject.text = summon.speed.ToString("F2");
                break;
            case CaracType.INCOME: 
                textGameObject.text = summon.income.ToString(); 
                break;
        }
        // The icon is set only when the list is long enough for this type; otherwise the previous
        // sprite stays.
        if(iconGameObject != null && icons.Count > (int)type) {
            iconGameObject.sprite = icons[(int)type];
        }
    }

    public void add()
    {
        if (type == CaracType.LIFE)
        {
            summon.health += 1;
        } else if (type == CaracType.COST)
        {
            summon.cost += 1;
        } else if (type == CaracType.UPGRADE_COST)
        {
            // Only an upgrade summon's own cost changes. For a base summon, the first-upgrade cost
            // it displays is left as is.
            if(summon is SummonUpgrade) { 
                ((SummonUpgrade)summon).upgradeCost += 1;
            }
        }
        else if (type == CaracType.SPEED)
        {
            summon.speed += 0.1f;
            // Rounding to two places removes float drift from repeated 0.1 steps, so ten presses
            // starting from 1.0 give 2.0.
            summon.speed = (float)System.Math.Round(summon.speed, 2);
        }
        else if (type == CaracType.INCOME)
        {
            summon.income += 1;
        }
        UpdateView();
    }

    public void minus()
    {
        if (type == CaracType.LIFE)
        {
            summon.health -= 1;
        }
        else if (type == CaracType.COST)
        {
            summon.cost -= 1;
        }
        else if (type == CaracType.UPGRADE_COST)
        {
            if (summon is SummonUpgrade)
            {
                ((SummonUpgrade)summon).upgradeCost -= 1;
            }
        }
        else if (type == CaracType.SPEED)
        {
            summon.speed -= 0.1f;
            summon.speed = (float)System.Math.Round(summon.speed, 2);
            
        }
        else if (type == CaracType.INCOME)
        {
            summon.income -= 1;
        }
        UpdateView();
    }
}
