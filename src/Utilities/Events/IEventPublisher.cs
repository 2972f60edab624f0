/*
 * Receives the messages the library publishes, such as completions and failure statistics.
 */
using DeepL.Models.Messages;

namespace DeepL.Utilities.Events
{
    public interface IEventPublisher
    {
        void Publish(Message message);
    }
}
