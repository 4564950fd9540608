// Stand-in for UnityEngine.GameObject (Unity 5): components, tags, layers, active state and the scene queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isPrefab;
        private readonly Transform transformComponent;

        /// <summary>
        /// Any string may be set here, whereas Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Of the given types only RectTransform counts, and only to pick the transform kind. Unity
        /// also adds each listed component, which this stub does not.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformComponent = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformComponent.go = this;
            this.components.Add(transformComponent);
            Engine.Created(this);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transformComponent.parentTransform;
                return activeFlag && (parent is null || parent.go.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
                return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(this, found);
            return found.ToArray();
        }

        private static void collect<T>(GameObject go, List<T> found)
        {
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.go.activeFlag && !child.destroyed)
                    collect(child.go, found);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parentTransform is null && g.name == parts[0]))
                {
                    Transform t = root.transform.FindChild(parts[1]);
                    if (t != null && t.go.activeInHierarchy)
                        return t.go;
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
