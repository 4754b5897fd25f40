/*
 * Wraps a non-generic Hashtable with typed getters. Scalars pass through Convert, arrays and maps
 * are cast directly, list-backed arrays are copied out of an ArrayList, and vectors are parsed
 * from comma-separated text. Every accessor goes through the indexer, so a missing key reads as
 * null before any conversion. The wrapped table is shared by reference with whoever passed it in,
 * so a change made on one side is seen on the other.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class HashtableEx : System.Collections.IEnumerable
{
    /// <summary>
    /// Replaced by the constructors or by SetData. It starts empty so that a wrapper built from
    /// null is still usable.
    /// </summary>
    protected Hashtable _data = new Hashtable();
    public HashtableEx(Hashtable data = null)
    {
        if (data == null) return;
        _data = data;
    }
    public HashtableEx(HashtableEx data)
    {
        // Shares the other wrapper's table rather than copying it.
        _data = data.GetData();
    }
    public IEnumerator GetEnumerator()
    {
        return _data.GetEnumerator();
    }
    public virtual void SetData(Hashtable data)
    {
        // Refusing null means _data is never null, so the other members need no null check.
        if (data == null)
            throw new ArgumentNullException();
        this._data = data;
    }
    public virtual Hashtable GetData()
    {
        return _data;
    }
    #region
    public virtual int GetCount()
    {
        return _data.Count;
    }
    public virtual bool Contains(object key)
    {
        return this._data.Contains(key);
    }
    public virtual bool ContainsKey(object key)
    {
        return this._data.ContainsKey(key);
    }
    public virtual bool ContainsValue(object value)
    {
        return this._data.ContainsValue(value);
    }
    /// <summary>
    /// Reading a missing key returns null rather than throwing, as Hashtable does, and setting a
    /// key overwrites any earlier value.
    /// </summary>
    public virtual object this[object key]
    {
        get { return this._data[key]; }
        set { this._data[key] = value; }
    }
    public virtual void Add(object key, object value)
    {
        // Unlike the indexer and AddData, this throws when the key already exists.
        this._data.Add(key, value);
    }
    public virtual void AddData(Hashtable data)
    {
        // Incoming entries overwrite existing keys with the same name; the source table is only
        // read, not kept.
        foreach (DictionaryEntry entry in data)
        {
            _data[entry.Key] = entry.Value;
        }
    }
    public virtual void Remove(object key)
    {
        this._data.Remove(key);
    }


    public virtual void Clear()
    {
        this._data.Clear();
    }

    /// <summary>
    /// The scalar getters use Convert, so a missing key gives the type's default, such as 0, false
    /// or an empty string. Text such as "12" is parsed, and a value outside the target range throws
    /// OverflowException, for example 300 through GetByte or -1 through GetShort, which converts to
    /// ushort.
    /// </summary>
    public bool GetBoolean(string key)
    {
        return Convert.ToBoolean(this[key]);
    }
    public byte GetByte(string key)
    {
        return Convert.ToByte(this[key]);
    }
    public char GetChar(string key)
    {
        return Convert.ToChar(this[key]);
    }
    public int GetInt(string key)
    {
        return Convert.ToInt32(this[key]);
    }
    public ushort GetShort(string key)
    {
        return Convert.ToUInt16(this[key]);
    }
    public long GetLong(string key)
    {
        return Convert.ToInt64(this[key]);
    }
    public double GetDouble(string key)
    {
        return Convert.ToDouble(this[key]);
    }
    public float GetFloat(string key)
    {
        return Convert.ToSingle(this[key]);
    }
    public string GetString(string key)
    {
        return Convert.ToString(this[key]);
    }
    public System.DateTime GetDate(string key)
    {
        return Convert.ToDateTime(this[key]);
    }
    public ArrayList GetList(string key)
    {
        // A missing key and a value of another type both give null, so callers cannot tell the two
        // apart.
        if (this[key] == null)
            return (ArrayList)this[key];
        if (this[key].GetType() != typeof(ArrayList)) return null;
        return (ArrayList)this[key];
    }
    public Hashtable GetMap(string key)
    {
        // A plain cast: null passes through, while a value of another type throws
        // InvalidCastException.
        return (Hashtable)this[key];
    }
    public HashtableEx GetMapEx(string key)
    {
        // A missing key yields a wrapper around a new empty table, since the constructor ignores
        // null.
        return new HashtableEx((Hashtable)this[key]);
    }

    /// <summary>
    /// These casts need the stored object to already be an array of exactly that type; an ArrayList
    /// stored under the key throws.
    /// </summary>
    public bool[] GetBooleans(string key)
    {
        return (bool[])this[key];
    }
    public byte[] GetBytes(string key)
    {
        return (byte[])this[key];
    }
    public ushort[] GetShorts(string key)
    {
        return (ushort[])this[key];
    }
    public int[] GetInts(string key)
    {
        return (int[])this[key];
    }
    public long[] GetLongs(string key)
    {
        return (long[])this[key];
    }
    public double[] GetDoubles(string key)
    {
        return (double[])this[key];
    }
    public string[] GetStrings(string key)
    {
        return (string[])this[key];
    }
    /// <summary>
    /// The "2" variants read an ArrayList and copy it into a typed array with ArrayList.ToArray.
    /// For that, the key must hold an ArrayList whose elements already have the element type.
    /// </summary>
    public bool[] GetBooleans2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(bool)) as bool[];
    }
    public byte[] GetBytes2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(byte)) as byte[];
    }
    public ushort[] GetShorts2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(ushort)) as ushort[];
    }
    public int[] GetInts2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(int)) as int[];
    }
    public long[] GetLongs2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(long)) as long[];
    }
    public double[] GetDoubles2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(double)) as double[];
    }
    public string[] GetStrings2(string key)
    {
        ArrayList arr = (ArrayList)this[key];
        return arr.ToArray(typeof(string)) as string[];
    }
    public ArrayList[] GetLists(string key)
    {
        return (ArrayList[])this[key];
    }
    public Hashtable[] GetMaps(string key)
    {
        return (Hashtable[])this[key];
    }
    public object[] GetObjects(string key)
    {
        return (object[])this[key];
    }

    #endregion
    #region

    public Vector2 GetVector2(string key)
    {
        // Expects text such as "1.5,2", which gives (1.5, 2). Parsing uses the invariant culture,
        // so the point is the decimal mark on any device.
        string value = (string)this[key];
        if (!string.IsNullOrEmpty(value))
        {
            string[] values = value.Split(',');
            // An empty or missing value, or fewer than two parts, gives zero. Parts past the
            // second are ignored, so "1,2,3" gives (1, 2).
            if (values.Length < 2) return Vector2.zero;
            return new Vector2(Convert.ToSingle(values[0], CultureInfo.InvariantCulture)
            , Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
        }
        return Vector2.zero;
    }

    public Vector3 GetVector3(string key)
    {
        string value = (string)this[key];
        if (!string.IsNullOrEmpty(value))
        {
            string[] values = value.Split(',');
            if (values.Length < 3) return Vector3.zero;
            return new Vector3(Convert.ToSingle(values[0], CultureInfo.InvariantCulture)
            , Convert.ToSingle(values[1], CultureInfo.InvariantCulture), Convert.ToSingle(values[2], CultureInfo.InvariantCulture));
        }
        return Vector3.zero;
    }

    public Vector4 GetVector4(string key)
    {
        string value = (string)this[key];
        if (!string.IsNullOrEmpty(value))
        {
            string[] values = value.Split(',');
            if (values.Length < 4) return Vector4.zero;
            return new Vector4(Convert.ToSingle(values[0], CultureInfo.InvariantCulture)
            , Convert.ToSingle(values[1], CultureInfo.InvariantCulture), Convert.ToSingle(values[2], CultureInfo.InvariantCulture), Convert.ToSingle(values[3], CultureInfo.InvariantCulture));
        }
        return Vector4.zero;
    }
    #endregion

    #region

    /// <summary>
    /// Writes the comma form the matching getter parses, for example (1, 2) becomes "1,2". Numbers
    /// are written with a point whatever the device's locale.
    /// </summary>
    public void SetVector2(string key, Vector2 v)
    {
        this[key] = string.Format(CultureInfo.InvariantCulture, "{0},{1}", v.x, v.y);
    }

    public void SetVector3(string key, Vector3 v)
    {
        this[key] = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.x, v.y, v.z);
    }

    public void SetVector4(string key, Vector4 v)
    {
        this[key] = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", v.x, v.y, v.z, v.w);
    }

    #endregion

    public T GetType<T>(string key)
    {
        // This is a direct cast, so a boxed value must match T exactly; a stored int read as long
        // throws.
        return (T)this[key];
    }



    public string[] keys
    {
        get
        {
            // Copies the keys into a new array on each call, in the hash table's enumeration order
            // rather than insertion order.
            string[] keys = new string[this._data.Keys.Count];
            this._data.Keys.CopyTo(keys, 0);
            return keys;
        }
    }

}
