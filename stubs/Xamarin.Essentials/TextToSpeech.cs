// Stand-in for Xamarin.Essentials' text to speech on a phone: it prints what it speaks and takes
// a short time per word, as a voice would, and stops when the token is cancelled.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class TextToSpeech
    {
        /// <summary>
        /// How long one word takes to speak.
        /// </summary>
        private const int MillisecondsPerWord = 40;

        public static async Task SpeakAsync(string text, SpeechOptions options, CancellationToken cancelToken = default)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException(nameof(text), "There is no text to speak.");
            }

            cancelToken.ThrowIfCancellationRequested();
            Console.WriteLine("speaking: " + text);
            var words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
            await Task.Delay(Math.Max(1, words) * MillisecondsPerWord, cancelToken);
        }
    }

    /// <summary>
    /// The voice's settings; the stand-in keeps them but speaks alike whatever they are.
    /// </summary>
    public class SpeechOptions
    {
        public float? Pitch { get; set; }

        public float? Volume { get; set; }
    }
}
