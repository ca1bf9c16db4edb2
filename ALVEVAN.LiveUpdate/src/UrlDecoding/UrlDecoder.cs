/*
 * Decodes URL-encoded text: '+' becomes a space, %XX escapes become raw bytes and %uXXXX escapes
 * become UTF-16 characters. DecodeText scans the input once and feeds each result into a
 * DecodeBuffer, which keeps pending bytes apart from finished characters. Runs of bytes, including
 * plain ASCII characters, are decoded by the chosen encoding only when a non-byte character
 * arrives or the result is built. Because of that, a multi-byte sequence spread over several
 * escapes, such as a three-byte UTF-8 character, comes out as one character.
 */
using System.Text;

namespace UrlDecoding
{
    internal class UrlDecoder
    {
        /// <summary>
        /// Both buffers are sized to the input length, since each input position appends at most
        /// one byte or one character.
        /// </summary>
        private class DecodeBuffer
        {
            private int _bufferSize;

            private byte[] _byteBuffer;

            private char[] _charBuffer;

            private Encoding _encoding;

            private int _numBytes;

            private int _numChars;

            internal DecodeBuffer(int bufferSize, Encoding encoding)
            {
                _bufferSize = bufferSize;
                _encoding = encoding;
                _charBuffer = new char[bufferSize];
            }

            /// <summary>
            /// The byte buffer is created on first use, so input made only of characters at or
            /// above 0x80 never allocates it.
            /// </summary>
            internal void AppendByte(byte value)
            {
                if (_byteBuffer == null)
                {
                    _byteBuffer = new byte[_bufferSize];
                }
                _byteBuffer[_numBytes++] = value;
            }

            internal void AppendChar(char value)
            {
                // Pending bytes are decoded before the character is stored, so the output keeps
                // the input order.
                if (_numBytes > 0)
                {
                    FlushBytes();
                }
                _charBuffer[_numChars++] = value;
            }

            private void FlushBytes()
            {
                if (_numBytes > 0)
                {
                    // Decoded characters are written after those already stored, and the byte
                    // count resets so the same bytes are never decoded twice.
                    _numChars += _encoding.GetChars(_byteBuffer, 0, _numBytes, _charBuffer, _numChars);
                    _numBytes = 0;
                }
            }

            internal string Build()
            {
                if (_numBytes > 0)
                {
                    FlushBytes();
                }
                if (_numChars > 0)
                {
                    return new string(_charBuffer, 0, _numChars);
                }
                return string.Empty;
            }
        }

        public static string UrlDecode(string text)
        {
            if (text == null)
            {
                return null;
            }
            // UTF-8 is the default encoding for turning %XX byte runs into characters.
            return UrlDecode(text, Encoding.UTF8);
        }

        public static string UrlDecode(string text, Encoding encoding)
        {
            if (text == null)
            {
                return null;
            }
            return DecodeText(text, encoding);
        }

        private static string DecodeText(string text, Encoding encoding)
        {
            int length = text.Length;
            DecodeBuffer buffer = new DecodeBuffer(length, encoding);
            for (int pos = 0; pos < length; pos++)
            {
                char ch = text[pos];
                if (ch == '+')
                {
                    ch = ' ';
                }
                else if (ch == '%' && pos < length - 2)
                {
                    // A %u escape needs four more characters after the 'u'. When they are missing,
                    // or any of them is not hex, nothing is consumed and the '%' falls through to
                    // be kept as a literal character.
                    if (text[pos + 1] == 'u' && pos < length - 5)
                    {
                        int h1 = HexToInt(text[pos + 2]);
                        int h2 = HexToInt(text[pos + 3]);
                        int h3 = HexToInt(text[pos + 4]);
                        int h4 = HexToInt(text[pos + 5]);
                        if (h1 >= 0 && h2 >= 0 && h3 >= 0 && h4 >= 0)
                        {
                            // Example: %u4E2D gives 0x4E2D; pos moves onto the last hex digit and
                            // the loop's increment steps past it.
                            ch = (char)(h1 << 12 | h2 << 8 | h3 << 4 | h4);
                            pos += 5;
                            buffer.AppendChar(ch);
                            continue;
                        }
                    }
                    else
                    {
                        // Example: %20 gives high 2 and low 0, so byte 0x20; an invalid pair
                        // leaves the '%' as a literal and the next characters are read normally.
                        int high = HexToInt(text[pos + 1]);
                        int low = HexToInt(text[pos + 2]);
                        if (high >= 0 && low >= 0)
                        {
                            byte value = (byte)(high << 4 | low);
                            pos += 2;
                            buffer.AppendByte(value);
                            continue;
                        }
                    }
                }
                // Characters below 0x80 join the byte run so they are decoded in order with
                // neighbouring escaped bytes, e.g. in a%C3%A9 the 'a' and both bytes are decoded
                // together.
                if ((ch & 0xFF80) == 0)
                {
                    buffer.AppendByte((byte)ch);
                }
                else
                {
                    buffer.AppendChar(ch);
                }
            }
            return buffer.Build();
        }

        /// <summary>
        /// Returns the value of one hex digit in either case, e.g. 'B' gives 66 - 65 + 10 = 11, or
        /// -1 for any other character, which the caller treats as a failed escape.
        /// </summary>
        private static int HexToInt(char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                return ch - 48;
            }
            if (ch >= 'a' && ch <= 'f')
            {
                return ch - 97 + 10;
            }
            if (ch >= 'A' && ch <= 'F')
            {
                return ch - 65 + 10;
            }
            return -1;
        }
    }
}
