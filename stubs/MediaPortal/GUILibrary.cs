// Stand-in for the MediaPortal host (MediaPortal.GUI.Library): the plain window, control and
// plug-in types that the plug-in calls. It is not the host; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using MediaPortal.Configuration;

namespace MediaPortal.GUI.Library
{
  public interface ISetupForm
  {
    bool CanEnable();
    bool HasSetup();
    string PluginName();
    bool DefaultEnabled();
    int GetWindowId();
    string Author();
    string Description();
    void ShowPlugin();
    bool GetHome(out string strButtonText, out string strButtonImage, out string strButtonImageFocus,
                 out string strPictureImage);
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class PluginIconsAttribute : Attribute
  {
    public PluginIconsAttribute(string activatedResourceName, string deactivatedResourceName)
    {
      ActivatedResourceName = activatedResourceName;
      DeactivatedResourceName = deactivatedResourceName;
    }

    public string ActivatedResourceName { get; private set; }
    public string DeactivatedResourceName { get; private set; }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class SkinControlAttribute : Attribute
  {
    public SkinControlAttribute(int id)
    {
      ID = id;
    }

    public int ID { get; private set; }
  }

  public class Action
  {
    public enum ActionType
    {
      ACTION_INVALID = 0,
      ACTION_SELECT_ITEM = 7,
      ACTION_PREVIOUS_MENU = 10
    }

    public Action(ActionType type)
    {
      wID = type;
    }

    public ActionType wID;
  }

  public class GUIControl
  {
    public virtual int GetID { get; set; }
  }

  public class GUIListItem
  {
    public delegate void RetrieveCoverArtHandler(GUIListItem item);

    /// <summary>Raised by the list the first time the item is shown.</summary>
    public event RetrieveCoverArtHandler OnRetrieveArt;

    private bool _artRetrieved;

    public string Label { get; set; }
    public string Label2 { get; set; }
    public string Path { get; set; }
    public bool IsFolder { get; set; }
    public object MusicTag { get; set; }
    public string IconImage { get; set; }
    public string IconImageBig { get; set; }
    public string ThumbnailImage { get; set; }

    internal void RetrieveArt()
    {
      if (_artRetrieved) return;
      _artRetrieved = true;
      if (OnRetrieveArt != null) OnRetrieveArt(this);
    }
  }

  public class GUIFacadeControl : GUIControl
  {
    public enum Layout
    {
      List,
      SmallIcons,
      LargeIcons
    }

    private readonly List<GUIListItem> _items = new List<GUIListItem>();

    public Layout CurrentLayout { get; set; }
    public bool EnableSMSsearch { get; set; }
    public int SelectedListItemIndex { get; set; }
    public int Count { get { return _items.Count; } }

    /// <summary>Showing an item retrieves its art, as the host's list does when it draws it.</summary>
    public GUIListItem this[int index]
    {
      get
      {
        _items[index].RetrieveArt();
        return _items[index];
      }
    }

    public GUIListItem SelectedListItem
    {
      get { return SelectedListItemIndex >= 0 && SelectedListItemIndex < Count ? this[SelectedListItemIndex] : null; }
    }

    public void Clear()
    {
      _items.Clear();
      SelectedListItemIndex = 0;
    }

    public void Add(GUIListItem item)
    {
      _items.Add(item);
    }
  }

  public class GUIWindow
  {
    public enum Window
    {
      WINDOW_INVALID = -1,
      WINDOW_HOME = 0,
      WINDOW_DIALOG_PROGRESS = 101,
      WINDOW_DIALOG_OK = 2002,
      WINDOW_DIALOG_SELECT2 = 2005,
      WINDOW_MUSIC_INFO = 2001,
      WINDOW_ARTIST_INFO = 2010
    }

    private readonly List<GUIControl> _controls = new List<GUIControl>();

    public virtual int GetID { get; set; }

    /// <summary>The control that the select action goes to: the first list of the skin.</summary>
    public GUIControl FocusedControl { get; private set; }

    public virtual bool Init()
    {
      return true;
    }

    public virtual void OnAdded()
    {
    }

    public virtual string GetModuleName()
    {
      return string.Empty;
    }

    /// <summary>
    /// Reads the skin file's controls and binds each [SkinControl] field to the control of its id.
    /// </summary>
    public bool Load(string skinFileName)
    {
      if (!File.Exists(skinFileName))
      {
        Log.Error("Skin file not found: {0}", skinFileName);
        return false;
      }

      _controls.Clear();
      foreach (XElement element in XDocument.Load(skinFileName).Descendants("control"))
      {
        string type = (string)element.Element("type");
        // Only each control's type and id are read: lists become GUIFacadeControl and every other
        // type becomes a bare GUIControl. MediaPortal instead builds the full control for each
        // skin type, with its layout.
        GUIControl control = type == "facadeview" || type == "listcontrol" ? new GUIFacadeControl() : new GUIControl();
        control.GetID = (int)element.Element("id");
        _controls.Add(control);
      }
      // Focus is fixed here, and no navigation ever moves it, unlike MediaPortal, where the user
      // moves focus between controls.
      FocusedControl = _controls.OfType<GUIFacadeControl>().FirstOrDefault();

      for (Type type = GetType(); type != null; type = type.BaseType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          var attribute = (SkinControlAttribute)field.GetCustomAttributes(typeof(SkinControlAttribute), false).FirstOrDefault();
          GUIControl control = attribute == null ? null : _controls.FirstOrDefault(c => c.GetID == attribute.ID);
          if (control != null && field.FieldType.IsInstanceOfType(control)) field.SetValue(this, control);
        }
      }
      return true;
    }

    internal void PageLoad()
    {
      OnPageLoad();
    }

    internal void PageDestroy(int newWindowId)
    {
      OnPageDestroy(newWindowId);
    }

    protected virtual void OnPageLoad()
    {
    }

    protected virtual void OnPageDestroy(int newWindowId)
    {
    }

    protected virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
    {
    }

    public virtual void OnAction(Action action)
    {
      switch (action.wID)
      {
        case Action.ActionType.ACTION_SELECT_ITEM:
          if (FocusedControl != null) OnClicked(FocusedControl.GetID, FocusedControl, action.wID);
          break;
        case Action.ActionType.ACTION_PREVIOUS_MENU:
          GUIWindowManager.ShowPreviousWindow();
          break;
      }
    }
  }

  public static class GUIWindowManager
  {
    private static readonly Dictionary<int, GUIWindow> Windows = new Dictionary<int, GUIWindow>();
    private static readonly Stack<int> History = new Stack<int>();

    static GUIWindowManager()
    {
      Windows[(int)GUIWindow.Window.WINDOW_DIALOG_OK] = new Dialogs.GUIDialogOK();
      Windows[(int)GUIWindow.Window.WINDOW_DIALOG_PROGRESS] = new Dialogs.GUIDialogProgress();
      Windows[(int)GUIWindow.Window.WINDOW_DIALOG_SELECT2] = new Dialogs.GUIDialogSelect2();
      Windows[(int)GUIWindow.Window.WINDOW_MUSIC_INFO] = new Music.GUIMusicInfo();
      Windows[(int)GUIWindow.Window.WINDOW_ARTIST_INFO] = new Music.GUIMusicArtistInfo();
    }

    public static GUIWindow ActiveWindow { get; private set; }

    /// <summary>Registers a window: Init loads its skin, then OnAdded tells it that it is in.</summary>
    public static bool Add(GUIWindow window)
    {
      if (!window.Init()) return false;
      Windows[window.GetID] = window;
      window.OnAdded();
      return true;
    }

    public static GUIWindow GetWindow(int windowId)
    {
      GUIWindow window;
      return Windows.TryGetValue(windowId, out window) ? window : null;
    }

    public static void ActivateWindow(int windowId)
    {
      if (ActiveWindow != null) History.Push(ActiveWindow.GetID);
      Show(windowId);
    }

    public static void ShowPreviousWindow()
    {
      Show(History.Count > 0 ? History.Pop() : (int)GUIWindow.Window.WINDOW_HOME);
    }

    public static void OnAction(Action action)
    {
      if (ActiveWindow != null) ActiveWindow.OnAction(action);
    }

    private static void Show(int windowId)
    {
      GUIWindow next = GetWindow(windowId);
      if (ActiveWindow != null) ActiveWindow.PageDestroy(windowId);
      ActiveWindow = next;
      if (next != null) next.PageLoad();
    }
  }

  public static class GUIGraphicsContext
  {
    /// <summary>The host's main form, whose thread owns the list items.</summary>
    public static Form form;

    /// <summary>
    /// Returns the file in the skin folder with no theme lookup, whereas MediaPortal first looks
    /// for the file in the current theme's folder.
    /// </summary>
    public static string GetThemedSkinFile(string filename)
    {
      return Config.GetFile(Config.Dir.Skin, filename);
    }
  }

  public static class GUIPropertyManager
  {
    private static readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

    public static void SetProperty(string tag, string value)
    {
      lock (Properties) Properties[tag] = value;
    }

    public static string GetProperty(string tag)
    {
      string value;
      lock (Properties) return Properties.TryGetValue(tag, out value) ? value : string.Empty;
    }
  }

  public static class GUILocalizeStrings
  {
    private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
    {
      {181, "Select album"},
      {187, "No album found"},
      {320, "Looking up artist"},
      {326, "Looking up album"},
      {702, "No artist found"},
      {703, "No internet connection"},
      {1303, "Select artist"}
    };

    /// <summary>
    /// Strings come from this fixed table, and any other id gives its own digits; MediaPortal reads
    /// its strings from its language files.
    /// </summary>
    public static string Get(int id)
    {
      string text;
      return Strings.TryGetValue(id, out text) ? text : id.ToString();
    }
  }

  public static class Log
  {
    private static readonly object Sync = new object();

    public static void Debug(string format, params object[] args)
    {
      Write("DEBUG", format, args);
    }

    public static void Info(string format, params object[] args)
    {
      Write("INFO", format, args);
    }

    public static void Error(string format, params object[] args)
    {
      Write("ERROR", format, args);
    }

    public static void Error(Exception ex)
    {
      Write("ERROR", "{0}", new object[] {ex});
    }

    private static void Write(string level, string format, object[] args)
    {
      string text = args.Length == 0 ? format : string.Format(format, args);
      lock (Sync)
      {
        Directory.CreateDirectory(Config.GetFolder(Config.Dir.Log));
        File.AppendAllText(Config.GetFile(Config.Dir.Log, "MediaPortal.log"),
                           string.Format("{0:HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, text, Environment.NewLine));
      }
    }
  }
}
