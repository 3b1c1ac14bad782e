/*
 * A named value template that implements IParameter by wrapping a ParameterBase. Setup takes the
 * value attribute, lets a named TemplateUtStorage override it under this template's name, and then
 * reads optional min and max bounds. Every assignment goes through SetValue, which skips unchanged
 * values, clamps numbers, raises OnChange and writes the value back to storage.
 */
using System;
using UnityEngine;

public class TemplateUtParameter : TemplateBase, IParameter
{
    private IStorage mStorage;

    private float? mMin;
    private float? mMax;

    private ParameterBase mParameter = new ParameterBase();

    public event OnChangeParameterEvent OnChange;

    public override void OnSetup(UTXmlParser.Tag tag)
    {

        Debug.Log("IT IS START OF TemplateUtParameter __________");

        UTXmlParser.Attribute valueAttribute = Tag.FindAttribute("value");
        if (valueAttribute != null)
        {
            Value = Parameter.Parse(valueAttribute.Value);
        }
        else
        {
            Value = string.Empty;
        }
        UTXmlParser.Attribute storageAttribute = Tag.FindAttribute("storage");
        if (storageAttribute != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateUtStorage>(storageAttribute.Value);
            // The storage key is the template's name, and an existing stored value replaces the
            // value attribute.
            if (mStorage.HasKey(name))
            {
                Value = mStorage.GetValue(name);
            }
        }
        // Min and max are read after the assignments above, so the initial and stored values are
        // not clamped.
        UTXmlParser.Attribute minAttribute = Tag.FindAttribute("min");
        if (minAttribute != null)
        {
            mMin = minAttribute.Value.AsFloat();
        }
        UTXmlParser.Attribute maxAttribute = Tag.FindAttribute("max");
        if (maxAttribute != null)
        {
            mMax = maxAttribute.Value.AsFloat();
        }
    }

    /// <summary>
    /// Restores the stored value through SetValue, so it is clamped, raises OnChange and is saved
    /// again. A null stored value leaves the current value unchanged.
    /// </summary>
    public void Reset()
    {
        if (mStorage != null)
        {
            object value = mStorage.GetValue(name);
            if (value != null)
            {
                Value = value;
            }
        }
    }

    #region IParameter interface

    public string Name
    {
        get { return gameObject.name; }
    }

    public object Value
    {
        get
        {
            return mParameter.Value;
        }
        set
        {
            SetValue(value);
        }
    }

    public bool IsString
    {
        get { return mParameter.IsString; }
    }

    public bool IsInteger
    {
        get { return mParameter.IsInteger; }
    }

    public bool IsFloat
    {
        get { return mParameter.IsFloat; }
    }

    public bool IsBoolean
    {
        get { return mParameter.IsBoolean; }
    }

    public bool IsLong
    {
        get { return mParameter.IsLong; }
    }

    public string ValueAsString
    {
        get { return mParameter.ValueAsString; }
    }

    public int ValueAsInteger
    {
        get { return mParameter.ValueAsInteger; }
    }

    public float ValueAsFloat
    {
        get { return mParameter.ValueAsFloat; }
    }

    public bool ValueAsBoolean
    {
        get { return mParameter.ValueAsBoolean; }
    }

    public long ValueAsLong
    {
        get { return mParameter.ValueAsLong; }
    }

    #endregion

    /// <summary>
    /// Equality and hashing are delegated to the wrapped ParameterBase.
    /// </summary>
    public override bool Equals(object obj)
    {
        return mParameter.Equals(obj);
    }

    public override int GetHashCode()
    {
        return mParameter.GetHashCode();
    }

    private void SetValue(object value)
    {
        // An equal value returns early, with no OnChange and no storage write.
        if (mParameter.Equals(value))
        {
            return;
        }

        if (value is int)
        {
            // Ints are compared with the bounds truncated to int, and max is tested before min. A
            // max of 10.7 becomes 10, so setting 12 stores 10.
            if (mMax != null && (int)value >= (int)mMax.Value)
            {
                mParameter.Value = (int)mMax.Value;
            }
            else if (mMin != null && (int)value <= (int)mMin.Value)
            {
                mParameter.Value = (int)mMin.Value;
            }
            else
            {
                mParameter.Value = value;
            }
        }
        else if (value is float)
        {
            // With min 0 and max 1, 1.5f becomes 1 and -0.2f becomes 0.
            if (mMax != null && (float)value >= mMax.Value)
            {
                mParameter.Value = mMax.Value;
            }
            else if (mMin != null && (float)value <= mMin.Value)
            {
                mParameter.Value = mMin.Value;
            }
            else
            {
                mParameter.Value = value;
            }
        }
        else
        {
            // Strings, longs, booleans and any other types are stored without clamping.
            mParameter.Value = value;
        }
        // Listeners are notified before the storage write.
        SendOnChange();
        SaveValueToStorage();
    }

    private void SendOnChange()
    {
        if (OnChange != null )
        {
            OnChange(this);
        }
    }

    private void SaveValueToStorage()
    {
        if (mStorage != null)
        {
            mStorage.SetValue(name, Value);
        }
    }
}
