using System.Collections.Generic;

/// <summary>
/// Settings shared by every scene: the menu stores them and the game scene reads them. One
/// instance lives for the whole run, through scene loads.
/// </summary>
public class GlobalDataContainer
{
    static GlobalDataContainer instance;

    Dictionary<string, object> values = new Dictionary<string, object>();

    public static GlobalDataContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalDataContainer();
            }
            return instance;
        }
    }

    public void storeIntValue(int value, string name)
    {
        values[name] = value;
    }

    public void storeFloatValue(float value, string name)
    {
        values[name] = value;
    }

    /// <summary>
    /// 0 for a name with no int stored, which callers read as unset.
    /// </summary>
    public int getIntValue(string name)
    {
        object value;
        if (values.TryGetValue(name, out value) && value is int)
        {
            return (int)value;
        }
        return 0;
    }

    /// <summary>
    /// True when a value of the sample's type is stored under that name.
    /// </summary>
    public bool valueExists(string name, int sample)
    {
        object value;
        return values.TryGetValue(name, out value) && value.GetType() == sample.GetType();
    }
}
