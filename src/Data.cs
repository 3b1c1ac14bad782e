/*
 * Parses line-based text into named parameters and column-typed tables, and writes table rows into
 * UI objects. The constructor walks the lines with Interpreter: a line containing "table" starts a
 * Table, which reads its own lines up to one containing "};", and a line with both "=" and ";"
 * becomes a parameter, while other lines are skipped. The static factories get the text from a web
 * address, a loaded text asset, a template resource or a string, and on failure they log an error
 * and return an empty Data. To display a row, call Row.Update before Row.Set.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Data
{
  private List<IParameter> mParameters = new List<IParameter>();
  private List<Table> mTables = new List<Table>();

  public Data() { }
  /// <summary>
  /// The current line is tested before any move, so the first line counts too, and continue jumps
  /// to the MoveNext in the loop condition, which steps past a table's closing line. IsTable is
  /// tested first, so "tableSize=3;" becomes a table, not a parameter.
  /// </summary>
  public Data(string source)
  {
    var interpreter = new Interpreter(source);
    do
    {
      if (interpreter.IsTable())
      {
        mTables.Add(interpreter.AsTable());
        continue;
      }
      else if (interpreter.IsParameter())
      {
        mParameters.Add(interpreter.AsParameter());
        continue;
      }
    } while (interpreter.MoveNext());
  }

  public IEnumerable<IParameter> Parameters { get { return mParameters; } }
  public IEnumerable<Table> Tables { get { return mTables; } }

  public static Data GetFromUrl(string url)
  {
    if (string.IsNullOrEmpty(url)) { Debug.LogError("Data - not possible to create Data because url is empty!"); return new Data(); }
    // WWW downloads in the background, so this waits until the request has completed; a failed
    // request is logged and an empty Data returned.
    var www = new WWW(url);
    while (!www.isDone) { }
    if (string.IsNullOrEmpty(www.error)) return new Data(www.text);
    Debug.LogError(string.Format("Data - not possible to download Data web page by the following url: '{0}'.", url));
    return new Data();
  }

  public static Data GetFromFile(string file)
  {
    if (string.IsNullOrEmpty(file)) { Debug.LogError("Data - not possible to create Data because resource file name is not specified!"); return new Data(); }

    // Only the text before the first dot is passed on, so "levels.txt" is loaded as "levels";
    // empty pieces are dropped, so ".txt" becomes "txt".
    var textAsset = file.Contains(".") ? UTLoader.Load<TextAsset>(file.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).First()) : UTLoader.Load<TextAsset>(file);
    if (textAsset != null) return new Data(textAsset.text);
    Debug.LogError(string.Format("Data - not possible to load TextAsset by the following file name: '{0}'", file));
    return new Data();
  }

  public static Data GetFromResource(string name)
  {
    if (string.IsNullOrEmpty(name)) { Debug.LogError("Data - not possible to create Data because resource name is not specified!"); return new Data(); }

    var resource = TemplateUtResource.FindResource(name) as TemplateUtResource;
    if (resource != null) return new Data(resource.AsText.text);
    Debug.LogError(string.Format("Data - not possible to find resource by the following name: '{0}'", name));
    return new Data();
  }

  public static Data GetFromString(string source)
  {
    if (string.IsNullOrEmpty(source)) { Debug.LogError("Data - not possible to create Data because source string is empty!"); return new Data(); }
    return new Data(source);
  }

  public class Interpreter
  {
    private int mIndex = 0;
    private List<string> mLines = new List<string>();

    public Interpreter(string source) { mLines.AddRange(source.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)); Reset(); }
    public IEnumerable<string> Lines { get { return mLines; } }
    public string Next { get { return GetLine(mIndex + 1); } }
    public string Current { get { return GetLine(mIndex); } }
    public string Prev { get { return GetLine(mIndex - 1); } }
    /// <summary>
    /// At either end the step is undone and false is returned: with three lines at index 2,
    /// MoveNext goes to 3, back to 2, and gives false, so Current stays on the last line.
    /// </summary>
    public bool MoveNext() { mIndex++; if (mIndex >= mLines.Count()) { mIndex--; return false; } return true; }
    public bool MovePrev() { mIndex--; if (mIndex < 0) { mIndex++; return false; } return true; }
    public void Reset() { mIndex = 0; }

    public bool IsTable() { return Current.Contains("table", StringComparison.InvariantCultureIgnoreCase); }
    public bool IsParameter() { return Current.Contains("=") && Current.Contains(";"); }
    public Table AsTable() { return new Table(this); }
    public IParameter AsParameter()
    {
      // The line is split at every "=" and ";" with empty pieces dropped, and only the first and
      // last pieces are used: "speed=5;" gives name "speed" and value "5", and "a=b=c;" gives "a"
      // and "c".
      var line = Current.Split(new[] { '=', ';' }, StringSplitOptions.RemoveEmptyEntries);
      return new ParameterBase(line.First(), line.Last());
    }

    /// <summary>
    /// Out-of-range indices, and any index when there are no lines, give an empty string instead of
    /// an exception.
    /// </summary>
    private string GetLine(int index)
    {
      if (!mLines.Any()) return string.Empty;
      if (index < 0) return string.Empty;
      if (index >= mLines.Count()) return string.Empty;
      return mLines[index];
    }
  }

  /// <summary>
  /// Built with the interpreter on its header line; it advances the shared cursor itself, so Data
  /// resumes after the table.
  /// </summary>
  public class Table
  {
    private List<ColumnInfo> mColumns = new List<ColumnInfo>();
    private List<Row> mRows = new List<Row>();

    public Table(Interpreter interpreter)
    {
      mColumns.AddRange(GetColumns(interpreter.Current));
      interpreter.MoveNext();
      do
      {
        // The "{" test comes first, so a line holding both "{" and "};" is skipped. A "};" line
        // ends the table with the cursor on it; without one, rows run to the end of the text.
        if (interpreter.Current.Contains("{")) continue;
        if (interpreter.Current.Contains("};")) break;
        mRows.Add(new Row(mColumns, interpreter.Current));
      } while (interpreter.MoveNext());
    }

    public IEnumerable<ColumnInfo> Columns { get { return mColumns; } }
    public IEnumerable<Row> Rows { get { return mRows; } }

    private IEnumerable<ColumnInfo> GetColumns(string definition)
    {
      var columns = new List<ColumnInfo>();
      // Columns come from the text after the last "(", split at ")", "," and carriage return:
      // "table Items(string name, int count)" yields "string name" and " int count", each then
      // read as type and name.
      var typesNames = definition.Split(new[] { '(' }, StringSplitOptions.RemoveEmptyEntries).Last().Split(new[] { ')', ',', '\r'}, StringSplitOptions.RemoveEmptyEntries);
      foreach (var typeName in typesNames)
      {
        var type = typeName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A piece that is not exactly two words is logged and dropped, so rows must then match the
        // smaller column count.
        if (type.Count() == 2) { columns.Add(new ColumnInfo(type.First(), type.Last())); }
        else { Debug.LogError(string.Format("Data.RowSet - incorrect property definition: '{0}'.", definition)); }
      }
      return columns;
    }
  }

  public class ColumnInfo
  {
    public ColumnInfo(string type, string name) { Type = type; Name = name; }
    public string Type { get; private set; }
    public string Name { get; private set; }
  }

  public class Row
  {
    private List<Cell> mProperties = new List<Cell>();

    /// <summary>
    /// Values are split at commas with empty pieces dropped, so "Sword,,3" has two values; if the
    /// count differs from the column count, the row is logged and keeps no cells. Each value is
    /// trimmed and loses trailing semicolons, so with columns (string name, int count) the line
    /// "Sword, 3;" gives "Sword" and "3".
    /// </summary>
    public Row(IEnumerable<ColumnInfo> columns, string row)
    {
      var values = row.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
      if (columns.Count() == values.Count())
      {
        mProperties.AddRange(columns.Select<ColumnInfo, Cell>((c, i) =>
        {
          string value = values[i].Trim().TrimEnd(';');
          // The column type is matched ignoring case, and an unknown type gets a CellDefault,
          // which keeps the cell count but does nothing.
          switch (c.Type.ToLower())
          {
            case ("float"): return new CellFloat(c.Name, value);
            case ("int"): return new CellInt(c.Name, value);
            case ("string"): return new CellString(c.Name, value);
            case ("url"): return new CellUrl(c.Name, value);
            case ("sprite"): return new CellSprite(c.Name, value);
            default: return new CellDefault();
          }
        }));
      }
      else { Debug.LogError(string.Format("Data.Row - amount of properties is not matched to amount of property definition for row: {0}", row)); }
    }

    /// <summary>
    /// Only sprite cells do work here, by downloading their image, and a sprite cell's Set does
    /// nothing until that has succeeded, so Update goes first.
    /// </summary>
    public void Update() { mProperties.ForEach(p => { p.Update(); }); }
    public void Set(GameObject parent) { mProperties.ForEach(p => { p.Set(parent); }); }
  }

  public abstract class Cell
  {
    public Cell(string type, string name, string value) { Type = type; Name = name; Value = value; }
    public string Type { get; protected set; }
    public string Name { get; protected set; }
    public string Value { get; protected set; }

    public abstract void Update();
    /// <summary>
    /// Depth-first search by name, ignoring case: a matching object is set and its children are not
    /// searched, but every sibling subtree is, so each match not nested inside another match is
    /// set. Under "Card" with "Title" and "Back/Title", both Title objects get the value.
    /// </summary>
    public virtual void Set(GameObject parent)
    {
      if (parent == null) return;
      if (parent.name.Equals(Name, StringComparison.InvariantCultureIgnoreCase)) { OnSet(parent); return; }
      foreach (Transform child in parent.transform) { Set(child.gameObject); }
    }
    public abstract void OnSet(GameObject current);
  }

  private class CellDefault : Cell
  {
    public CellDefault() : base(string.Empty, string.Empty, string.Empty) { }
    public override void Update() { }
    public override void OnSet(GameObject current) { }
  }

  private class CellString : Cell
  {
    public CellString(string name, string value) : base("string", name, value) { }

    public override void Update() { }

    public override void OnSet(GameObject current)
    {
      var label = current.GetComponent<Text>();
      if (label != null) { label.text = Value; }
      else { Debug.LogError(string.Format("Data.CellText - not possible to set '{0}' text to control with name '{1}' ", Value, current.name)); }
    }
  }

  private class CellInt : Cell
  {
    public CellInt(string name, string value) : base("int", name, value) { }

    public override void Update() { }

    public override void OnSet(GameObject current)
    {
      var label = current.GetComponent<Text>();
      // Int and float cells show the row text unchanged; the value is never parsed as a number.
      if (label != null) { label.text = Value; }
      else { Debug.LogError(string.Format("Data.CellInt - not possible to set '{0}' integer to control with name '{1}' ", Value, current.name)); }
    }
  }

  private class CellFloat : Cell
  {
    public CellFloat(string name, string value) : base("float", name, value) { }

    public override void Update() { }

    public override void OnSet(GameObject current)
    {
      var label = current.GetComponent<Text>();
      if (label != null) { label.text = Value; }
      else { Debug.LogError(string.Format("Data.CellInt - not possible to set '{0}' float to control with name '{1}' ", Value, current.name)); }
    }
  }

  private class CellSprite : Cell
  {
    /// <summary>
    /// Null until an Update download succeeds; after a later failed download, the earlier sprite is
    /// kept.
    /// </summary>
    private Sprite mSprite = null;
    public CellSprite(string name, string value) : base("sprite", name, value) { }

    /// <summary>
    /// Like the web factory, this waits until the download has completed; if it failed, mSprite
    /// stays as it was and an error is logged.
    /// </summary>
    public override void Update()
    {
      var www = new WWW(Value);
      while (!www.isDone) { }
      if (string.IsNullOrEmpty(www.error))
      {
        var texture = www.texture;
        mSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
      }
      if (mSprite == null) { Debug.LogError(string.Format("Data.CellSprite - not possible to load '{0}' texture to property with name '{1}' ", Value, Name)); }
    }

    public override void OnSet(GameObject current)
    {
      if (mSprite == null) return;
      var image = current.GetComponent<Image>();
      if (image != null) { image.sprite = mSprite; }
      else { Debug.LogError(string.Format("Data.CellSprite - not possible to set texture to control with name '{0}' ", current.name)); }
    }
  }

  private class CellUrl : Cell
  {
    public CellUrl(string name, string value) : base("url", name, value) { }

    public override void Update() { }

    public override void OnSet(GameObject current)
    {
      // Only an object with a Button takes the address, which is stored on a UrlCommand; one
      // already there is reused, so repeated Set calls replace the address instead of adding
      // components.
      var button = current.GetComponent<Button>();
      if (button != null)
      {
        var command = current.GetComponent<UrlCommand>();
        if (command == null) { command = current.AddComponent<UrlCommand>(); }
        command.Url = Value;
      }
      else { Debug.LogError(string.Format("Data.CellUrl - not possible to set '{0}' url to control with name '{1}' ", Value, current.name)); }
    }

    private class UrlCommand : MonoBehaviour
    {
      public string Url { get; set; }
      private void OnPress(bool isPressed)
      {
            if(enabled && isPressed && !string.IsNullOrEmpty(Url)) { Application.OpenURL(Url); }
      }
    }
  }
}
