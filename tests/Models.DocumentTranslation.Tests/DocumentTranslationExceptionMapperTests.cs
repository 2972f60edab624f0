/*
 * Exercises DocumentTranslationExceptionMapper, which turns an exception from one step of a
 * document translation (upload, analysis, termbase check, start, waiting or download) into a
 * DocumentTranslationException carrying a DocumentErrorKind. The tests fix the order of
 * precedence: cancellation is recognised first, and an exception that is already mapped passes
 * through unchanged. Permission and quota codes then map the same way at every step, a few cases
 * depend on the step, such as an oversized upload or a local save failure, and anything else takes
 * the step's own fallback kind. A last test covers where DetailedErrorCode comes from.
 */
using System;
using System.IO;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class DocumentTranslationExceptionMapperTests
    {
        static readonly DocumentTranslationExceptionMapper Mapper = new DocumentTranslationExceptionMapper();

        /// <summary>
        /// Names the stages that Map understands; the loop in the permission and quota test runs
        /// over every one of them.
        /// </summary>
        static readonly string[] Stages = { "upload", "analysis", "termbase", "start", "waiting", "download" };

        /// <summary>
        /// Routes a stage name to the matching mapper method; any name not listed, "download"
        /// included, reaches MapDownloadException.
        /// </summary>
        static DocumentTranslationException Map(string stage, Exception exception) => stage switch
        {
            "upload" => Mapper.MapUploadException(exception),
            "analysis" => Mapper.MapAnalysisException(exception),
            "termbase" => Mapper.MapTermbaseException(exception),
            "start" => Mapper.MapStartTranslationException(exception),
            "waiting" => Mapper.MapWaitingException(exception),
            _ => Mapper.MapDownloadException(exception)
        };

        [Theory]
        [InlineData("upload", DocumentErrorKind.UploadFailed)]
        [InlineData("analysis", DocumentErrorKind.AnalysisFailed)]
        [InlineData("termbase", DocumentErrorKind.TermbaseCheckFailed)]
        [InlineData("start", DocumentErrorKind.StartTranslationFailed)]
        [InlineData("waiting", DocumentErrorKind.WaitForTranslationFailed)]
        [InlineData("download", DocumentErrorKind.DownloadFailed)]
        public void EachStageMapsCancellationFirstPassesMappedOnAndFallsBackToItsKind(string stage, DocumentErrorKind fallback)
        {
            var mapped = new DocumentTranslationException(DocumentErrorKind.InvalidTermbase);

            Assert.Equal(DocumentErrorKind.Cancelled, Map(stage, new OperationCanceledException()).DocumentErrorKind);
            // A Cancelled RPC status wins even though it carries a permission-style detailed code,
            // so the status code is checked before the detailed code.
            Assert.Equal(DocumentErrorKind.Cancelled, Map(stage, new DocumentTranslationRpcException(RpcExceptionStatusCode.Cancelled, "799_no_permission", null)).DocumentErrorKind);
            // An exception that is already a DocumentTranslationException comes back as the same
            // instance, not wrapped, so its InvalidTermbase kind survives.
            Assert.Same(mapped, Map(stage, mapped));
            Assert.Equal(fallback, Map(stage, new InvalidOperationException()).DocumentErrorKind);
            // An Undefined status with an unknown detailed code gets no special treatment and
            // lands on the stage fallback, just like a plain exception.
            Assert.Equal(fallback, Map(stage, new DocumentTranslationRpcException(RpcExceptionStatusCode.Undefined, "x", null)).DocumentErrorKind);
        }

        /// <summary>
        /// Under PermissionDenied, both listed detailed codes give TranslationNotAllowed, while an
        /// empty code gives ExtensionNotAllowed. Under ResourceExhausted, the three listed codes
        /// map to their own kinds and an empty code gives the general QuotaLimitReached.
        /// </summary>
        [Theory]
        [InlineData(RpcExceptionStatusCode.PermissionDenied, "700_no_permission_to_translate_documents", DocumentErrorKind.TranslationNotAllowed)]
        [InlineData(RpcExceptionStatusCode.PermissionDenied, "799_no_permission", DocumentErrorKind.TranslationNotAllowed)]
        [InlineData(RpcExceptionStatusCode.PermissionDenied, "", DocumentErrorKind.ExtensionNotAllowed)]
        [InlineData(RpcExceptionStatusCode.ResourceExhausted, "811_document_inflight_limit_reached", DocumentErrorKind.InflightLimitReached)]
        [InlineData(RpcExceptionStatusCode.ResourceExhausted, "812_too_many_non_downloaded_documents", DocumentErrorKind.TooManyNonDownloadedDocuments)]
        [InlineData(RpcExceptionStatusCode.ResourceExhausted, "803_team_document_limit_reached", DocumentErrorKind.TeamQuotaLimitReached)]
        [InlineData(RpcExceptionStatusCode.ResourceExhausted, "", DocumentErrorKind.QuotaLimitReached)]
        public void PermissionAndQuotaCodesMapAlikeAtEveryStage(RpcExceptionStatusCode statusCode, string detailedCode, DocumentErrorKind kind)
        {
            foreach (var stage in Stages)
            {
                var mapped = Map(stage, new DocumentTranslationRpcException(statusCode, detailedCode, null));

                Assert.Equal(kind, mapped.DocumentErrorKind);
                // The RPC detailed code is carried onto the mapped exception unchanged, and an
                // empty one stays empty.
                Assert.Equal(detailedCode, mapped.DetailedErrorCode);
            }
        }

        [Fact]
        public void OversizeCountsOnUploadAndLocalSaveErrorsOnDownload()
        {
            var outOfRange = new DocumentTranslationRpcException(RpcExceptionStatusCode.OutOfRange, "too_big", null);

            // OutOfRange depends on the step: it means FileTooBigForUpload during upload, but
            // during download it falls back to DownloadFailed.
            Assert.Equal(DocumentErrorKind.FileTooBigForUpload, Mapper.MapUploadException(outOfRange).DocumentErrorKind);
            Assert.Equal(DocumentErrorKind.DownloadFailed, Mapper.MapDownloadException(outOfRange).DocumentErrorKind);
            // File-system errors during download, such as a missing directory or denied access,
            // map to DocumentSaveFailed rather than the download fallback.
            Assert.Equal(DocumentErrorKind.DocumentSaveFailed, Mapper.MapDownloadException(new DirectoryNotFoundException()).DocumentErrorKind);
            Assert.Equal(DocumentErrorKind.DocumentSaveFailed, Mapper.MapDownloadException(new UnauthorizedAccessException()).DocumentErrorKind);
        }

        [Fact]
        public void ExceptionTakesDetailedCodeFromRpcInnerExceptionOnly()
        {
            var rpc = new DocumentTranslationRpcException(RpcExceptionStatusCode.Undefined, "123_code", null);

            Assert.Equal("123_code", new DocumentTranslationException(DocumentErrorKind.UploadFailed, rpc).DetailedErrorCode);
            // DetailedErrorCode is read only from a DocumentTranslationRpcException inner
            // exception; a plain exception's message is ignored even when it looks like a code.
            Assert.Equal(string.Empty, new DocumentTranslationException(DocumentErrorKind.UploadFailed, new Exception("123_code")).DetailedErrorCode);
            // A null DocumentError does not throw; the exception gets kind Unspecified and an
            // empty detailed code.
            var fromNoError = new DocumentTranslationException((DocumentError)null);
            Assert.Equal(DocumentErrorKind.Unspecified, fromNoError.DocumentErrorKind);
            Assert.Equal(string.Empty, fromNoError.DetailedErrorCode);
        }
    }
}
