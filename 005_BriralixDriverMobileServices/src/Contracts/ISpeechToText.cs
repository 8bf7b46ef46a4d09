/*
 * Declares starting and stopping speech-to-text recognition.
 */
namespace Briralix.DriverMobile.Services.Contracts
{
    public interface ISpeechToText
    {
        void StartSpeechToText();
        void StopSpeechToText();
    }
}
