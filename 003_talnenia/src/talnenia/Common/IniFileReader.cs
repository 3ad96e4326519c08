/*
 * Reads section names, key names and single values from the INI file at path by calling
 * NativeMethods.GetPrivateProfileString with a fixed-size buffer. Whenever the returned count
 * comes close enough to the buffer size to suggest the data was cut off, the call is retried with
 * a buffer twice as large. Each method catches any exception and hands it to CommonUtil.Log. In
 * that case the name methods return null and GetEntryValue returns an empty string.
 */
using System;
using System.Text;

namespace talnenia.Common
{
    public class IniFileReader
    {
        /// <summary>
        /// Read again on every call, so assigning a new path redirects later reads.
        /// </summary>
        public string path;

        public IniFileReader(string INIPath)
        {
            path = INIPath;
        }

        public string[] GetSectionNames()
        {
            try
            {
                int MAX_BUFFER = 500;
                while (true)
                {
                    Byte[] proBuf = new Byte[MAX_BUFFER];
                    int readSize = NativeMethods.GetPrivateProfileString(IntPtr.Zero, "", "", proBuf, MAX_BUFFER, path);

                    // A count within two of the buffer size is treated as cut off. A 500-byte
                    // buffer returning 498 triggers a retry with 1000 bytes.
                    if (readSize < MAX_BUFFER - 2)
                    {
                        // Dropping the last counted byte removes the trailing NUL separator, so
                        // the split does not end with an empty name.
                        string josnString = Encoding.ASCII.GetString(proBuf, 0, readSize - (readSize > 0 ? 1 : 0));
                        return josnString.Split(new[] { '\0' });
                    }
                    else
                    {
                        MAX_BUFFER *= 2;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("Failed to read INI section :", ex, "", "");
            }
            return null;
        }

        public string[] GetEntryNames(string section)
        {
            try
            {
                int MAX_BUFFER = 500;
                while (true)
                {
                    Byte[] proBuf = new Byte[MAX_BUFFER];
                    // Passing IntPtr.Zero as the key asks for the key names of the section instead
                    // of a single value.
                    int readSize = NativeMethods.GetPrivateProfileString(section, IntPtr.Zero, "", proBuf, MAX_BUFFER, path);

                    if (readSize < MAX_BUFFER - 2)
                    {
                        string josnString = Encoding.ASCII.GetString(proBuf, 0, readSize - (readSize > 0 ? 1 : 0));
                        return josnString.Split(new[] { '\0' });
                    }
                    else
                    {
                        MAX_BUFFER *= 2;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("Failed to read INI file entry :", ex, "", "");
            }
            return null;
        }


        public string GetEntryValue(string section, string entry)
        {
            try
            {
                // A single value starts at a smaller buffer, and the truncation margin below is
                // one rather than two because a value has one terminator and no list separator.
                int MAX_BUFFER = 250;
                while (true)
                {
                    StringBuilder proBuf = new StringBuilder(MAX_BUFFER);
                    int readSize = NativeMethods.GetPrivateProfileString(section, entry, "", proBuf, MAX_BUFFER, path);

                    if (readSize < MAX_BUFFER - 1)
                    {
                        return proBuf.ToString();
                    }
                    else
                    {
                        MAX_BUFFER *= 2;
                    }
                }
            }
            catch(Exception ex)
            {
                CommonUtil.Log("Failed to read INI file value :", ex, "", "");
            }
            return "";
        }
    }
}
