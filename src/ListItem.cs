/*
 * Small value types that pair a display name with a value for list controls. There is a generic
 * pair, an int item with plural and singular names plus an ID, and a double pair whose value can
 * be changed. None of them is exposed to COM.
 */
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
  /// <summary>Gives an item for using in listboxes</summary>
  [ComVisible(false)]
  public struct ListItem<T>
  {
    private string m_name;
    private T m_value;

    public ListItem(string name,T val)
    {
      m_name = name;
      m_value = val;
    }

    public string Name
    {
      get {return m_name;}
    }

    public T Value
    {
      get {return m_value;}
    }
  }

  /// <summary>Gives an item for using in listboxes</summary>
  [ComVisible (false)]
  public struct ListItem
  {
    /// <summary>Название plural, значение (value)</summary>
    public ListItem(string name, int val)
    {
      m_namePluralUpperCased = name; // for rb buttons - headers
      m_value = val;
      m_nameSingleLowerCased = null;
      // The plural name also serves as the ID until the four-argument constructor replaces it.
      m_id = name;
    }

    /// <summary>Название single, plural, значение (value)</summary>
    public ListItem(string namePlural, string nameSingleLowerCased, int val)
      : this(namePlural, val)
    {
      // The chained constructor has already set the name, value and default ID; this only adds the
      // singular name.
      m_nameSingleLowerCased = nameSingleLowerCased;  // for buttoms
    }

    public ListItem(string namePlural, string nameSingleLowerCased, string id, int val)
      : this(namePlural, nameSingleLowerCased, val)
    {
      // Runs after the whole chain, so this explicit ID overrides the name-based default.
      m_id = id;
    }

    private int m_value;
    private string m_namePluralUpperCased;
    private string m_nameSingleLowerCased;
    private string m_id;

    public string Name
    {
      get { return m_namePluralUpperCased; }
    }

    public string NameSingleLowerCased
    {
      get { return m_nameSingleLowerCased; }
    }

    public int Value
    {
      get { return m_value; }
    }

    public string ID { get { return m_id; } }

  }
  [ComVisible(false)]
  public struct ListItemDouble
  {
      public ListItemDouble(string name, double val)
      {
          m_name = name;
          m_value = val;
      }

      private double m_value;
      private string m_name;

      public string Name
      {
          get { return m_name; }
      }

      public double Value
      {
          get { return m_value; }

          // This is the only item with a settable value. Because it is a struct, setting it on a
          // copy, such as one read from a list, leaves the stored item unchanged.
          set { m_value = value; }
      }
  }
}
