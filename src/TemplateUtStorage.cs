/*
 * Combines several storage components into one IStorage. OnSetup reads a comma-separated "type"
 * list, adds one component per entry to the same GameObject, and then loads them all. A read
 * returns the first layer that answers, in list order. Writes, loads and saves go to every layer,
 * so a value set once is written to all of them.
 */
using System;
using System.Collections.Generic;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtStorage : TemplateBase, IStorage
{
    private IStorage                mStorage;
    private List<IStorage>          storages = new List<IStorage>();

    public TemplateUtStorage()
    {
    }

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtStorage __________");
        UTXmlParser.Attribute type = Tag.FindAttribute( "type" );
        if ( type != null )
        {
            // Each entry is either "Name" or "Name(settings)", and the component type is looked up
            // as "Storage" plus the name. For example, "Prefs(abc)" gives type "StoragePrefs", set
            // up with "abc".
            storages = new List<IStorage>();
          
            string             types = type.Value;
            string[]           arrayOfStorages = types.Split(',');
            foreach ( string serialized in arrayOfStorages )
            {
                int index = serialized.IndexOf('(');
                if (index >= 0)
                {
                    string typeName = serialized.Remove(index);
                    // Everything from the first '(' onward becomes the settings string, with
                    // parentheses and spaces trimmed from both ends.
                    string setString = serialized.Substring(serialized.IndexOf('(')).Trim(new char[] { '(', ')', ' ' });

                    var storageType = Reflection.GetType("Storage" + typeName);

                    if (storageType != null)
                    {
                        IStorage storage = (gameObject.AddComponent(storageType)) as IStorage;
                        storage.Setup(new ParameterBase(setString));
                        storages.Add(storage);

                    }
                    else
                    {
                        UnityEngine.Debug.LogError("No available storage =" + typeName);
                    }
                }
                else
                {


                    // Entries without parentheses are added without a Setup call.
                    var storageType = Reflection.GetType("Storage" + serialized);

                    if (storageType != null)
                    {
                        IStorage storage = (gameObject.AddComponent(storageType)) as IStorage;
                        storages.Add(storage);

                    }
                    else
                    {
                        UnityEngine.Debug.LogError("No available storage =" + serialized);
                    }
                }
            }
        }
        
        // Runs even when no "type" was given; there are then no layers to load.
        Load();
    }
    
    public bool HasKey( string key )
    {
        // True as soon as any layer reports the key.
        for (var k = 0; k < storages.Count; k++)
        {
            if (storages[k].HasKey (key))
            {
                return true;
            }
        }
        
            

        return false;
    }

    public object GetValue( string key )
    {
        // A null result counts as "not here", so a layer that holds null for a key lets the lookup
        // fall through to later layers.
        for (var k = 0; k < storages.Count; k++)
        {

            // We stop the search if the Value will be found. 
            object result = storages[k].GetValue (key);
            UnityEngine.Debug.Log("storag = "+ storages[k] + "   result = " + result + " key = " + key);
            if (result != null)
            {
                return result;
            }
        }



        return null;
    }

    public void SetValue( string key, object value )
    {
       foreach(var s in storages)
        {
            s.SetValue(key,value);
        }
    }

    public bool Load()
    {
         foreach (var s in storages)
        {
            s.Load();
        }
        // Reports success whatever the layers' Load calls return.
        return true;
    }

    public void Save()
    {
       foreach(var s in storages)
        {
            s.Save();
        }
    }

    /// <summary>
    /// Does nothing, because the layers are configured from the tag in OnSetup rather than through
    /// this method.
    /// </summary>
    public void Setup( IParameter parameter )
    {
      
    }
}
