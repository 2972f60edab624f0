namespace DeepL.Models.Messages
{
    /// <summary>
    /// Base class of every message sent through the event publisher.
    /// </summary>
    public abstract class Message
    {
    }
}
