/*
 * Holds the file name, version and download URL of one update entry as three independent string
 * properties. The setters store any value, including null, without checks, and nothing in the
 * class relates the three values to each other.
 */
namespace ALVEVAN.LiveUpdate.Entity
{
    public class UpdateFile
    {
        private string fileName;
        private string version;
        private string url;

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public string URL
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }
    }
}
