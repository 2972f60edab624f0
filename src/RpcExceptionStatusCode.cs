/*
 * RPC status codes the exception mapper distinguishes; Undefined is the default.
 */
namespace DeepL.Models.DocumentTranslation
{
    public enum RpcExceptionStatusCode
    {
        Undefined,
        Cancelled,
        OutOfRange,
        PermissionDenied,
        ResourceExhausted
    }
}
