/*
 * Holds a dictionary as a count plus parallel Keys and Values arrays, a shape XmlSerializer can
 * write and read, since it cannot handle Dictionary itself; Lib builds one before serializing and
 * calls GetDictionary after deserializing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class DictionarySerialize<TKey, TValue>
{
    public int Length;
    public TKey[] Keys;
    public TValue[] Values;

    public DictionarySerialize()
    {
    }

    public DictionarySerialize(int length, Dictionary<TKey, TValue> dict)
    {
        Length = length;
        Keys = new TKey[length];
        Values = new TValue[length];
        // A Dictionary enumerates its Keys and Values in the same order, so index i of both arrays
        // is one pair.
        for (int i = 0; i < length; i++)
        {
            Keys[i] = dict.Keys.ElementAt(i);
            Values[i] = dict.Values.ElementAt(i);
        }
    }

    public Dictionary<TKey, TValue> GetDictionary()
    {
        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        for (int i = 0; i < Length; i++)
        {
            // Add throws if the stored arrays repeat a key.
            result.Add(Keys[i], Values[i]);
        }
        return result;
    }
}
