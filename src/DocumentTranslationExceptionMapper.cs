/*
 * Turns exceptions from each stage of a document translation (upload, analysis, termbase check,
 * start, waiting and download) into DocumentTranslationException. Every Map method first calls
 * MapGenericExceptions, which handles cancellation, passes through exceptions that are already
 * DocumentTranslationException, and maps permission and quota RPC errors. Only when that call
 * returns null does the stage choose its own kind. No Map method returns null, because each
 * fallback constructs a new exception.
 */
using System;
using System.IO;

namespace DeepL.Models.DocumentTranslation
{
    internal sealed class DocumentTranslationExceptionMapper
    {

        /// <summary>
        /// An RPC OutOfRange status becomes FileTooBigForUpload, and any other failure that is not
        /// handled generically becomes UploadFailed. In both cases the original exception is kept
        /// as the inner exception.
        /// </summary>
        public DocumentTranslationException MapUploadException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? (exception is DocumentTranslationRpcException { StatusCode: RpcExceptionStatusCode.OutOfRange } ex
                    ? new DocumentTranslationException(DocumentErrorKind.FileTooBigForUpload, ex)
                    : new DocumentTranslationException(DocumentErrorKind.UploadFailed, exception));

        }

        /// <summary>
        /// This fallback, like those of the termbase, start and waiting mappers, creates the
        /// exception without an inner exception, so its DetailedErrorCode stays empty.
        /// </summary>
        public DocumentTranslationException MapAnalysisException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? new DocumentTranslationException(DocumentErrorKind.AnalysisFailed);
        }

        public DocumentTranslationException MapTermbaseException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? new DocumentTranslationException(DocumentErrorKind.TermbaseCheckFailed);
        }

        public DocumentTranslationException MapStartTranslationException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? new DocumentTranslationException(DocumentErrorKind.StartTranslationFailed);
        }

        public DocumentTranslationException MapWaitingException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? new DocumentTranslationException(DocumentErrorKind.WaitForTranslationFailed);
        }

        /// <summary>
        /// DirectoryNotFoundException and UnauthorizedAccessException are treated as a local save
        /// failure (DocumentSaveFailed). Everything else is DownloadFailed, and the source
        /// exception is kept as the inner exception in all three cases.
        /// </summary>
        public DocumentTranslationException MapDownloadException(Exception exception)
        {
            return MapGenericExceptions(exception)
                ?? (exception is DirectoryNotFoundException dNotFound
                    ? new DocumentTranslationException(DocumentErrorKind.DocumentSaveFailed, dNotFound)
                    : exception is UnauthorizedAccessException uAccess
                        ? new DocumentTranslationException(DocumentErrorKind.DocumentSaveFailed, uAccess)
                        : new DocumentTranslationException(DocumentErrorKind.DownloadFailed, exception));
        }

        /// <summary>
        /// The checks run in order. Cancellation comes first, so an OperationCanceledException or
        /// an RPC Cancelled status always yields Cancelled. A null return tells the calling Map
        /// method to choose its stage-specific kind.
        /// </summary>
        private DocumentTranslationException MapGenericExceptions(Exception exception)
        {
            if (exception is OperationCanceledException || (exception is DocumentTranslationRpcException { StatusCode: RpcExceptionStatusCode.Cancelled }))
            {
                return new(DocumentErrorKind.Cancelled, exception);
            }

            // An existing DocumentTranslationException is returned unchanged, so mapping it again
            // neither wraps it nor changes its kind.
            if (exception is DocumentTranslationException documentTranslationException)
            {
                return documentTranslationException;
            }

            // RPC statuses other than PermissionDenied and ResourceExhausted make
            // MapGenericErrorKind return null, so this falls through to the null return.
            if (exception is DocumentTranslationRpcException documentTranslationRpcException)
            {
                DocumentErrorKind? docTranslError = MapGenericErrorKind(documentTranslationRpcException);

                if (docTranslError.HasValue)
                {
                    return new(docTranslError.Value, documentTranslationRpcException);
                }
            }

            return null;
        }

        /// <summary>
        /// For example, PermissionDenied with "799_no_permission" gives TranslationNotAllowed,
        /// while any other code, including an empty one, gives ExtensionNotAllowed.
        /// ResourceExhausted with an unlisted code gives QuotaLimitReached.
        /// </summary>
        private DocumentErrorKind? MapGenericErrorKind(DocumentTranslationRpcException documentTranslationRpcException)
        {
            if (documentTranslationRpcException is not null)
            {
                if (documentTranslationRpcException.StatusCode == RpcExceptionStatusCode.PermissionDenied)
                {
                    return documentTranslationRpcException.DetailedErrorCode switch
                    {
                        "700_no_permission_to_translate_documents" => DocumentErrorKind.TranslationNotAllowed,
                        "799_no_permission" => DocumentErrorKind.TranslationNotAllowed,
                        _ => DocumentErrorKind.ExtensionNotAllowed
                    };
                }
                else if (documentTranslationRpcException.StatusCode == RpcExceptionStatusCode.ResourceExhausted)
                {
                    return documentTranslationRpcException.DetailedErrorCode switch
                    {
                        "811_document_inflight_limit_reached" => DocumentErrorKind.InflightLimitReached,
                        "812_too_many_non_downloaded_documents" => DocumentErrorKind.TooManyNonDownloadedDocuments,
                        "803_team_document_limit_reached" => DocumentErrorKind.TeamQuotaLimitReached,
                        _ => DocumentErrorKind.QuotaLimitReached
                    };
                }
            }

            return null;
        }
    }
}
