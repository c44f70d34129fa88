/*
 * Lists the files in the folder given by GetDeviceInfo.GetFolderPath, newest first, as FileData
 * rows with readable sizes, and lets the user play or delete each one. Deleting takes two steps:
 * the delete tap stores the row in deleteFileData and shows a confirmation control, then the
 * confirm event deletes that file and reloads the list behind an overlay.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;

using System.Collections.ObjectModel;
using VoiceRecorder.Helper;

namespace VoiceRecorder
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FileLog : ContentPage
	{
        /// <summary>
        /// Row picked by the delete tap, kept until the confirmation event uses it.
        /// </summary>
        FileData deleteFileData;

		public FileLog ()
		{
			InitializeComponent ();
			loadFiles();
		}

		protected override void OnAppearing()
		{
			this.Title = "Files";
			listview.ItemsSource = MyFiles;
		}

		ObservableCollection<FileData> MyFiles = new ObservableCollection<FileData>();
		private void loadFiles()
		{
            lblMessage.Text = "File Path : " + GetDeviceInfo.GetFolderPath();

			listview.ItemsSource = null;
			MyFiles.Clear();

			var AudioFiles = Directory.GetFiles(GetDeviceInfo.GetFolderPath())
				.OrderByDescending(f => new FileInfo(f).CreationTime);
			
			foreach (var item in AudioFiles)
			{
				FileInfo info = new FileInfo(item);

				FileData data = new FileData();
				data.FilePath = item;
				data.FileName = info.Name;
				data.CreatedTime = info.CreationTime.ToShortTimeString();
				data.CreatedDate = info.CreationTime.ToShortDateString();

				// Sizes are cut down by integer division, so 2047 bytes shows as "1 KB" and
				// 1,500,000 bytes as "1 MB".
				if (info.Length < 1024)
				{
					data.FileSize = string.Format("{0} Byte", info.Length);
				}
				else if (info.Length < 1048576)
				{
					data.FileSize = string.Format("{0} KB", info.Length / 1024);
				}
				else
				{
					data.FileSize = string.Format("{0} MB", info.Length / 1048576);
				}

				MyFiles.Add(data);
			}
			
			Task.Delay(500);
			listview.ItemsSource = MyFiles;
			// Hides the overlay that the delete handler shows before it reloads.
			overlay.IsVisible = false;
		}

		private void TapGesturePlay_Tapped(object sender, EventArgs e)
		{
			var v = (Image)sender;
			FileData file = v.BindingContext as FileData;
			filePlayCtl.Play(file.FilePath);
		}

		private void TapGestureDelete_Tapped(object sender, EventArgs e)
		{
			var v = (Image)sender;
			deleteFileData = v.BindingContext as FileData;
			DeleteConfirmCtl.Show();
		}

		private void DeleteConfirmCtl_DeleteButtonEvent(object sender, EventArgs e)
		{
			try
			{
				this.overlay.IsVisible = true;
				FileInfo info = new FileInfo(deleteFileData.FilePath);
				info.Delete();
				loadFiles();
			}
			catch (Exception)
			{
				// On failure the list is not reloaded, so it still shows the same files.
				this.overlay.IsVisible = false;
				this.overlayMessage.ShowMessage("Unable to delete file.", false, true);
			}
		}
	}
}
