// Stand-in for the game engine's UI and event system: the graphics keep what the scripts set
// (the start program's `look` reads them) and the pointer interfaces take the start program's
// pointer events.
namespace UnityEngine.UI {
    public abstract class Graphic : Behaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class RawImage : Graphic {
    }

    public class Text : Graphic {
        public string text = string.Empty;
        public TextAnchor alignment;
    }

    public class Slider : Behaviour {
        public float maxValue = 1f;
        float _value;

        /// <summary>Kept within 0..maxValue.</summary>
        public float value {
            get => _value;
            set => _value = Mathf.Clamp(value, 0f, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
    }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }
}
