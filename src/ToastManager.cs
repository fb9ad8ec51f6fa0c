using UnityEngine;
using TMPro;

/// <summary>
/// Shows one short message at a time; a newer toast replaces the one on screen.
/// </summary>
public class ToastManager : MonoBehaviour
{
    public static ToastManager Instance;
    public TextMeshProUGUI toastText;
    private float hideTime;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (toastText.gameObject.activeSelf && Time.time >= hideTime)
            toastText.gameObject.SetActive(false);
    }

    public void ShowToast(string message, float duration)
    {
        toastText.text = message;
        toastText.gameObject.SetActive(true);
        hideTime = Time.time + duration;
    }
}
