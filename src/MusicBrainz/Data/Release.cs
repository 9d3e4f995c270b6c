namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    /// <summary>
    /// One release of a MusicBrainz release group; nothing reads its fields yet.
    /// </summary>
    public class Release
    {
    }
}
