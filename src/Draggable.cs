/*
 * Lets a UI element be dragged with the pointer, always snapping back to where the drag began.
 * While the drag lasts the element is half transparent and lets raycasts through, so a DropZone
 * under it can receive the drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Canvas canvas;
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Vector3 beginPosition;

    private bool onDragging = false;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponentInParent<Canvas>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // With raycasts off, the pointer can reach the DropZone under the element and OnDrop fires
        // there.
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0.6f;
        beginPosition = rectTransform.anchoredPosition;
        onDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The delta is in screen pixels, and dividing by the canvas scale turns it into canvas
        // units; a 10 pixel move at scale 2 shifts the element by 5.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1.0f;
        // The drop changes deck data rather than the element's place, so the element always goes
        // back to its start.
        rectTransform.anchoredPosition = beginPosition;
        onDragging = false;
    }

    public bool IsDragging(){
        return onDragging;
    }
}
