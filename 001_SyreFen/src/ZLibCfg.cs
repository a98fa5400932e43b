using System;
using System.IO;
using Ionic.Zlib;

namespace ZLibCfg
{
    /// <summary>
    /// Reads the application's zlib-compressed configuration files (such as
    /// ConfigAndGroupParameters.cfg): once inflated, the text holds one "Key=Value" per line;
    /// "[Section]" lines and lines without '=' are skipped.
    /// </summary>
    public static class ZLibCfg
    {
        /// <summary>
        /// The value of the first line whose key equals keyname (case ignored), or an empty string.
        /// A file that is missing or not zlib data throws to the caller.
        /// </summary>
        public static string GetCfgValue(string cfgfile, string keyname)
        {
            using (StreamReader reader = new StreamReader(new ZlibStream(File.OpenRead(cfgfile), CompressionMode.Decompress)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), keyname, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(separator + 1).Trim();
                    }
                }
            }
            return string.Empty;
        }
    }
}
