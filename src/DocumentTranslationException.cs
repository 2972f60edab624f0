/*
 * Exception that carries a DocumentErrorKind and a DetailedErrorCode, with a message that starts
 * with "Could not translate document:". DetailedErrorCode stays empty unless it is copied from an
 * inner DocumentTranslationRpcException or from a DocumentError.
 */
using System;

namespace DeepL.Models.DocumentTranslation
{
    public class DocumentTranslationException : Exception
    {
        public DocumentErrorKind DocumentErrorKind { get; }

        public string DetailedErrorCode { get; } = string.Empty;

        public DocumentTranslationException(DocumentErrorKind errorKind) : base($"Could not translate document: {errorKind}")
        {
            DocumentErrorKind = errorKind;
        }

        public DocumentTranslationException(DocumentErrorKind errorKind, Exception inner) : base($"Could not translate document: {errorKind}", inner)
        {
            DocumentErrorKind = errorKind;

            if (inner is DocumentTranslationRpcException ex)
            {
                DetailedErrorCode = ex.DetailedErrorCode;
            }
        }

        /// <summary>
        /// A null documentError gives kind Unspecified and an empty code, and the message then ends
        /// in ", " with both parts blank.
        /// </summary>
        public DocumentTranslationException(DocumentError documentError) : base($"Could not translate document: {documentError?.Kind}, {documentError?.DetailedErrorCode}")
        {
            DocumentErrorKind = documentError?.Kind ?? DocumentErrorKind.Unspecified;
            DetailedErrorCode = documentError?.DetailedErrorCode ?? string.Empty;
        }
    }
}
