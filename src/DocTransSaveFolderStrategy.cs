namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// Flags describing the save folder strategy when offering a download.
    /// </summary>
    public enum DocTransSaveFolderStrategy
    {
        /// <summary>
        /// The download directory is equal to the folder where the source document is located.
        /// </summary>
        SameAsSource,

        /// <summary>
        /// The user is asked only once where to save the file(s). Afterwards the same folder is used.
        /// </summary>
        SelectedOnce,

        /// <summary>
        /// The user is shown a save dialog where the user can set the save directory.
        /// </summary>
        AlwaysAsk
    }
}
