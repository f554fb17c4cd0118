// Stand-in for Unity's engine (UnityEngine.Events): the event a Button raises when clicked.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Its listeners are the calls the scene file sets on the button; there is no scene file.
    public class UnityEvent
    {
        public void Invoke()
        {
        }
    }
}
