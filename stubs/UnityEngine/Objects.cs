// A stand-in for the Unity engine: objects, components, scripts and the frame that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            // Only GameObjects can be copied here; any other Object fails the cast, whereas Unity
            // clones components and assets too.
            return ((GameObject)original).Clone();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // A game object goes at the end of the frame; anything else has nothing to free.
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing in this stub, while Unity removes that
            // component.
            if (obj is GameObject gameObject)
            {
                Engine.doomed.Add(gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here, unlike Unity's AddComponent; the script first
            // runs at Start in the next frame.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // This object's and all its children's; inactive ones only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match && (includeInactive || activeInHierarchy))
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        /// <summary>
        /// An unknown tag simply gives null here, whereas Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.Find(obj => obj.tag == tag && obj.activeInHierarchy);
        }

        // A fresh transform and fresh components with the same values, put into the scene.
        internal GameObject Clone()
        {
            // Children are not copied, unlike Unity's Instantiate, which clones the whole
            // hierarchy.
            GameObject copy = new GameObject(name + "(Clone)");
            copy.tag = tag;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    copy.components.Add(component.Copy(copy));
                }
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        internal Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script)
            {
                script.started = false;
            }
            if (copy is SpriteRenderer sprite)
            {
                sprite.material = new Material { color = sprite.material.color };
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Setting a new parent leaves the object in the old parent's children list, and
                // assigning null throws. Unity moves the child and accepts null to detach it.
                parentTransform = value;
                value.children.Add(this);
            }
        }

        // Moves in the object's own space, turned by its z angle, or in world space.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            float angle = relativeTo == Space.Self ? rotation.eulerAngles.z / Mathf.Rad2Deg : 0;
            position += new Vector3(translation.x * MathF.Cos(angle) - translation.y * MathF.Sin(angle),
                                    translation.x * MathF.Sin(angle) + translation.y * MathF.Cos(angle),
                                    translation.z);
        }

        public void Rotate(Vector3 eulers)
        {
            rotation.eulerAngles += eulers;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = (IEnumerator)Engine.Call(this, methodName) };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // Half a frame brings a plain yield back on the next frame.
            resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
        }
    }

    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        // One frame: Start, FixedUpdate, the 2D physics step, Update, coroutines, then removals.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Send("Start");
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && coroutine.resumeAt <= Time.time + 1e-4f)
                {
                    coroutine.Resume();
                }
            }
            foreach (GameObject obj in doomed)
            {
                obj.destroyed = true;
                objects.Remove(obj);
            }
            doomed.Clear();
            Input.keys.Clear();
            Input.mouseDown = false;
        }

        internal static void Clear()
        {
            foreach (GameObject obj in objects)
            {
                obj.destroyed = true;
            }
            objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            Physics2D.contacts.Clear();
        }

        // Start goes once to each script that has not started; other messages to those that have.
        static void Send(string message)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                foreach (Component component in obj.components.ToArray())
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (script != null && script.enabled && obj.activeInHierarchy && !obj.destroyed && script.started != (message == "Start"))
                    {
                        script.started = true;
                        Call(script, message);
                    }
                }
            }
        }

        internal static void Send(GameObject obj, string message, object argument)
        {
            foreach (Component component in obj.components.ToArray())
            {
                if (component is MonoBehaviour script && script.enabled && script.started)
                {
                    Call(script, message, argument);
                }
            }
        }

        // Calls a method by name, private ones too, as Unity's messages do.
        public static object Call(object target, string method, params object[] arguments)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info == null ? null : info.Invoke(target, arguments);
        }
    }
}
