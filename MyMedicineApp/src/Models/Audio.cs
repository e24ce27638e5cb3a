/*
 * Queues text-to-speech requests and tracks whether any speech is still playing. Each call to
 * PlayTextToSpeechAsync raises QueueSize, and each continuation that runs without cancellation
 * lowers it; IsAudioPlaying clears when the count reaches zero. The first call made while nothing
 * plays creates the cancellation source, and later calls share it. CancelTextToSpeech can
 * therefore stop the whole burst at once, zeroing the count and the flag itself.
 */
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MyMedicineApp.Models
{
    public static class Audio
    {
        /// <summary>
        /// Created only when a request starts while nothing is playing; requests made during
        /// playback reuse its token.
        /// </summary>
        private static CancellationTokenSource _cancellationTokenSource;

        public static SpeechOptions SpeechOptions { get; set; } = new SpeechOptions()
        {
            Volume = 0.75f,
            Pitch = 1f
        };
        public static int QueueSize { get; set; }
        public static bool IsAudioPlaying { get; set; }

        public static async Task PlayTextToSpeechAsync(string text)
        {
            // The count rises before speaking, so a request that arrives during playback keeps the
            // flag set until both finish. Example: two calls make QueueSize 2, and IsAudioPlaying
            // clears only when the second continuation brings it to 0.
            QueueSize++;
            if (IsAudioPlaying)
            {
                // Joins the running burst by sharing its token, so one CancelTextToSpeech call
                // cancels this request as well.
                var cancellationToken = _cancellationTokenSource.Token;
                await TextToSpeech.SpeakAsync(text, SpeechOptions, cancellationToken)
                .ContinueWith(t =>
                {
                    // CancelTextToSpeech already counted out a cancelled request.
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    QueueSize--;
                    if (QueueSize == 0)
                    {
                        IsAudioPlaying = false;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                IsAudioPlaying = true;
                _cancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = _cancellationTokenSource.Token;
                await TextToSpeech.SpeakAsync(text, SpeechOptions, cancellationToken)
                .ContinueWith(t =>
                {
                    // This runs on the caller's context whether speech finished, faulted or was
                    // cancelled. CancelTextToSpeech already counted out a cancelled request, so
                    // only the others count down; the flag clears when the count reaches zero.
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    QueueSize--;
                    if (QueueSize == 0)
                    {
                        IsAudioPlaying = false;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public static void CancelTextToSpeech()
        {
            // The count is reset directly because cancelled continuations return without counting
            // down.
            QueueSize = 0;
            IsAudioPlaying = false;

            if (_cancellationTokenSource != null)
            {
                // Cancelling the shared source reaches every request in the current burst. The
                // source is not replaced here; the next call that finds nothing playing makes a
                // new one.
                _cancellationTokenSource.Cancel();
            }
        }

        public delegate void AudioPlayingCallback(int id);
        public delegate void AudioFinishedCallback(int id);
    }
}
