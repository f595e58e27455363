/*
 * Keeps typed game values in one int-keyed dictionary and moves that dictionary to and from binary
 * form. The data can go to a file under Unity's persistent data folder, to a Base64 string in
 * PlayerPrefs, or to a byte array. Every load passes through SaveBinder, which limits the types
 * the stream may create. A failed load returns false and leaves the current data unchanged. No
 * data at all (null or empty bytes, or an absent PlayerPrefs entry) loads as an empty dictionary
 * and returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
public class PSaveKit
{
    /// <summary>
    /// Values of every type share this one dictionary, so reading a key with a getter for another
    /// type throws: SetInt(5, 3) then GetLong(5, 0) fails unboxing the boxed int as long with
    /// InvalidCastException.
    /// </summary>
    public Dictionary<int, object> dataBox = new Dictionary<int, object>();


    //===============================================================

    public void SetBool(int key, bool value)
    {
        // A new key is added and an existing key is overwritten, the same in every setter below,
        // so the last write to a key wins whatever its type.
        if ( dataBox.ContainsKey(key) == false )
            dataBox.Add(key, value);
        else
            dataBox[key] = value;
    }
    public void SetInt(int key, int value)
    {
        if ( dataBox.ContainsKey(key) == false )
            dataBox.Add(key, value);
        else
            dataBox[key] = value;
    }
    public void SetLong(int key, long value)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, value);
        else
            dataBox[key] = value;
    }
    public void SetFloat(int key, float value)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, value);
        else
            dataBox[key] = value;
    }
    public void SetString(int key, string value)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, value);
        else
            dataBox[key] = value;
    }
    /// <summary>
    /// The reference is stored as is. A T outside the types SaveBinder accepts still saves, but a
    /// later Load of that data returns false.
    /// </summary>
    public void SetObject<T>(int key, T t)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, t);
        else
            dataBox[key] = t;
    }
    /// <summary>
    /// The array itself is stored, not a copy, so changing its elements afterwards changes what
    /// gets saved.
    /// </summary>
    public void SetIntArray(int key ,int [] values)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, values);
        else
            dataBox[key] = values;
    }
    public void SetFloatArray(int key, float[] values)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, values);
        else
            dataBox[key] = values;
    }
    public void SetStringArray(int key, string[] values)
    {
        if (dataBox.ContainsKey(key) == false)
            dataBox.Add(key, values);
        else
            dataBox[key] = values;
    }

    //================================================================

    public bool GetBool(int key, bool defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        // A missing key gives defaultValue, but a key holding another type throws
        // InvalidCastException rather than falling back to the default.
        return (bool)dataBox[key];
    }
    public int GetInt(int key , int defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (int)dataBox[key];
    }
    public long GetLong(int key , long defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (long)dataBox[key];
    }
    public float GetFloat(int key , float defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (float)dataBox[key];
    }
    public string GetString(int key , string defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (string)dataBox[key];
    }
    public T GetObject<T>(int key , T defaultT)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultT;

        // For a reference-type T the stored object itself comes back, so edits to it change the
        // saved data without a Set call.
        return (T)dataBox[key];
    }
    public int [] GetIntArray(int key, int[] defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (int[])dataBox[key];
    }
    public float[] GetFloatArray(int key, float[] defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (float[])dataBox[key];
    }
    public string[] GetStringArray(int key, string[] defaultValue)
    {
        if (dataBox.ContainsKey(key) == false)
            return defaultValue;

        return (string [])dataBox[key];
    }



    private void ResetDic()
    {
        // The dictionary is replaced rather than cleared, so a reference a caller took from the
        // public field keeps the old contents.
        dataBox = new Dictionary<int, object>();
    }
    private string GetPath(string fileName)
    {
        // FileStream does not create folders, so a fileName with subfolders needs them to exist
        // already.
        return Application.persistentDataPath + "/" + fileName;
    }

    public bool Load(byte[] byteData)
    {
        // Null or empty input counts as a fresh save: the data is emptied and true is returned.
        if ((byteData == null) || (byteData.Length == 0))
        {
            ResetDic();
            return true;
        }

        bool loadSuccess = true;
        BinaryFormatter bf = null;
        MemoryStream ms = null;

        try
        {
            bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();
            ms = new MemoryStream(byteData);
            // dataBox is assigned only after Deserialize and the cast both succeed, so on any
            // failure the previous data stays in place.
            dataBox = (Dictionary<int, object>)bf.Deserialize(ms);

        }
        catch (Exception)
        {
            loadSuccess = false;

        }
        finally
        {
            if (ms != null)
                ms.Close();
        }

        return loadSuccess;
    }

    public bool Load(string fileName)
    {
        bool loadSuccess = true;

        FileStream fs = null;
        BinaryFormatter bf = null;

        try
        {
            // FileMode.Open throws when the file is missing, so a first run returns false with the
            // data kept, unlike the byte and PlayerPrefs loads.
            fs = new FileStream(GetPath(fileName), FileMode.Open);
            bf = new BinaryFormatter();
            bf.Binder = new SaveBinder();

            dataBox = (Dictionary<int, object>)bf.Deserialize(fs);

        }
        catch (Exception)
        {

            loadSuccess = false;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }

            bf = null;
        }

        return loadSuccess;
    }

    public bool IsEmptyData
    {
        get
        {
            return dataBox.Count == 0;
        }
    }

    // for iOS , Android
    public bool LoadFromPlayerPrefs(string saveKey)
    {
        bool loadSuccess = true;

        BinaryFormatter bf = null;
        MemoryStream ms = null;

        try
        {
            string base64 = PlayerPrefs.GetString(saveKey, string.Empty);

            // A missing or empty entry means no save yet: the data is emptied and the load counts
            // as success.
            if (string.IsNullOrEmpty(base64) == true)
            {
                ResetDic();
            }
            else
            {

                bf = new BinaryFormatter();
                bf.Binder = new SaveBinder();
                // Text that is not valid Base64 throws FormatException, which gives false with the
                // data unchanged.
                ms = new MemoryStream(Convert.FromBase64String(base64));

                dataBox = (Dictionary<int, object>)bf.Deserialize(ms);
            }
        }
        catch (Exception)
        {
            loadSuccess = false;

        }
        finally
        {
            if (ms != null)
            {
                ms.Close();
                ms = null;
            }

            bf = null;
        }

        return loadSuccess;
    }

    // for iOS , Android
    public bool SaveToPlayerPrefs(string saveKey)
    {
        bool saveSuccess = true;

        BinaryFormatter bf = null;
        MemoryStream ms = null;

        try
        {
            bf = new BinaryFormatter();
            ms = new MemoryStream();

            // No binder is needed to write, but this fails and returns false if any stored value's
            // type is not serializable.
            bf.Serialize(ms, dataBox);

            PlayerPrefs.SetString(saveKey, System.Convert.ToBase64String(ms.ToArray()));
            // PlayerPrefs.Save writes every pending preference to storage at once, including ones
            // set elsewhere.
            PlayerPrefs.Save();
        }
        catch (Exception)
        {
            saveSuccess = false;
        }
        finally
        {
            if (ms != null)
            {
                ms.Close();
                ms = null;
            }

            bf = null;
        }

        return saveSuccess;
    }

    public bool Save(string fileName)
    {
        bool saveSuccess = true;

        FileStream fs = null;
        BinaryFormatter bf = null;

        
        try
        {
            // FileMode.Create makes a new file or truncates an existing one before anything is
            // written.
            fs = new FileStream(GetPath(fileName), FileMode.Create);
            bf = new BinaryFormatter();

            bf.Serialize(fs, dataBox);
        }
        catch (Exception)
        {
            saveSuccess = false;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }

            bf = null;
        }

        return saveSuccess;
    }

    public byte[] ToByteArray()
    {
        BinaryFormatter bf = null;
        MemoryStream ms = null;
        byte[] byteData = null;

        try
        {
            bf = new BinaryFormatter();
            ms = new MemoryStream();

            bf.Serialize(ms, dataBox);

            byteData = ms.ToArray();
        }
        catch (Exception)
        {
            // Failure gives null, and Load(byte[]) treats null as empty data, so passing this
            // result straight back would empty the data.
            byteData = null;
        }
        finally
        {
            if (ms != null)
                ms.Close();
        }

        return byteData;
    }

    // A save holds only primitives, strings and dates, arrays of them, and lists and dictionaries of them:
    // any other type in the data is refused before it is made.
    private class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // This runs for every type named in the stream before an instance is built. A name
            // that does not resolve gives null and is refused like a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || IsSaveType(type) == false)
                throw new SerializationException("Not a save type: " + typeName);
            return type;
        }

        static bool IsSaveType(Type type)
        {
            // The checks recurse through array element types and generic arguments.
            // Dictionary<int, object> passes because its definition is Dictionary<,> and both int
            // and object pass. List<Vector3> fails because Vector3 is not primitive, string,
            // DateTime, object or generic.
            if (type.IsArray)
                return IsSaveType(type.GetElementType());
            if (type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(object))
                return true;
            if (type.IsGenericType == false)
                return false;

            Type def = type.GetGenericTypeDefinition();
            // A serialized Dictionary also stores its comparer, so the comparer types are allowed;
            // the default comparer's runtime generic type is taken from
            // EqualityComparer<int>.Default rather than named.
            return (def == typeof(List<>) || def == typeof(Dictionary<,>) || def == typeof(KeyValuePair<,>)
                || def == typeof(IEqualityComparer<>) || def == EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition())
                && Array.TrueForAll(type.GetGenericArguments(), IsSaveType);
        }
    }
}
