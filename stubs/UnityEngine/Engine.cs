// Stand-in for Unity's engine, not Unity itself: the host's side of it, the scene's objects and the
// frame loop that calls the game's scripts (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static MonoBehaviour[] underPointer = new MonoBehaviour[0];

        /// <summary>
        /// Starts a new play session, as Unity's domain reload does: an empty scene, no input, and
        /// every static field of the game's scripts back to its default.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            underPointer = new MonoBehaviour[0];
            Input.mousePosition = new Vector3();
            Input.ReleaseMouse();
            Input.EndFrame();
            foreach (Type type in typeof(Engine).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }

        /// <summary>
        /// One frame: Start where not yet called; OnMouseOver to what is under the pointer, and
        /// OnPointerEnter or OnPointerExit where the pointer came onto or left a handler; Update on
        /// every live component; then the objects given to Destroy go.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Start(behaviour);
            }
            Vector3 pointer = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            MonoBehaviour[] under = Object.FindObjectsOfType<MonoBehaviour>().Where(b => IsUnder(b.transform, pointer)).ToArray();
            foreach (MonoBehaviour behaviour in under)
            {
                Call(behaviour, "OnMouseOver");
            }
            foreach (IPointerExitHandler handler in underPointer.Except(under).OfType<IPointerExitHandler>())
            {
                handler.OnPointerExit(new PointerEventData());
            }
            foreach (IPointerEnterHandler handler in under.Except(underPointer).OfType<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(new PointerEventData());
            }
            underPointer = under;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Start(behaviour);
                Call(behaviour, "Update");
            }
            foreach (GameObject gameObject in doomed)
            {
                DestroyNow(gameObject);
            }
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// The point lies within the box of the object's position plus or minus half its scale.
        /// </summary>
        private static bool IsUnder(Transform transform, Vector3 point)
        {
            Vector3 position = transform.position;
            return Math.Abs(point.x - position.x) <= transform.localScale.x / 2 && Math.Abs(point.y - position.y) <= transform.localScale.y / 2;
        }

        private static void Start(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        /// <summary>
        /// Calls the callback by name, private or public, where the component has it.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string callback)
        {
            behaviour.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// OnDestroy on each component of the object, then the same for its children.
        /// </summary>
        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                Call(behaviour, "OnDestroy");
            }
            foreach (Transform child in gameObject.transform.children)
            {
                DestroyNow(child.gameObject);
            }
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }
    }
}
