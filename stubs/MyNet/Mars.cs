// Stand-in for the Mars entity/value framework's typed values (the network library's MARSType, GAMEID,
// IMars/Mars, IMarsList, IMarsTable/MarsTable), written for this project from the callers in Helper.cs.
using System.Collections.Generic;

public enum MARSType
{
    MARS_T_BOOL = 0,
    MARS_T_INT = 1,
    MARS_T_LONG = 2,
    MARS_T_FLOAT = 3,
    MARS_T_DOUBLE = 4,
    MARS_T_STRING = 5,
    MARS_T_OBJECT = 6,
}

/// <summary>
/// An entity id; two ids with the same number are equal.
/// </summary>
public class GAMEID
{
    private static readonly GAMEID s_Zero = new GAMEID(0);

    internal readonly long m_Value;

    internal GAMEID(long value)
    {
        m_Value = value;
    }

    public static GAMEID zero
    {
        get { return s_Zero; }
    }

    public override bool Equals(object obj)
    {
        GAMEID other = obj as GAMEID;
        return other != null && other.m_Value == m_Value;
    }

    public override int GetHashCode()
    {
        return m_Value.GetHashCode();
    }
}

public interface IMars
{
    MARSType GetType();
    bool GetBool();
    int GetInt();
    long GetLong();
    float GetFloat();
    double GetDouble();
    byte[] GetUtf8Bytes();
    string GetUtf8String();
    GAMEID GetObject();
}

/// <summary>
/// A type tag and a value. The getters convert numbers between one another; strings and byte arrays
/// share MARS_T_STRING and read as each other through UTF-8.
/// </summary>
public class Mars : IMars
{
    private MARSType m_Type;
    private object m_Value;

    public Mars()
    {
        m_Type = MARSType.MARS_T_BOOL;
        m_Value = false;
    }

    public Mars(IMars src)
    {
        // Mars is the only IMars.
        Mars mars = (Mars)src;
        m_Type = mars.m_Type;
        m_Value = mars.m_Value;
    }

    public Mars(MARSType type, bool value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, int value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, long value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, float value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, double value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, byte[] value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, string value)
    {
        m_Type = type;
        m_Value = value;
    }

    public Mars(MARSType type, GAMEID value)
    {
        m_Type = type;
        m_Value = value;
    }

    public new MARSType GetType()
    {
        return m_Type;
    }

    public bool GetBool()
    {
        if (m_Value is bool)
        {
            return (bool)m_Value;
        }
        return AsDouble() != 0.0;
    }

    public int GetInt()
    {
        if (m_Value is int)
        {
            return (int)m_Value;
        }
        return (int)AsLong();
    }

    public long GetLong()
    {
        return AsLong();
    }

    public float GetFloat()
    {
        if (m_Value is float)
        {
            return (float)m_Value;
        }
        return (float)AsDouble();
    }

    public double GetDouble()
    {
        return AsDouble();
    }

    public byte[] GetUtf8Bytes()
    {
        if (m_Value is byte[])
        {
            return (byte[])m_Value;
        }
        if (m_Value is string)
        {
            return System.Text.Encoding.UTF8.GetBytes((string)m_Value);
        }
        return null;
    }

    public string GetUtf8String()
    {
        if (m_Value is string)
        {
            return (string)m_Value;
        }
        if (m_Value is byte[])
        {
            return System.Text.Encoding.UTF8.GetString((byte[])m_Value);
        }
        return string.Empty;
    }

    public GAMEID GetObject()
    {
        GAMEID id = m_Value as GAMEID;
        if (id != null)
        {
            return id;
        }
        return GAMEID.zero;
    }

    private long AsLong()
    {
        if (m_Value is bool)
        {
            return (bool)m_Value ? 1 : 0;
        }
        if (m_Value is int)
        {
            return (int)m_Value;
        }
        if (m_Value is long)
        {
            return (long)m_Value;
        }
        if (m_Value is float)
        {
            return (long)(float)m_Value;
        }
        if (m_Value is double)
        {
            return (long)(double)m_Value;
        }
        return 0;
    }

    private double AsDouble()
    {
        if (m_Value is float)
        {
            return (float)m_Value;
        }
        if (m_Value is double)
        {
            return (double)m_Value;
        }
        return AsLong();
    }
}

public interface IMarsList
{
}

public interface IMarsTable
{
    bool Exist(string name);
    bool Remove(string name);
    IMars GetValue(string name);
    bool Assign(string name, IMars value);
}

/// <summary>
/// Named values; Assign adds or writes over, GetValue gives null for a name not held.
/// </summary>
public class MarsTable : IMarsTable
{
    private Dictionary<string, IMars> m_Values;

    public MarsTable(int capacity)
    {
        m_Values = new Dictionary<string, IMars>(capacity);
    }

    bool IMarsTable.Exist(string name)
    {
        return m_Values.ContainsKey(name);
    }

    bool IMarsTable.Remove(string name)
    {
        return m_Values.Remove(name);
    }

    IMars IMarsTable.GetValue(string name)
    {
        IMars value;
        if (m_Values.TryGetValue(name, out value))
        {
            return value;
        }
        return null;
    }

    bool IMarsTable.Assign(string name, IMars value)
    {
        m_Values[name] = value;
        return true;
    }
}
