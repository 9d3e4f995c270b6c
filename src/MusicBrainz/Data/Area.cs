namespace MusicInfoHandlerGUI.MusicBrainz.Data
{
    /// <summary>
    /// The area of a MusicBrainz artist; nothing reads its fields yet.
    /// </summary>
    public class Area
    {
    }
}
