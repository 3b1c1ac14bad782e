using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Storage layer on PlayerPrefs (Ut.Storage type="Prefs"). Each key is a PlayerPrefs entry under
/// PREFIX, apart from the keys the scripts write to PlayerPrefs themselves, holding the value as
/// text, written at once and read back with its type through Parameter.Parse; a float always keeps
/// a '.' so that it comes back as a float. Setting null deletes the key.
/// </summary>
public class StoragePrefs : MonoBehaviour, IStorage
{
    public const string PREFIX = "Storage.";

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(PREFIX + key);
    }

    public object GetValue(string key)
    {
        return HasKey(key) ? Parameter.Parse(PlayerPrefs.GetString(PREFIX + key)) : null;
    }

    public void SetValue(string key, object value)
    {
        if (value == null) { PlayerPrefs.DeleteKey(PREFIX + key); return; }
        PlayerPrefs.SetString(PREFIX + key, ToText(value));
    }

    public bool Load()
    {
        return true;
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    public void Setup(IParameter parameter)
    {
    }

    private static string ToText(object value)
    {
        if (!(value is float) && !(value is double)) { return Convert.ToString(value, CultureInfo.InvariantCulture); }
        string text = ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
        if (text.Contains('.')) { return text; }
        int exponent = text.IndexOf('E');
        return exponent < 0 ? text + ".0" : text.Insert(exponent, ".0");
    }
}
