namespace DeepL.Utilities.FileSystem
{
    public interface IFileSystem
    {
        bool IsFileExists(string path);

        /// <summary>
        /// Gives 0 for a file that does not exist.
        /// </summary>
        long GetFileSizeBytes(string path);
    }
}
