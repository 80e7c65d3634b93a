/*
 * Splits one string on the literal "##" delimiter and hands the pieces out by index; an index past
 * the end yields an empty string.
 */
using System;

namespace AtlasNS
{
  public class AtlasData
  {
    private string[] _data;
    public readonly string[] DELIM = { "##" };

    public AtlasData(string str)
    {
      // StringSplitOptions.None keeps empty pieces, so "a####b" gives three entries: "a", "", "b".
      _data = str.Split(DELIM, StringSplitOptions.None);
    }

    public string this[int index]
    {
      get
      {
        if (_data != null && index < _data.Length)
        {
          return _data[index];
        }

        return string.Empty;
      }
    }
    public int Length {
      get { return _data != null ? _data.Length : 0; }
    }
  }
}
