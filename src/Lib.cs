/*
 * Shared helpers: XML round-trips for any object and for dictionaries, which travel as
 * DictionarySerialize, plus random spreads, a signed angle and a shortcut to the connection check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

public static class Lib
{
    public static string SerializeToString(this object obj)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
        StringWriter textWriter = new StringWriter();
        xmlSerializer.Serialize(textWriter, obj);
        return textWriter.ToString();
    }
    public static T DeserializeString<T>(this string sourceString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        StringReader textReader = new StringReader(sourceString);
        // With XmlResolver set to null the reader resolves no external entities or DTD references
        // while parsing.
        XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { XmlResolver = null });
        return (T)serializer.Deserialize(xmlReader);
    }
    public static string SerializeToString<TKey, TValue>(this Dictionary<TKey, TValue> obj)
    {
        // The dictionary's Count becomes the array length, so every pair is copied.
        DictionarySerialize<TKey, TValue> dictionarySerialize = new DictionarySerialize<TKey,TValue>(obj.Count,obj);
        XmlSerializer xmlSerializer = new XmlSerializer(dictionarySerialize.GetType());
        StringWriter textWriter = new StringWriter();
        xmlSerializer.Serialize(textWriter, dictionarySerialize);
        return textWriter.ToString();
    }
    public static Dictionary<TKey, TValue> DeserializeString<TKey, TValue>(this string sourceString)
    {

        XmlSerializer serializer = new XmlSerializer(typeof(DictionarySerialize<TKey, TValue>));
        StringReader textReader = new StringReader(sourceString);
        XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { XmlResolver = null });
        DictionarySerialize<TKey, TValue> dictionarySerialize = (DictionarySerialize<TKey, TValue>)serializer.Deserialize(xmlReader);
        // Rebuilding throws if the XML repeats a key, since GetDictionary uses Add.
        return dictionarySerialize.GetDictionary();
    }


    public static float RandomizePlusMinusValue(this float floatValue, float value)
    {
        // The float Range includes both ends: 10 with value 2 gives 8 to 12.
        return UnityEngine.Random.Range(floatValue - value, floatValue + value);
    }

    public static int RandomizePlusMinusValue(this int intValue, int value)
    {
        return UnityEngine.Random.Range(intValue - value, intValue + value);
    }


    /// <summary>
    /// Passes each index, not the element, so the action reads or writes the array itself;
    /// MimelixMain fills and updates its array this way.
    /// </summary>
    public static void ArrayPassingThrough<T>(this T[] array, Action<int> action)
    {
        for (int i = 0; i < array.Length; i++)
        {
            action(i);
        }
    }

    public static float RandomizeTimer(this float timer)
    {
        // A spread of a fifth either way: 0.2 gives 0.16 to 0.24, and 5 gives 4 to 6.
        float randomizeValue = timer / 5;

        return timer + UnityEngine.Random.Range(-randomizeValue, randomizeValue);
    }

    public static int GetRandomCount(this MimelixMonoBehaviour mono, int min, int max)
    {
        // Adding 1 makes the int max reachable: min 1 and max 3 give 1, 2 or 3; the float overload
        // already includes max.
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static float GetRandomCount(this MimelixMonoBehaviour mono, float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 normal)
    {
        // Atan2 of the cross product's part along normal and of the dot product gives degrees from
        // -180 to 180: v1 (1,0,0), v2 (0,1,0) and normal (0,0,1) give 90, and swapping v1 and v2
        // gives -90.
        return Mathf.Atan2(
            Vector3.Dot(normal, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public static void CheckInternetConnection(this MimelixMonoBehaviour mono, Action<bool> action)
    {
        InternetConnection.Instance.CheckInternetConnection(action);
    }
}
