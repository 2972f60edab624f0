/*
 * Holds a single value, None, which is also the enum's default.
 */
namespace DeepL.Models.Account
{
    public enum TeamStatus
    {
        None
    }
}
