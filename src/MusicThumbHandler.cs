/*
 * Shows a MediaPortal window that lists artist thumbnails for the artist stored in the static
 * Artist property, which has to be set before the page loads. On page load, LoadDetails queries
 * TheAudioDB and fanart.tv, adds one list item per image, and starts a background download for
 * each. Every download lands in a temporary file that is registered in a shared
 * TempFileCollection, and the item's images are then set on the GUI thread through Invoke. When
 * the page is destroyed, all the registered temporary files are deleted.
 */
#region

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using MediaPortal.GUI.Library;
using MediaPortal.Util;
using MusicInfoHandlerGUI.AudioDb;
using MusicInfoHandlerGUI.FanArt.tv;

#endregion

namespace MusicInfoHandlerGUI
{
    public class MusicThumbHandler : GUIWindow
    {
        #region SkinControlIDs enum

        private enum SkinControlIDs
        {
            LST_ITEMS = 50
        }

        #endregion

        #region Private Delegates

        private delegate void UpdateThumbsDelegate(GUIListItem item, string strThumbFile);

        #endregion

        #region "Private Fields"

        /// <summary>
        /// GetID and GetWindowId both return this id.
        /// </summary>
        internal const int WindowId = 5198;

        /// <summary>
        /// MediaPortal binds this field to the skin's control 50 once the skin file has loaded.
        /// </summary>
        [SkinControl((int) SkinControlIDs.LST_ITEMS)] // list control for Artist
        protected GUIFacadeControl ArtistList = null;

        /// <summary>
        /// Static and shared by every instance, yet each constructor call replaces it, so only
        /// files added to the newest collection get deleted.
        /// </summary>
        private static TempFileCollection _tfc;
        private static string _artist;

        #endregion

        #region Public Constructors

        public MusicThumbHandler()
        {
            _tfc = new TempFileCollection();
        }

        #endregion

        #region Public Overrides

        public override bool Init()
        {
            return Load(GUIGraphicsContext.GetThemedSkinFile("\\MusicInfoHandlerThumbs.xml"));
        }

        protected override void OnPageLoad()
        {
            // The list is filled before the base page-load logic runs.
            LoadDetails();
            base.OnPageLoad();
        }

        /// <summary>
        /// Finds the artist as the startup scrape does, by name on TheAudioDB and then by its
        /// MusicBrainz id on fanart.tv, and lists one item per artist thumb.
        /// </summary>
        private void LoadDetails()
        {
            ArtistList.Clear();
            var artists = new AudioDbAPI("YOUR_AUDIODB_API_KEY").GetArtistByName(_artist);
            // Zero matches or more than one match leaves the list empty.
            if (artists == null || artists.Count != 1) return;

            var thumbs = new FanArtTvAPI("YOUR_FANARTTV_API_KEY").GetArtistThumbs(artists[0].StrMusicBrainzID);
            if (thumbs.ArtistImages == null) return;

            foreach (var thumb in thumbs.ArtistImages)
            {
                var item = new GUIListItem {Label = thumb.Url};
                ArtistList.Add(item);
                // The item is shown right away labelled with its URL, and its image is filled in
                // later by the background download.
                DownloadThumb(thumb.Url, item);
            }
        }

        public static string Artist
        {
            get { return _artist; }
            set { _artist = value; }
        }

        #endregion


        protected override void OnPageDestroy(int newWindowId)
        {
            // Deletes every temporary thumbnail registered during this page's lifetime.
            _tfc.Delete();
            base.OnPageDestroy(newWindowId);
        }

        public override int GetID
        {
            get { return WindowId; }
        }

        public int GetWindowId()
        {
            return WindowId;
        }

        private void DownloadThumb(string thumbUrl, GUIListItem listItem)
        {
            // GetTempFileName creates an empty file, so the download overwrites an existing path.
            var tmpThumb = Path.GetTempFileName();
            var worker = new BackgroundWorker();
            worker.DoWork += delegate { ImageDownloadDoWork(thumbUrl, tmpThumb, listItem, false); };
            worker.RunWorkerAsync();
        }

        private void ImageDownloadDoWork(string strTrackImgURL, string tmpThumbName,
                                         GUIListItem item, bool tempFile)
        {
            Utils.DownLoadImage(strTrackImgURL, tmpThumbName);
            // Registering with keepFile false marks the file for removal by Delete.
            _tfc.AddFile(tmpThumbName, false);
            // Invoke runs the update on the GUI thread and blocks this worker until that update
            // finishes.
            GUIGraphicsContext.form.Invoke(
                new UpdateThumbsDelegate(UpdateListItemImage), new object[] { item, tmpThumbName });
        }

        private void UpdateListItemImage(GUIListItem item, string strThumbFile)
        {
            if (item == null) return;
            string strThumb = strThumbFile;
            item.IconImageBig = strThumb;
            item.IconImage = strThumb;
            // When a large cover version of the file exists in the cache, the thumbnail uses it;
            // otherwise it falls back to the downloaded temporary file.
            string largeThumb = Utils.ConvertToLargeCoverArt(strThumbFile);
            if (Utils.FileExistsInCache(largeThumb))
            {
                strThumb = largeThumb;
            }
            item.ThumbnailImage = strThumb;
        }
    }
}
