using System;
using System.Text;

namespace App
{
    // Text protection of save files: Base64 of the UTF-8 text (one line, no '\r' or '\n').
    internal static class TextCodec
    {
        internal static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }

        internal static string Decode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(text.Trim()));
            }
            catch (FormatException)
            {
                return text; // plain (unprotected) text
            }
        }
    }
}
