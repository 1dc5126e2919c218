/*
 * Stores Express VI names as keys, each with either one path string or, once a second distinct
 * path is added under the same name, an ArrayList of distinct paths. Add merges paths instead of
 * throwing on a duplicate key. The indexer always hands back one string path: the single stored
 * path, the path last passed to SetSelected, or else the final path in the list.
 */
using System.Collections;

namespace ModuleUI
{
  public class ExpressVIList : Hashtable
  {
    private const string cTSIndexString = "ExpressVI #"; //Sometimes the TS returns an index of the ExpressVI instead of the ExpressVI name
    private Hashtable mLastSelectedExpressVI; //Keeps track of last selected ExpressVI and will select this ExpressVI next time.

    public ExpressVIList()
    {
      mLastSelectedExpressVI = new Hashtable();
    }

    /// <summary>
    /// Records the choice only for keys that hold several paths; for a single-path or unknown key
    /// the call has no effect, because the indexer returns the sole path anyway.
    /// </summary>
    public void SetSelected(string key, string path)
    {
      object value = base[key];
      if (value != null &&
          value.GetType() == typeof(ArrayList))
      {
        if (mLastSelectedExpressVI[key] == null)
        {
          mLastSelectedExpressVI.Add(key, path);
        }
        else
        {
          mLastSelectedExpressVI[key] = path;
        }
      }
    }

    public bool IsExpressVI(string key)
    {
      return (base[key] != null);
    }

    public override object this[object key]
    {
      get
      {
        var value = base[key];
        if (value != null)
        {
          if (value.GetType() == typeof(string))
          {
            return value;
          }
          else
          {
            // Example: after Add("A","x") and Add("A","y"), this["A"] gives "y" until
            // SetSelected("A","x") is called.
            object lastSelected = mLastSelectedExpressVI[key];
            if (lastSelected != null)
            {
              return lastSelected.ToString();
            }
            else
            {
              var paths = (ArrayList)value;
              return paths[paths.Count - 1].ToString(); //Use the last available path since we are not sure about the selected path
            }
          }
        }
        else
        {
          return base[key];
        }
      }

      set
      {
        base[key] = value;
      }
    }



    public override void Add(object key, object value)
    {
      if (base[key] != null)
      {
        object existingPath = base[key];
        if (existingPath.GetType() == typeof(string))
        {
          // Re-adding the same path leaves the single string in place, so duplicates never turn a
          // key into a list; paths are compared by their ToString text with ordinal equality.
          if (existingPath.ToString() != value.ToString())
          {
            var paths = new ArrayList();
            paths.Add(existingPath);
            paths.Add(value);
            base[key] = paths;
          }
        }
        else
        {
          var paths = (ArrayList)existingPath;

          foreach (object path in paths)
          {
            if (path.ToString() == value.ToString())
              return;
          }

          paths.Add(value);
          base[key] = paths;
        }
      }
      else
      {
        base.Add(key, value);
      }
    }
  }
}
