using System;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(SpeechToText))]
namespace Briralix.DriverMobile.Droid
{
    /// <summary>
    /// Android's speech recognizer: it listens from StartSpeechToText until it has heard one
    /// phrase, then hands the phrase's text to the app as the "Final" navigation message, or
    /// "Exit" when it heard nothing. The microphone here is the phone's words (Hear).
    /// </summary>
    public class SpeechToText : ISpeechToText
    {
        public bool IsListening { get; private set; }

        public void StartSpeechToText()
        {
            IsListening = true;
            Console.WriteLine("[device] listening");
        }

        public void StopSpeechToText() => IsListening = false;

        /// <summary>The words the microphone picks up; false when the recognizer is not listening.</summary>
        public bool Hear(string words)
        {
            if (!IsListening)
                return false;
            IsListening = false;
            if (string.IsNullOrWhiteSpace(words))
                MessagingCenter.Send(new NavigationMessage(), "Exit", "");
            else
                MessagingCenter.Send(new NavigationMessage(), "Final", words);
            return true;
        }
    }
}
