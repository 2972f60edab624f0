/*
 * Sink for warnings, given as a message template and its values.
 */
namespace DeepL.Utilities.Logging
{
    public interface ILogger
    {
        void Warning(string messageTemplate, params object[] values);
    }
}
