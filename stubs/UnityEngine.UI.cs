// Stand-in for the Unity engine's UI, TextMeshPro and event-system types: only the members that
// the scripts and the example use. The scripts import UnityEngine.UIElements and
// UnityEngine.Assertions and use nothing from them, so those stand empty.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component { public string text = ""; }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }

    public class ScrollRect : Component { public float verticalNormalizedPosition; }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
    }

    public struct RaycastResult { public GameObject gameObject; }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine.UIElements { }
namespace UnityEngine.Assertions { }
