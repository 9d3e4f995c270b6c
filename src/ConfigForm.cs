/*
 * A Windows Forms dialog that lets the user switch individual artist and album downloads on or off
 * and pick a language. Each choice is stored in the MediaPortal settings under the
 * "musicinfohandler" section. The constructor builds the controls, fills the language list and
 * then copies stored values onto the controls. Only the OK button writes the controls back and
 * closes the form, so closing any other way leaves the stored values unchanged.
 */
using System;
using System.Windows.Forms;

namespace MusicInfoHandlerGUI
{
    public class ConfigForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The four checkboxes in this group each map to one bool key under "musicinfohandler".
        /// </summary>
        private GroupBox grpArtist;
        private CheckBox chkArtistBio;
        private CheckBox chkClearArt;
        private CheckBox chkFanart;
        private CheckBox chkArtistThumb;
        private GroupBox grpAlbum;
        private CheckBox chkAlbumReview;
        private CheckBox chkCDArt;
        private CheckBox chkCoverArt;
        private Button btnOK;
        private GroupBox grpLanguage;
        /// <summary>
        /// DropDownStyle is left at its default, so the user can type here, and whatever text ends
        /// up in the box is saved as the language.
        /// </summary>
        private ComboBox cmbLanguage;
        private CheckBox chkDefaultToEnglish;

        public ConfigForm()
        {
            // InitializeComponent must run first because the next two calls touch the controls;
            // the list is filled before LoadSettings sets the stored language text.
            InitializeComponent();
            SetupLanguages();
            LoadSettings();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saving comes before Close so the values are read from the controls while the form is
            // still open.
            SaveSettings();
            Close();
        }

        private void SetupLanguages()
        {
            // Entries are display names, and the chosen entry is stored by its text, so renaming
            // one changes the value saved for it; "English" matches the load default.
            cmbLanguage.Items.Add("English");
            cmbLanguage.Items.Add("Deutsch");
            cmbLanguage.Items.Add("Français");
            cmbLanguage.Items.Add("Italiano");
            cmbLanguage.Items.Add("русский язык");
            cmbLanguage.Items.Add("Español");
            cmbLanguage.Items.Add("Português");
            cmbLanguage.Items.Add("Svenska");
            cmbLanguage.Items.Add("Norsk");
            cmbLanguage.Items.Add("Nederlands");
            cmbLanguage.Items.Add("język polski");
        }

        private void LoadSettings()
        {
            // Each flag defaults to true when its key is missing, which matches the designer's
            // Checked = true, so a first run shows every download enabled.
            chkArtistThumb.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistthumb", true);
            chkFanart.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistfanart", true);
            chkClearArt.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistclearart", true);
            chkArtistBio.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "artistbio", true);
            chkCoverArt.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumcovers", true);
            chkCDArt.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumcdart", true);
            chkAlbumReview.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "albumreview", true);
            // A missing key yields "English", which is the first entry in the list.
            cmbLanguage.Text = MediaPortal.Profile.MPSettings.Instance.GetValueAsString("musicinfohandler", "language", "English");
            // Unlike the download flags, this one defaults to false, which matches the unchecked
            // designer state.
            chkDefaultToEnglish.Checked = MediaPortal.Profile.MPSettings.Instance.GetValueAsBool("musicinfohandler", "defaultToEnglish", false);
        }

        private void SaveSettings()
        {
            // These keys must match LoadSettings exactly; if one differs, the next load falls back
            // to that key's default.
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "artistthumb", chkArtistThumb.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "artistfanart", chkFanart.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "artistclearart", chkClearArt.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "artistbio", chkArtistBio.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "albumcovers", chkCoverArt.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "albumcdart", chkCDArt.Checked);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "albumreview", chkAlbumReview.Checked);
            // The language is written as plain text with SetValue and read back with
            // GetValueAsString.
            MediaPortal.Profile.MPSettings.Instance.SetValue("musicinfohandler", "language", cmbLanguage.Text);
            MediaPortal.Profile.MPSettings.Instance.SetValueAsBool("musicinfohandler", "defaultToEnglish", chkDefaultToEnglish.Checked);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, but base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpArtist = new System.Windows.Forms.GroupBox();
            this.chkArtistBio = new System.Windows.Forms.CheckBox();
            this.chkClearArt = new System.Windows.Forms.CheckBox();
            this.chkFanart = new System.Windows.Forms.CheckBox();
            this.chkArtistThumb = new System.Windows.Forms.CheckBox();
            this.grpAlbum = new System.Windows.Forms.GroupBox();
            this.chkAlbumReview = new System.Windows.Forms.CheckBox();
            this.chkCDArt = new System.Windows.Forms.CheckBox();
            this.chkCoverArt = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpLanguage = new System.Windows.Forms.GroupBox();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.chkDefaultToEnglish = new System.Windows.Forms.CheckBox();
            this.grpArtist.SuspendLayout();
            this.grpAlbum.SuspendLayout();
            this.grpLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpArtist
            // 
            this.grpArtist.Controls.Add(this.chkArtistBio);
            this.grpArtist.Controls.Add(this.chkClearArt);
            this.grpArtist.Controls.Add(this.chkFanart);
            this.grpArtist.Controls.Add(this.chkArtistThumb);
            this.grpArtist.Location = new System.Drawing.Point(24, 26);
            this.grpArtist.Name = "grpArtist";
            this.grpArtist.Size = new System.Drawing.Size(302, 133);
            this.grpArtist.TabIndex = 0;
            this.grpArtist.TabStop = false;
            this.grpArtist.Text = "Artist";
            // 
            // chkArtistBio
            // 
            this.chkArtistBio.AutoSize = true;
            this.chkArtistBio.Checked = true;
            this.chkArtistBio.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkArtistBio.Location = new System.Drawing.Point(16, 92);
            this.chkArtistBio.Name = "chkArtistBio";
            this.chkArtistBio.Size = new System.Drawing.Size(160, 17);
            this.chkArtistBio.TabIndex = 3;
            this.chkArtistBio.Text = "Artist Bio (TheAudioDB.com)";
            this.chkArtistBio.UseVisualStyleBackColor = true;
            // 
            // chkClearArt
            // 
            this.chkClearArt.AutoSize = true;
            this.chkClearArt.Checked = true;
            this.chkClearArt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkClearArt.Location = new System.Drawing.Point(16, 68);
            this.chkClearArt.Name = "chkClearArt";
            this.chkClearArt.Size = new System.Drawing.Size(96, 17);
            this.chkClearArt.TabIndex = 2;
            this.chkClearArt.Text = "ClearArt (Logo)";
            this.chkClearArt.UseVisualStyleBackColor = true;
            // 
            // chkFanart
            // 
            this.chkFanart.AutoSize = true;
            this.chkFanart.Checked = true;
            this.chkFanart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFanart.Location = new System.Drawing.Point(16, 44);
            this.chkFanart.Name = "chkFanart";
            this.chkFanart.Size = new System.Drawing.Size(82, 17);
            this.chkFanart.TabIndex = 1;
            this.chkFanart.Text = "Artist Fanart";
            this.chkFanart.UseVisualStyleBackColor = true;
            // 
            // chkArtistThumb
            // 
            this.chkArtistThumb.AutoSize = true;
            this.chkArtistThumb.Checked = true;
            this.chkArtistThumb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkArtistThumb.Location = new System.Drawing.Point(16, 20);
            this.chkArtistThumb.Name = "chkArtistThumb";
            this.chkArtistThumb.Size = new System.Drawing.Size(90, 17);
            this.chkArtistThumb.TabIndex = 0;
            this.chkArtistThumb.Text = "Artist Thumbs";
            this.chkArtistThumb.UseVisualStyleBackColor = true;
            // 
            // grpAlbum
            // 
            this.grpAlbum.Controls.Add(this.chkAlbumReview);
            this.grpAlbum.Controls.Add(this.chkCDArt);
            this.grpAlbum.Controls.Add(this.chkCoverArt);
            this.grpAlbum.Location = new System.Drawing.Point(24, 165);
            this.grpAlbum.Name = "grpAlbum";
            this.grpAlbum.Size = new System.Drawing.Size(302, 100);
            this.grpAlbum.TabIndex = 1;
            this.grpAlbum.TabStop = false;
            this.grpAlbum.Text = "Album";
            // 
            // chkAlbumReview
            // 
            this.chkAlbumReview.AutoSize = true;
            this.chkAlbumReview.Checked = true;
            this.chkAlbumReview.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAlbumReview.Location = new System.Drawing.Point(16, 68);
            this.chkAlbumReview.Name = "chkAlbumReview";
            this.chkAlbumReview.Size = new System.Drawing.Size(190, 17);
            this.chkAlbumReview.TabIndex = 2;
            this.chkAlbumReview.Text = "Album Review (The AudioDB.com)";
            this.chkAlbumReview.UseVisualStyleBackColor = true;
            // 
            // chkCDArt
            // 
            this.chkCDArt.AutoSize = true;
            this.chkCDArt.Checked = true;
            this.chkCDArt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCDArt.Location = new System.Drawing.Point(16, 44);
            this.chkCDArt.Name = "chkCDArt";
            this.chkCDArt.Size = new System.Drawing.Size(54, 17);
            this.chkCDArt.TabIndex = 1;
            this.chkCDArt.Text = "CDArt";
            this.chkCDArt.UseVisualStyleBackColor = true;
            // 
            // chkCoverArt
            // 
            this.chkCoverArt.AutoSize = true;
            this.chkCoverArt.Checked = true;
            this.chkCoverArt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCoverArt.Location = new System.Drawing.Point(16, 20);
            this.chkCoverArt.Name = "chkCoverArt";
            this.chkCoverArt.Size = new System.Drawing.Size(104, 17);
            this.chkCoverArt.TabIndex = 0;
            this.chkCoverArt.Text = "Missing Coverart";
            this.chkCoverArt.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(326, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpLanguage
            // 
            this.grpLanguage.Controls.Add(this.chkDefaultToEnglish);
            this.grpLanguage.Controls.Add(this.cmbLanguage);
            this.grpLanguage.Location = new System.Drawing.Point(22, 271);
            this.grpLanguage.Name = "grpLanguage";
            this.grpLanguage.Size = new System.Drawing.Size(304, 74);
            this.grpLanguage.TabIndex = 3;
            this.grpLanguage.TabStop = false;
            this.grpLanguage.Text = "Language";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(18, 19);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(190, 21);
            this.cmbLanguage.TabIndex = 0;
            // 
            // chkDefaultToEnglish
            // 
            this.chkDefaultToEnglish.AutoSize = true;
            this.chkDefaultToEnglish.Location = new System.Drawing.Point(18, 47);
            this.chkDefaultToEnglish.Name = "chkDefaultToEnglish";
            this.chkDefaultToEnglish.Size = new System.Drawing.Size(280, 17);
            this.chkDefaultToEnglish.TabIndex = 1;
            this.chkDefaultToEnglish.Text = "Default to English if selected language is not available";
            this.chkDefaultToEnglish.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 392);
            this.Controls.Add(this.grpLanguage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpAlbum);
            this.Controls.Add(this.grpArtist);
            this.Name = "ConfigForm";
            this.Text = "MusicInfoHandler - Setup";
            this.grpArtist.ResumeLayout(false);
            this.grpArtist.PerformLayout();
            this.grpAlbum.ResumeLayout(false);
            this.grpAlbum.PerformLayout();
            this.grpLanguage.ResumeLayout(false);
            this.grpLanguage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
