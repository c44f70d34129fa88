/*
 * Holds display details of one recorded file, all as plain strings: name, creation time, creation
 * date, size and path.
 */
using Xamarin.Forms;
namespace VoiceRecorder
{
    public class FileData
    {
        public string FileName { get; set; }

        public string CreatedTime { get; set; }
        public string CreatedDate { get; set; }
        public string FileSize { get; set; }

        public string FilePath { get; set; }

    }
}
