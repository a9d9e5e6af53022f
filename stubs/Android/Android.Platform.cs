// Stand-in for the small parts of Mono.Android that the app touches beside activities and views:
// Android.OS, Android.Runtime, Android.Graphics, Android.Net, Android.Util, Android.Manifest and
// Java.Util. The device it describes is the stand-in Device (API 33). Not Android itself.
using System;
using System.IO;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
        }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { M = 23, SV2 = 32, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Tiramisu (33) in this stub, unlike Android, which reports the running
            /// device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public class DisplayMetrics { }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        /// <summary>
        /// Text that is not an absolute URI makes System.Uri throw here, unlike Android's Uri,
        /// which gives a null scheme for a relative one.
        /// </summary>
        public string Scheme => new System.Uri(text).Scheme;
        public string Path => System.Uri.UnescapeDataString(new System.Uri(text).AbsolutePath);
        public override string ToString() => text;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint argb;

        Color(uint argb) { this.argb = argb; }

        public static Color Red => new Color(0xFFFF0000);
        public static Color Teal => new Color(0xFF008080);
        public override string ToString() => argb.ToString("X8");
    }

    public class Bitmap
    {
        internal Bitmap(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Only the picture's size is kept in this stub, no pixels, unlike Android, which decodes
        /// the whole image.
        /// </summary>
        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName))
                return null;
            var bytes = File.ReadAllBytes(pathName);
            return DecodeByteArray(bytes, 0, bytes.Length);
        }

        // Reads the size from a PNG header or a JPEG frame marker; any other bytes give null.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var b = data[offset..(offset + length)];
            int Int(int at, int size) { int v = 0; for (int k = 0; k < size; k++) v = v << 8 | b[at + k]; return v; }
            if (b.Length >= 24 && b.AsSpan(0, 8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }))
                return new Bitmap(Int(16, 4), Int(20, 4));
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
                return null;
            for (int at = 2; at + 9 < b.Length && b[at] == 0xFF; at += 2 + Int(at + 2, 2))
            {
                int marker = b[at + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    return new Bitmap(Int(at + 7, 2), Int(at + 5, 2));
            }
            return null;
        }
    }
}

namespace Java.Util
{
    public class Locale
    {
        public Locale(string language, string country) { Language = language; Country = country; }

        public string Language { get; }
        public string Country { get; }
        public static Locale Default { get; set; } = new Locale("en", "GB");
        public override string ToString() => Language + "_" + Country;
    }
}
