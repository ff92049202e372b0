using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// Abstract file to save and load data
/// </summary>
public abstract class AbstractDataStorer  
{

	private BinaryFormatter bf = new BinaryFormatter();

    /// <summary>
    /// Data of the given type only: the formatter builds no other types
    /// </summary>
    /// <param name="dataType"></param>
    protected AbstractDataStorer(Type dataType)
    {
        // Every Deserialize call resolves types through this binder, so a stream naming a type
        // outside the allowed set throws and is handled by the catch blocks below.
        bf.Binder = new DataBinder(dataType);
    }

    /// <summary>
    /// Save object
    /// </summary>
    /// <param name="data"></param>
    /// <param name="filename"></param>
    protected virtual void Save(object data,string filename)
    {
        this.SaveData(data, filename);
    }

    /// <summary>
    /// Implementation to save in device its data
    /// </summary>
    private void SaveData(object data, string filename)
    {
        MemoryStream memoryStream = new MemoryStream();
        bf.Serialize(memoryStream, data);
        // Data lives in PlayerPrefs as a Base64 string under the filename key, because PlayerPrefs
        // stores only strings, ints and floats.
        PlayerPrefs.SetString(filename, System.Convert.ToBase64String(memoryStream.ToArray()));
        
        memoryStream.Close();
        memoryStream.Dispose();
    }

    /// <summary>
    /// Load data
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    protected virtual object Load(string fileName)
    {
        return LoadData(fileName);
    }

    /// <summary>
    /// Load Data in device
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private object LoadData(string fileName)
    {
        object retVal = null;
        string savedData = string.Empty;
        //Check if have a save key
        if(PlayerPrefs.HasKey(fileName))
        {
            savedData = PlayerPrefs.GetString(fileName, string.Empty);
        }
        //return if empty
        if (savedData == string.Empty) return null;

		//Decode the data to transfer apply
		MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(savedData));

        try
        {
            retVal = bf.Deserialize(memoryStream);
        }
        catch(Exception e)
        {
             //If error delete save key
             retVal = null;
             // A save that can't be read is deleted and its raw text is kept under "backup". This
             // overwrites any earlier backup.
             PlayerPrefs.DeleteKey(fileName);
             PlayerPrefs.SetString("backup",savedData);
             Logger.Log(e.Message);
        }
        finally
        {
            memoryStream.Close();
            memoryStream.Dispose();
            memoryStream = null;
        }
    
        //retun the data processed
        return retVal;
    }

    /// <summary>
    /// Get raw string data
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public string GetRawData(string fileName)
    {
        //Check if have a save key
        if (PlayerPrefs.HasKey(fileName))
        {
            return PlayerPrefs.GetString(fileName, string.Empty);
        }

        // Null means there is no key. An empty string means the key holds an empty value.
        return null;
    }

    /// <summary>
    /// Deserialize raw string data
    /// </summary>
    /// <param name="dataString"></param>
    /// <returns></returns>
    public object Deserialize(string dataString)
    {
        object retVal = null;

        //Decode the data
        MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(dataString));

        // Once the input decodes as Base64, it is stored before deserializing, so it is kept even
        // when deserializing fails.
        PlayerPrefs.SetString("backupServer", dataString);

        try
        {
            retVal = bf.Deserialize(memoryStream);
        }
        catch (Exception e)
        {
            // On failure this returns null. No key is deleted here.
            retVal = null;
            Logger.Log(e.Message);
        }
        finally
        {
            memoryStream.Close();
            memoryStream.Dispose();
            memoryStream = null;
        }

        //retun the data processed
        return retVal;
    }

    /// <summary>
    /// Clear data
    /// </summary>
    /// <param name="fileName"></param>
    public void Clear(string fileName)
    {
        //Check if have a save key
        if (PlayerPrefs.HasKey(fileName))
        {
            PlayerPrefs.DeleteKey(fileName);
        }
    }

    /// <summary>
    /// Binds the data's type and the types of its fields, refuses any other
    /// </summary>
    private class DataBinder : SerializationBinder
    {
        private HashSet<Type> m_allowed = new HashSet<Type>();

        public DataBinder(Type dataType)
        {
            Allow(dataType);
        }

        private void Allow(Type type)
        {
            // Add returns false for a type already seen, which stops the recursion on
            // self-referencing or repeated types.
            if (!m_allowed.Add(type)) return;
            // Arrays bring in their element type, and generic types bring in their type arguments.
            if (type.HasElementType) Allow(type.GetElementType());
            foreach (Type argument in type.GetGenericArguments()) Allow(argument);
            // GetFields does not return private fields declared in base classes, so their types
            // are allowed only when reached some other way.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // NonSerialized fields are skipped because the formatter never writes them.
                if (!field.IsNotSerialized) Allow(field.FieldType);
            }
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // An unresolvable name gives null and is refused the same way as a type that isn't
            // allowed.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !m_allowed.Contains(type)) throw new SerializationException("Type not allowed in data: " + typeName);
            return type;
        }
    }

}
