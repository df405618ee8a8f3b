// Stands in for Unity's engine (no Unity here): objects, components, messages, Instantiate and Destroy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // As Unity's objects do, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<Object, Object>();
        var clone = original.Clone(null, map);
        foreach (var pair in map)
            if (pair.Key is Component)
                foreach (var field in SerializedFields(pair.Key.GetType()))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
        clone.name = original.name + "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    /// <summary>
    /// Takes effect at once and casts to GameObject, so passing a component throws
    /// InvalidCastException, while Unity delays destruction to the end of the frame and removes a
    /// passed component on its own.
    /// </summary>
    public static void Destroy(Object obj)
    {
        foreach (var g in ((GameObject)obj).Hierarchy().ToList())
        {
            GameObject.scene.Remove(g);
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
    }

    static IEnumerable<FieldInfo> SerializedFields(System.Type type)
    {
        for (; type != typeof(Component); type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && Serialized(field.FieldType))
                    yield return field;
    }

    static bool Serialized(System.Type type) => type.IsArray ? Serialized(type.GetElementType())
        : type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine" && (type.IsValueType || typeof(Object).IsAssignableFrom(type));

    static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is System.Array array)
        {
            var copy = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
                copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
        return value is Object obj && map.TryGetValue(obj, out var counterpart) ? counterpart : value;
    }
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    /// <summary>
    /// Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's behaviours.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(child => child.gameObject.Hierarchy()).Prepend(this);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    Component AddComponent(System.Type type)
    {
        var component = (Component)System.Activator.CreateInstance(type, true);
        component.gameObject = this;
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Inactive objects are searched too, while Unity's default skips them.
    /// </summary>
    public T GetComponentInChildren<T>() => Hierarchy().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    /// <summary>
    /// An undefined tag gives an empty array here, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public void SendMessage(string methodName, object value = null)
    {
        bool received = false;
        foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            received |= behaviour.Call(methodName, value);
        // Unity logs an error when no receiver exists rather than throwing.
        if (!received && !destroyed)
            throw new System.MissingMethodException($"SendMessage {methodName} has no receiver on {name}");
    }

    internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
    {
        var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
        clone.transform.parent = parent;
        map[this] = clone;
        map[transform] = clone.transform;
        foreach (var component in components)
            map[component] = clone.AddComponent(component.GetType());
        foreach (var child in transform.children)
            child.gameObject.Clone(clone.transform, map);
        return clone;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.Later(Time.time + time, this, () => Call(methodName, null));

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    // The method of that name, of any access, with no argument or one that takes the value.
    internal bool Call(string methodName, object value)
    {
        for (var type = GetType(); type != typeof(MonoBehaviour) && !destroyed; type = type.BaseType)
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var parameters = method.GetParameters();
                if (method.Name == methodName && (parameters.Length == 0 || parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { value }, null);
                    return true;
                }
            }
        return false;
    }
}

[System.AttributeUsage(System.AttributeTargets.Field)]
public class SerializeField : System.Attribute { }

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    [SerializeField] Quaternion rotationValue = new Quaternion(0, 0, 0, 1);
    Transform parentValue;
    internal readonly List<Transform> children = new List<Transform>();

    // Children move with their parent's position only.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Transform parent
    {
        get => parentValue;
        set
        {
            var keep = position;
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
            position = keep;
        }
    }

    public Quaternion rotation
    {
        // This rotation is never combined with the parent's, unlike Unity's world rotation.
        get => rotationValue;
        set
        {
            float n = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
            rotationValue = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
        }
    }

    public Vector3 eulerAngles => rotation.eulerAngles;
    public Transform GetChild(int index) => children[index];
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    internal Vector3 Scaled(Vector2 size) => new Vector3(size.x * Mathf.Abs(localScale.x), size.y * Mathf.Abs(localScale.y), 0);
}
