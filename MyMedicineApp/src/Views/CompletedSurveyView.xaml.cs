/*
 * Shows one completed survey as a single expandable entry, built from the view model's EntryModel,
 * and adds a top margin on iOS. Leaving the page turns off the entry's audio flag and cancels any
 * text-to-speech still speaking. The three callbacks handed to the entry do nothing, because the
 * page has no other entries to coordinate with.
 */
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedSurveyView : ContentPage
    {
        public CompletedSurveyViewModel ViewModel { get; set; }

        public CompletedSurveyView()
        {
            InitializeComponent();

            // The XAML is expected to set the binding context during InitializeComponent.
            // Otherwise ViewModel is null and UpdateUI fails on ViewModel.EntryModel.
            ViewModel = BindingContext as CompletedSurveyViewModel;

            // This is subscribed before the entry exists; the handler only reads the children when
            // the page disappears.
            Disappearing += CompletedSurveyView_Disappearing;

            UpdateUI();

            DeviceSpecificUI();
        }

        private void DeviceSpecificUI()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    this.Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    this.Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Shows the completed survey as one entry that stays open.
        /// </summary>
        private void UpdateUI()
        {
            // The trailing false keeps the entry from collapsing, which is why IsExpanded can stay
            // empty.
            completedSurveyStackLayout.Children.Add(new ExpandableEntryView(this, ViewModel.EntryModel, new Audio.AudioPlayingCallback(AudioPlaying), new Audio.AudioFinishedCallback(AudioFinished), new ExpandableEntryView.IsEntryExpandedCallback(IsExpanded), false));
        }

        private void CompletedSurveyView_Disappearing(object sender, System.EventArgs e)
        {
            // The loop checks every child, although UpdateUI adds only one entry.
            foreach (View control in completedSurveyStackLayout.Children)
            {
                if (control is ExpandableEntryView)
                {
                    (control as ExpandableEntryView).IsAudioPlaying = false;
                }
            }

            // Clearing the flags alone would not stop speech already queued, so it is cancelled
            // separately.
            Audio.CancelTextToSpeech();
        }

        /// <summary>
        /// The page holds a single entry, so there is no other audio button to disable.
        /// </summary>
        private void AudioPlaying(int id)
        {
        }

        private void AudioFinished(int id)
        {
        }

        /// <summary>
        /// The entry is not expandable, so it never reports being expanded.
        /// </summary>
        private void IsExpanded(int id)
        {
        }
    }
}
