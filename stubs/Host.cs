// Stand-in for the Unity engine's player loop and event system: the host's part, which the example, the tests and
// a person's try call alike. It runs frames and gives objects the pointer's press, moves, enters and release.
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        private static GameObject _pressed;
        private static bool _dragging;

        /// <summary>An empty scene, with the screen, time, input, saved settings and loaded assets as at a start.</summary>
        public static void Reset()
        {
            Scene.roots.Clear();
            Resources.loaded.Clear();
            PlayerPrefs.ints.Clear();
            Screen.width = 1280;
            Screen.height = 720;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.mousePosition = Vector3.zero;
            Input.held = Input.down = Input.up = false;
            _pressed = null;
        }

        /// <summary>One frame: Start of each behaviour newly active, then FixedUpdate, then Update; sounds advance.</summary>
        public static void Frame(float step = 1 / 60f)
        {
            Time.deltaTime = step * Time.timeScale;
            var behaviours = Scene.All().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Scene.Call(b, "Start");
            }
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var b in behaviours.Where(b => b.started && Live(b))) Scene.Call(b, message);
            }
            foreach (var source in Scene.All().SelectMany(go => go.components.OfType<AudioSource>())) source.Advance(Time.deltaTime);
            Input.down = Input.up = false;
        }

        public static void Run(float seconds, float step = 1 / 60f)
        {
            for (var t = 0f; t < seconds; t += step) Frame(step);
        }

        /// <summary>The button goes down on an object, at its position unless another point is given.</summary>
        public static void Press(GameObject target, Vector2? at = null)
        {
            Input.mousePosition = at ?? (Vector2)target.transform.position;
            Input.held = Input.down = true;
            _pressed = Hit(target) ? target : null;
            _dragging = false;
            Send<IPointerDownHandler>(_pressed, h => h.OnPointerDown(Data()));
        }

        /// <summary>The pointer moves; a pressed object is dragged.</summary>
        public static void Move(Vector2 to)
        {
            var delta = to - (Vector2)Input.mousePosition;
            Input.mousePosition = to;
            if (_pressed == null) return;
            if (!_dragging) Send<IBeginDragHandler>(_pressed, h => h.OnBeginDrag(Data(delta)));
            _dragging = true;
            Send<IDragHandler>(_pressed, h => h.OnDrag(Data(delta)));
        }

        /// <summary>The pointer moves onto an object, which is told it was entered.</summary>
        public static void Enter(GameObject target)
        {
            Move(target.transform.position);
            if (Hit(target)) Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(Data()));
        }

        /// <summary>The button goes up: the pressed object is released, clicked if it was not dragged, and its drag ends.</summary>
        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            var pressed = _pressed;
            _pressed = null;
            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(Data()));
            if (!_dragging) Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(Data()));
            else Send<IEndDragHandler>(pressed, h => h.OnEndDrag(Data()));
        }

        public static void Click(GameObject target)
        {
            Press(target);
            Release();
        }

        private static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy && b.gameObject.InScene;

        private static bool Hit(GameObject target) =>
            target.activeInHierarchy && target.GetComponent<Graphic>() is Graphic g && g.enabled && g.raycastTarget;

        private static PointerEventData Data(Vector2 delta = default) =>
            new PointerEventData { position = Input.mousePosition, delta = delta };

        /// <summary>To the first handler of that kind on the object or, failing that, on its parents.</summary>
        private static void Send<T>(GameObject target, System.Action<T> call)
        {
            for (var t = target?.transform; t != null; t = t.parent)
            {
                var handler = t.GetComponent<T>();
                if (handler == null) continue;
                call(handler);
                return;
            }
        }
    }
}
