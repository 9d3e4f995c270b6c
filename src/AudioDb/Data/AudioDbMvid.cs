namespace MusicInfoHandlerGUI.AudioDb.Data
{
    /// <summary>
    /// One music video from the AudioDb "mvids" array; nothing reads its fields yet.
    /// </summary>
    public class AudioDbMvid
    {
    }
}
