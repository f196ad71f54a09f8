// Stand-in for Unity's UI, events and event-system interfaces (a host program no registry serves): the host
// delivers pointer clicks and drags itself.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Outline : MonoBehaviour
    {
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField]
        private float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                // Any value is stored as given, unlike Unity's Slider, which clamps it to minValue
                // and maxValue first.
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, pressPosition;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
