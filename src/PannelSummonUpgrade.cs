using UnityEngine;

/// <summary>
/// Upgrade panel of a summon deck button: the current tier beside the next one.
/// </summary>
public class PannelSummonUpgrade : MonoBehaviour
{
    public PanelInfo currentInfo;
    public PanelInfo nextInfo;
    private SummonDeckButton currentButton;

    public void setPanelUpgrade(ScriptableSummon current, ScriptableSummon next)
    {
        currentInfo.setInfos(current, false);
        nextInfo.setInfos(next, false);
    }

    public void SetCurrentButton(SummonDeckButton button)
    {
        currentButton = button;
    }

    public void OnClickUpgrade()
    {
        currentButton.upgradeSummon();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
