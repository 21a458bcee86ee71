// Stand-in for Unity's engine (UnityEngine.EventSystems): event data, pointer/drag handlers, EventTrigger, raycaster base
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour { }

    public abstract partial class AbstractEventData { }

    public partial class BaseEventData : AbstractEventData { }

    public partial class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only the position is kept here; Unity's PointerEventData also carries the delta, the
        /// press position, the button and raycast data.
        /// </summary>
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, BeginDrag = 13, EndDrag = 14 }

    public partial class EventTrigger : MonoBehaviour
    {
        public partial class TriggerEvent : UnityEvent<BaseEventData> { }

        public partial class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();
    }

    public abstract partial class BaseRaycaster : UIBehaviour { }
}
