// Stand-in for the Unity engine (not Unity's code): the UI components, the event-system handler
// interfaces the host calls, and the blend modes.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain field: setting it neither clamps it to a range nor raises
        /// onValueChanged, as Unity's Slider does. Toggle.isOn below likewise raises no event.
        /// </summary>
        public float value;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        DstColor = 2,
        SrcColor = 3,
        OneMinusDstColor = 4,
        SrcAlpha = 5,
        OneMinusSrcColor = 6,
        DstAlpha = 7,
        OneMinusDstAlpha = 8,
        SrcAlphaSaturate = 9,
        OneMinusSrcAlpha = 10
    }
}

// The project's files import these namespaces but call nothing in them.
namespace UnityEngine.Events
{
    internal static class Imported
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Imported
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class Imported
    {
    }
}
