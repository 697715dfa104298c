/*
 * Collects a media file and a display duration in seconds for one playlist entry. The constructor
 * picks add or edit mode from the passed item's Id. For 0 it works on a new item that holds only
 * that Id; otherwise it works on the passed instance itself and fills the form from it. Save
 * validates both fields and then writes them into PlaylistItem, which the caller reads after
 * ShowDialog returns. Cancel closes without touching PlaylistItem.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using static CorporateScreenSaver.Data.Xml;
using Microsoft.Win32;

namespace CorporateScreenSaver.Configuration
{
    public partial class MediaItemDialog : IDisposable
    {
        /// <summary>
        /// Holds the result, which the caller reads once the dialog has closed.
        /// </summary>
        public  PlaylistItem PlaylistItem;
        public MediaItemDialog(PlaylistItem playlistItem )
        {
            InitializeComponent();

            if(playlistItem.Id==0)
            {
                Title = "Add New Media Item";
                TxtHeader.Text = "New Media Item";
                PlaylistItem = new PlaylistItem
                {
                    Id = playlistItem.Id,
                };
            }
            else
            {
                Title = "Edit Media Item";
                TxtHeader.Text = "Edit Media Item";
                PlaylistItem = playlistItem;
                PopulateForm();  
            }
        }

        /// <summary>
        /// There is nothing to release; this method lets callers wrap the dialog in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        private void PopulateForm()
        {
            // The file is shown as a local path and the duration as its total seconds, for example
            // 90 for a minute and a half.
            TxtFile.Text = PlaylistItem.LocalMediaFile.LocalPath;        
            TxtSeconds.Text = PlaylistItem.Duration.TotalSeconds.ToString();
        }
       
        private void TxtSeconds_OnKeyDown(object sender, KeyEventArgs e)
        {
            bool isValid = false;

            // Unshifted digit keys from the top row or the numeric pad pass through. Every other
            // key, and any key pressed with Shift held, is marked handled and never reaches the
            // text box.
            if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
            {
                isValid = true;
            }

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                isValid = true;
            }

            if (isValid)
                e.Handled = true;
        }

        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dlg1 = new OpenFileDialog
                           {
                               Filter =
                                   @"All Supported (*.*)|*.jpg;*.jpeg;*.png;*.bmp;*.mp4;*.wmv;*.avi;*.mpeg;*.mpg;*.swf;*.flv|Image (*.jpg,*.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|Video (*.mp4,*.wmv,*.avi,*.mpeg,*.mpg)|*.mp4;*.wmv;*.avi;*.mpeg;*.mpg|Flash (*.swf,*.flv)|*.swf;*.flv",
                               Multiselect = false
                           };


            // ShowDialog returns a nullable bool, which is cast directly here; only a confirmed
            // choice replaces the file text.
            if ((bool) dlg1.ShowDialog(this))
            {
                TxtFile.Text = dlg1.FileName;
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // ValidateForm has already checked the same text with TryCreate and TryParse, so the
            // Uri constructor and double.Parse below accept it.
            if (!ValidateForm()) return;
            this.PlaylistItem.LocalMediaFile = new Uri(TxtFile.Text);
            this.PlaylistItem.Duration = TimeSpan.FromSeconds( double.Parse( TxtSeconds.Text));
            Close();
        }

        private bool ValidateForm()
        {
            // The text must form an absolute URI. A full path such as C:\media\a.mp4 does, but a
            // bare file name does not.
            if (!Uri.TryCreate(TxtFile.Text, UriKind.Absolute, out _))
            {
                MessageBox.Show("You must specify a file");
                return false;
            }          
            if (!double.TryParse(TxtSeconds.Text, out _))
            {
                MessageBox.Show("You must enter a media duration");
                return false;
            }

            return true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
