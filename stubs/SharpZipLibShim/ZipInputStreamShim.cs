// Stands in for the two ZipInputStream members BTUtil.Unzip calls that public SharpZipLib lacks: Size and GetNextEntry(bool, out bool).
using System.Runtime.CompilerServices;

namespace ICSharpCode.SharpZipLib.Zip
{
    public static class ZipInputStreamShim
    {
        // Streams that met a wrong password: the library cannot be moved past such an entry
        // exactly (its encryption header is half consumed), so their next call reports the end.
        private static readonly ConditionalWeakTable<ZipInputStream, object> WrongPasswordSeen = new ConditionalWeakTable<ZipInputStream, object>();
        private static readonly byte[] NoBytes = new byte[0];

        extension(ZipInputStream stream)
        {
            /// <summary>
            /// The uncompressed size of the current entry; long.MaxValue when the archive does not
            /// tell it before the data (no bound for the caller's check).
            /// </summary>
            public long Size
            {
                get
                {
                    try
                    {
                        return stream.Length;
                    }
                    catch (ZipException)
                    {
                        return long.MaxValue;
                    }
                }
            }

            /// <summary>
            /// The next entry, or null at the end. With checkPassword, an encrypted entry is tried
            /// against the stream's Password before it is handed back: a zero-byte Read makes the
            /// library decrypt and test the entry's 12-byte encryption header and nothing more, so
            /// with the right password the entry's data is still all there for the caller. With a
            /// wrong (or missing) password the entry comes back with isPasswordWrong set, and the
            /// next call returns null; the caller refuses the archive.
            /// </summary>
            public ZipEntry GetNextEntry(bool checkPassword, out bool isPasswordWrong)
            {
                isPasswordWrong = false;
                if (WrongPasswordSeen.TryGetValue(stream, out _))
                {
                    return null;
                }

                ZipEntry entry = stream.GetNextEntry();
                if (entry == null || !checkPassword || !entry.IsCrypted || !stream.CanDecompressEntry)
                {
                    // Unencrypted entries need no password; AES entries this stream cannot read at
                    // all, and the caller's Read reports that.
                    return entry;
                }

                // A stored empty entry has nothing after its header: the probe would leave no
                // reader for the caller's own Read, so the caller's Read checks it instead.
                bool storedEmpty = entry.CompressionMethod == CompressionMethod.Stored
                    && (entry.Flags & (int)GeneralBitFlags.Descriptor) == 0
                    && entry.Size == 0;
                if (storedEmpty)
                {
                    return entry;
                }

                try
                {
                    stream.Read(NoBytes, 0, 0);
                }
                catch (ZipException)
                {
                    // "No password set." or "Invalid password": the header did not decrypt.
                    isPasswordWrong = true;
                    WrongPasswordSeen.Add(stream, null);
                }
                return entry;
            }
        }
    }
}
