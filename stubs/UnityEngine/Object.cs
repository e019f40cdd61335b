// Stand-in for the game engine (UnityEngine.Object and its copies): not the engine itself.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<KeyValuePair<Component, Component>>();
            // Only a GameObject can be copied: a component passed in fails this cast, while Unity
            // clones its GameObject and returns the matching component of the clone.
            GameObject copy = Copy((GameObject)(Object)original, map, copies);
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        {
                            // Values other than engine objects and arrays of them are shared by
                            // reference, so a List field points at one list in both copies, while
                            // Unity's serializer gives the clone its own copy.
                            field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            return (T)(Object)copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = ((GameObject)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform) continue;
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
                copies.Add(new KeyValuePair<Component, Component>(component, added));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, map, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
            var array = value as Array;
            if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroying.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
