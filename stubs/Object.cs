// Stand-in for the Unity engine: Object (name, null-equality of destroyed objects, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other == null ? IsNull(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This gives the short type name, as in Cube (GameObject), unlike Unity, which gives the
        /// full name, Cube (UnityEngine.GameObject).
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = SourceRoot(original).transform;
            return Clone(original, null, true, source.position, source.rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject instead.");
            }
            else if (obj is Component component)
            {
                // The component leaves its GameObject's list and counts as null at once here,
                // unlike Unity, which delays the destruction until after the current frame's
                // Update loop.
                component.gameObject.components.Remove(component);
                component.MarkDestroyed();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static GameObject SourceRoot(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return go;
            }
            if (original is Component component)
            {
                return component.gameObject;
            }
            throw new ArgumentException("The stand-in can only instantiate GameObjects and Components.");
        }

        // Copies the tree, points references inside it at the copies, places it, then wakes it.
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = SourceRoot(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            EngineLoop.awakeSuspended++;
            try
            {
                copy = CopyTree(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                    FillSerializedNulls(pair.Value);
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                if (place)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }
            finally
            {
                EngineLoop.awakeSuspended--;
            }
            copy.AwakeTree();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, false);
            copy.SetActiveFlag(source.activeSelf);
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(component, clone));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CopyTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Instance fields declared below the stand-in's own bookkeeping classes.
        static FieldInfo[] CopiedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Every instance field is copied, including private and NonSerialized ones, and a
            // reference of any other kind than an Object, array, List or serializable class is
            // shared with the original. Unity copies only serialized fields, so the other fields
            // of a Unity clone keep their initial values.
            foreach (FieldInfo field in CopiedFields(source.GetType()))
            {
                field.SetValue(target, Remap(field.GetValue(source), map));
            }
            if (source is Behaviour behaviour)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object copy) ? copy : value;
            }
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                if (array.GetType().GetElementType().IsPrimitive)
                {
                    return result;
                }
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(Remap(result.GetValue(i), map), i);
                }
                return result;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Serializable classes of the game or the libraries are copied by value, as the engine does.
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                if (map.TryGetValue(value, out object done))
                {
                    return done;
                }
                object copy = Activator.CreateInstance(type, true);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // As the engine's serialization leaves them, a prefab's or a copy's serialized strings, arrays and lists are never null.
        internal static void FillSerializedNulls(object component)
        {
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(component) == null)
                    {
                        // A null field of a serializable class of the game stays null here,
                        // whereas Unity's serializer fills such a field with a new instance.
                        Type ft = f.FieldType;
                        if (ft == typeof(string))
                        {
                            f.SetValue(component, "");
                        }
                        else if (ft.IsArray)
                        {
                            f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                        }
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        {
                            f.SetValue(component, Activator.CreateInstance(ft));
                        }
                    }
                }
            }
        }
    }
}
