using Android.Content;

namespace Private_Secretary
{
    public static class IOUtil
    {
        /// <summary>
        /// The file path behind a picked picture's URI: for a file: URI, its path; null otherwise.
        /// </summary>
        public static string getPath(Context context, Android.Net.Uri uri)
        {
            if (uri.Scheme == "file")
            {
                return uri.Path;
            }
            return null;
        }
    }
}
