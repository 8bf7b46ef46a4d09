/*
 * Contract that maps a voice command string to an intent object.
 */
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;

namespace Briralix.DriverMobile.APIAIVoiceAssistant.Interface
{
    public interface IVoiceAssistant
    {
        BaseIntent GetIntent(string voiceCommand);
    }
}
