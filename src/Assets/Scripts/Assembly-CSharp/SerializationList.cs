/*
 * Wrappers that let JsonUtility handle a List or Dictionary, which it cannot serialize at the top
 * level. The list is kept as a serialized field. The dictionary is copied into parallel keys and
 * values lists before serialization and rebuilt from them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    private List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }
}

[System.Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs entries by index; if the lists differ in length, the extras are dropped, e.g. 3
        // keys and 2 values give 2 entries.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
