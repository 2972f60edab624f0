/*
 * Exception that carries an RPC status code and the server's detailed error code, which the mapper
 * reads to choose a DocumentErrorKind. The parameterless constructor leaves StatusCode Undefined
 * and DetailedErrorCode empty.
 */
using System;

namespace DeepL.Models.DocumentTranslation
{
    [Serializable]
    public class DocumentTranslationRpcException : Exception
    {
        public RpcExceptionStatusCode StatusCode { get; }

        public string DetailedErrorCode { get; }

        public DocumentTranslationRpcException()
        {
            DetailedErrorCode = string.Empty;
        }

        /// <summary>
        /// The message is only the type name; the details live in StatusCode and DetailedErrorCode.
        /// </summary>
        public DocumentTranslationRpcException(RpcExceptionStatusCode statusCode, string detailedErrorCode, Exception innerException) : base(nameof(DocumentTranslationRpcException), innerException)
        {
            StatusCode = statusCode;
            DetailedErrorCode = detailedErrorCode;
        }
    }
}
