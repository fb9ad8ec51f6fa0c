/*
 * Draws a summon and every tier in its upgrade chain as a vertical stack of stat cards inside a
 * scroll view, then scrolls back to the top. SetSummon clears the old cards first. The base summon
 * goes at index 0, each upgrade at the next index, and each card is titled with its 1-based tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class SummonAllSteps : MonoBehaviour
{
    public GameObject modifierContainerPrefab;
    /// <summary>
    /// Each step sits this many units below the one before it.
    /// </summary>
    private float elementHeight = 450;
    private float spacing = 0;


    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetSummon(ScriptableSummon summon){
        ClearChildren();
        // The base summon is index 0, so its title reads "Palier 1".
        DrawSummonStep(summon, 0);

        for(int i = 0;i < summon.upgrades.Count;i++){
            DrawSummonStep(summon.upgrades[i], i+1);
        }

        ResetScrollPosition();
    }

    public void DrawSummonStep(ScriptableSummon summon, int index){
        RectTransform rectScrollContainer = GetComponent<RectTransform>();
        // The content height is set to zero, then set to a fixed 5400 a few lines later, whatever
        // the number of steps; that leaves room for 12 steps of 450.
        rectScrollContainer.sizeDelta = new Vector2(rectScrollContainer.sizeDelta.x, 0);
        GameObject modifierContainer = Instantiate(modifierContainerPrefab, transform, false);
        modifierContainer.transform.SetParent(transform, false);

        RectTransform containerRect = modifierContainer.GetComponent<RectTransform>();
        // The y position is -index × (450 + 0); the third step, at index 2, sits at -900.
        containerRect.anchoredPosition = new Vector2(containerRect.anchoredPosition.x, index * -1 * (elementHeight + spacing));
        
        rectScrollContainer.sizeDelta = new Vector2(rectScrollContainer.sizeDelta.x, 5400);

        modifierContainer.GetComponent<SummonModifierContainer>().SetSummon(summon);
        modifierContainer.GetComponent<SummonModifierContainer>().SetTitle("Palier "+(index+1).ToString());
    }

    private void ResetScrollPosition()
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        scrollRect.verticalNormalizedPosition = 1;  // Scroll to top (1 means top, 0 means bottom)
    }

    private void ClearChildren(){
            // Destroy is deferred, so the old steps disappear at the end of the frame while the
            // new ones are already placed.
            foreach (Transform child in this.transform)
        {
            Destroy(child.gameObject);
        }
    }
    
}
