// Stand-in for UnityEngine.EventSystems: no pointer raycasting into the UI; the host delivers a button's click
// as a message, so no pointer is ever over a UI object.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem _current;
        public static EventSystem current { get => _current ??= new EventSystem(); set => _current = value; }

        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
