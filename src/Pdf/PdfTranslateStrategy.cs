namespace DeepL.Models.DocumentTranslation.Pdf
{
    /// <summary>
    /// List of available PDF translation strategy configurations.
    /// </summary>
    public enum PdfTranslateStrategy
    {
        /// <summary>
        /// User is asked every time which PDF strategy should be used.
        /// </summary>
        AlwaysAsk,

        /// <summary>
        /// PDFs are always automatically translated by the OCR.
        /// </summary>
        Ocr,

        /// <summary>
        /// PDFs are always automatically translated by the document translation.
        /// </summary>
        DocumentTranslate,

        /// <summary>
        /// Should not happen, but is needed for the .proto.
        /// </summary>
        Unspecified
    }
}
