/*
 * Real file-system access through System.IO; a missing file gives size 0 instead of throwing.
 */
using System.IO;
using DeepL.Utilities.FileSystem;

namespace Example
{
    sealed class SystemFileSystem : IFileSystem
    {
        public bool IsFileExists(string path) => File.Exists(path);

        public long GetFileSizeBytes(string path) => File.Exists(path) ? new FileInfo(path).Length : 0;
    }
}
