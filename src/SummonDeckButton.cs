/*
 * Runs one in-game summon slot taken from the player's deck. On Start it makes a runtime copy of
 * the deck's summon, so upgrading later replaces the copy and leaves the deck asset alone. A press
 * shorter than 0.5 s spends gold to spawn the summon and raises income. A hold reaching
 * longPressDuration opens the upgrade panel for this button, and buying there swaps the copy for
 * the next tier in the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityRoyale;
using System.Collections;
using System.Linq;

public class SummonDeckButton : MonoBehaviour
{
    public int index = 0;
    public ScriptableDeck userDeck;
    public ScriptableSummon summon = null;
    public Image image = null;
    public MapGenerator mapEnemy = null;
    public TextMeshProUGUI costText = null;
    public PlayerManager playerManager = null;
    public PannelSummonUpgrade pannelSummonUpgrade = null;
    public GameObject upgradeButton = null;
    private bool isButtonHeld = false;
    private float buttonHeldTime = 0f;
    public float longPressDuration = 1.0f; // Duration in seconds to trigger long press

    void Start()
    {
        // If the deck has no summon at this index, summon stays null and pressing does nothing.
        if(userDeck.summons.Count > index){
            // Instantiate on a ScriptableObject gives a separate instance, so later changes to
            // summon.upgrades touch only this copy.
            summon = Instantiate(userDeck.summons[index]);
            SetUI();
        }
    }

    public void SetUI(){
        image.sprite = summon.summonIcon;
        costText.text = summon.cost.ToString();
        // With no tier left, the upgrade button is hidden.
        if(summon.upgrades.Count < 1 && upgradeButton != null){
            upgradeButton.SetActive(false);
        }
    }

    void Update()
    {
    }

    public void SpawnEnemy(){
        // Each spawn costs the summon's cost and adds its income permanently.
        if(summon != null && playerManager.CurrentGold >= summon.cost){
            playerManager.DecreaseGold(summon.cost);
            playerManager.IncreaseIncome(summon.income);
            mapEnemy.SpawnEnemy(summon);
        }
    }


    public void PointerDown()
    {
        isButtonHeld = true;
        buttonHeldTime = 0f;
        StartCoroutine(TrackButtonHold());
    }

    public void PointerUp()
    {
        isButtonHeld = false;

        // Check if it's a short press
        if (buttonHeldTime < 0.5f)
        {
            SpawnEnemy();
        }
    }

    IEnumerator TrackButtonHold()
    {
        while (isButtonHeld)
        {
            // The time adds up frame by frame until the button is released or the threshold is
            // reached.
            buttonHeldTime += Time.deltaTime;

            // Check for long press
            if (buttonHeldTime >= longPressDuration)
            {
                OnLongPress();
                yield break;
            }

            yield return null;
        }
    }

    public bool upgradeSummon(){
        // The price charged is the current summon's cost.
        if(playerManager.CurrentGold >= summon.cost && summon.upgrades.Count > 0){
            playerManager.DecreaseGold(summon.cost);

            ScriptableSummon oldSummon = summon;
            // The first tier becomes the new summon, and it carries the rest of the chain; [A, B,
            // C] becomes a copy of A with upgrades [B, C].
            summon = Instantiate(oldSummon.upgrades[0]);
            summon.upgrades = oldSummon.upgrades.Skip(1).ToList<SummonUpgrade>();


            SetUI();
            // This refreshes the open panel so it offers the next tier, if one is left.
            setPanelUpgrade();
            return true;
        }else{
            return false;
        }
    }

    private bool setPanelUpgrade(){
        if(pannelSummonUpgrade != null){
            if(summon != null && summon.upgrades != null && summon.upgrades.Count > 0){
                // The panel gets the current summon, the next tier, and this button as the target
                // of the purchase.
                pannelSummonUpgrade.setPanelUpgrade(summon, summon.upgrades[0]);
                pannelSummonUpgrade.SetCurrentButton(this);

                return true;
            }
        }
        return false;
    }

    public void OnLongPress()
    {
        if(setPanelUpgrade()){
            pannelSummonUpgrade.gameObject.SetActive(true);
        }

    }


}
