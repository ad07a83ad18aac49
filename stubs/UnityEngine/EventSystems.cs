// Stand-in for UnityEngine.EventSystems (pointer-down handling; EngineHost.Tap delivers the presses).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        /// <summary>Screen position in pixels.</summary>
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
    }
}
