// Stand-in for the MediaPortal host (MediaPortal.Dialogs, MediaPortal.GUI.Music): plain console
// dialogs that print what they show and read the user's answer from standard input. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using MediaPortal.GUI.Library;
using MediaPortal.Music.Database;

namespace MediaPortal.Dialogs
{
  public abstract class GUIDialogWindow : GUIWindow
  {
    protected string Heading;
    protected readonly string[] Lines = new string[4];

    public void Reset()
    {
      Heading = null;
      Array.Clear(Lines, 0, Lines.Length);
    }

    public void SetHeading(int iString)
    {
      SetHeading(GUILocalizeStrings.Get(iString));
    }

    public void SetHeading(string strLine)
    {
      Heading = strLine;
    }

    public void SetLine(int iLine, int iString)
    {
      SetLine(iLine, GUILocalizeStrings.Get(iString));
    }

    public void SetLine(int iLine, string strLine)
    {
      Lines[iLine] = strLine;
    }

    protected void Print()
    {
      Console.WriteLine("[{0}] {1}", Heading, string.Join(" / ", Lines.Where(l => !string.IsNullOrEmpty(l))));
    }

    /// <summary>Reads the user's answer; null at the end of the input.</summary>
    internal static string Ask(string prompt)
    {
      Console.Write(prompt);
      string answer = Console.In.ReadLine();
      Console.WriteLine();
      return answer;
    }
  }

  public class GUIDialogOK : GUIDialogWindow
  {
    /// <summary>
    /// Prints the dialog and returns at once, whereas MediaPortal's DoModal shows the dialog on
    /// screen and waits until the user closes it.
    /// </summary>
    public void DoModal(int dwParentId)
    {
      Print();
    }
  }

  public class GUIDialogProgress : GUIDialogWindow
  {
    private int _percentage;

    public void StartModal(int dwParentId)
    {
      Print();
    }

    public void SetPercentage(int iPercentage)
    {
      _percentage = iPercentage;
    }

    /// <summary>
    /// Does nothing in this stub because nothing is drawn, unlike MediaPortal's progress dialog,
    /// which shows or hides its bar.
    /// </summary>
    public void ShowProgressBar(bool bOnOff)
    {
    }

    public void Progress()
    {
      Console.WriteLine("  {0}%", _percentage);
    }

    /// <summary>
    /// Empty here, while MediaPortal's Close removes the progress dialog from the screen.
    /// </summary>
    public void Close()
    {
    }
  }

  public class GUIDialogSelect2 : GUIDialogWindow
  {
    private readonly List<GUIListItem> _items = new List<GUIListItem>();

    public int SelectedLabel { get; private set; }

    public new void Reset()
    {
      base.Reset();
      _items.Clear();
    }

    public void Add(GUIListItem item)
    {
      _items.Add(item);
    }

    /// <summary>Lists the items and reads the number of the one chosen; anything else cancels.</summary>
    public void DoModal(int dwParentId)
    {
      Console.WriteLine("[{0}]", Heading);
      for (int i = 0; i < _items.Count; i++)
      {
        Console.WriteLine("  {0}: {1}  {2}", i, _items[i].Label, _items[i].Label2);
      }
      int index;
      SelectedLabel = int.TryParse(Ask("select (number, or empty to cancel): "), out index) && index >= 0 &&
                      index < _items.Count ? index : -1;
    }
  }
}

namespace MediaPortal.GUI.Music
{
  using MediaPortal.Dialogs;

  public class GUIMusicInfo : GUIWindow
  {
    public MusicAlbumInfo Album { get; set; }
    public bool NeedsRefresh { get; private set; }

    public void DoModal(int dwParentId)
    {
      AlbumInfo info = Album.Get();
      Console.WriteLine("[Album info] {0} - {1} ({2})", info.Artist, info.Album, info.Year);
      Console.WriteLine("  Genre: {0}  Styles: {1}  Tones: {2}", info.Genre, info.Styles, info.Tones);
      Console.WriteLine("  Review: {0}", info.Review);
      Console.WriteLine("  Tracks: {0}", info.Tracks);
      NeedsRefresh = GUIDialogWindow.Ask("refresh? (y/N): ") == "y";
    }
  }

  public class GUIMusicArtistInfo : GUIWindow
  {
    public MusicArtistInfo Artist { get; set; }
    public bool NeedsRefresh { get; private set; }

    public void DoModal(int dwParentId)
    {
      ArtistInfo info = Artist.Get();
      Console.WriteLine("[Artist info] {0}  Born: {1}  Active: {2}", info.Artist, info.Born, info.YearsActive);
      Console.WriteLine("  Genres: {0}  Styles: {1}  Tones: {2}", info.Genres, info.Styles, info.Tones);
      Console.WriteLine("  Bio: {0}", info.AMGBio);
      NeedsRefresh = GUIDialogWindow.Ask("refresh? (y/N): ") == "y";
    }
  }
}
