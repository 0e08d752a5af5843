// Stand-in for the Unity engine: GameObject (components, activation, Awake on activation, destruction).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        readonly Transform ownTransform;
        bool activeFlag = true;

        public GameObject(string name) : this(name, false)
        {
        }

        // Assets (prefabs built by the Resources loader) are never awoken nor updated.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            if (!asset)
            {
                EngineLoop.sceneObjects.Add(this);
            }
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy { get { return !destroyed && activeFlag && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (destroyed || value == activeFlag)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeFlag = value;
            HierarchyChanged(wasActive);
        }

        internal void SetActiveFlag(bool value)
        {
            activeFlag = value;
        }

        /// <summary>
        /// Activation runs only Awake, and deactivation only stops coroutines; Unity also calls
        /// OnEnable and OnDisable on the behaviours of the tree.
        /// </summary>
        internal void HierarchyChanged(bool wasActive)
        {
            bool isActive = activeInHierarchy;
            if (isActive && !wasActive)
            {
                AwakeTree();
            }
            else if (!isActive && wasActive)
            {
                ForEachInTree(this, go =>
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            EngineLoop.StopCoroutinesOf(mb);
                        }
                    }
                });
            }
        }

        // Runs Awake for every not yet awoken behaviour on the objects of this tree that are active in hierarchy.
        internal void AwakeTree()
        {
            if (isAsset || EngineLoop.awakeSuspended > 0 || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    EngineLoop.RunAwake(mb);
                }
            }
            foreach (Transform child in ownTransform.children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in ownTransform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components)
            {
                c.MarkDestroyed();
            }
            ownTransform.Detach();
            destroyed = true;
            EngineLoop.sceneObjects.Remove(this);
        }

        static void ForEachInTree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.ownTransform.children.ToArray())
            {
                ForEachInTree(child.gameObject, action);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(this, list, includeInactive);
            }
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            foreach (Component c in go.components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.ownTransform.children)
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, list, includeInactive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour mb && !isAsset && activeInHierarchy && EngineLoop.awakeSuspended == 0)
            {
                EngineLoop.RunAwake(mb);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (!isAsset && component is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
            }
        }
    }
}
