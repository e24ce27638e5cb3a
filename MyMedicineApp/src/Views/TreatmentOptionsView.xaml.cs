/*
 * Code-behind for the treatment options page that builds one ExpandableEntryView for each entry of
 * its view model and coordinates audio between them. When one entry starts playing, the other
 * entries' audio buttons are disabled, and when playback finishes all of them are re-enabled.
 * Expanding an entry scrolls it to the top. Leaving the page clears each entry's playing flag and
 * cancels text-to-speech.
 */
using MyMedicineApp.Models;
using MyMedicineApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatmentOptionsView : ContentPage
    {
        public TreatmentOptionsViewModel ViewModel { get; set; }

        public TreatmentOptionsView()
        {
            InitializeComponent();

            // Read after InitializeComponent, and UpdateUI uses it at once; a binding context of
            // another type leaves it null.
            ViewModel = BindingContext as TreatmentOptionsViewModel;

            Disappearing += TreatmentOptionsView_Disappearing;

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

        private void UpdateUI()
        {
            if (ViewModel.EntryModels.Count > 0)
            {
                // The first child of the layout is removed before the entries are added, and this
                // happens only when there is at least one entry.
                treatmentOptionsStackLayout.Children.RemoveAt(0);
                foreach (var entryModel in ViewModel.EntryModels)
                {
                    treatmentOptionsStackLayout.Children.Add(new ExpandableEntryView(this, entryModel, new Audio.AudioPlayingCallback(AudioPlaying), new Audio.AudioFinishedCallback(AudioFinished), new ExpandableEntryView.IsEntryExpandedCallback(IsExpanded), false));
                }
            }
        }

        private void TreatmentOptionsView_Disappearing(object sender, System.EventArgs e)
        {
            // Clears IsAudioPlaying on each entry view before text-to-speech is cancelled.
            foreach(View control in treatmentOptionsStackLayout.Children)
            {
                if(control is ExpandableEntryView)
                {
                    (control as ExpandableEntryView).IsAudioPlaying = false;
                }
            }

            Audio.CancelTextToSpeech();
        }

        private void AudioPlaying(int id)
        {
            foreach (View control in treatmentOptionsStackLayout.Children)
            {
                if (control is ExpandableEntryView)
                {
                    ExpandableEntryView expandableEntryView = control as ExpandableEntryView;
                    // Every entry except the one now playing has its audio button turned off; the
                    // playing entry is left as it is.
                    if (expandableEntryView.EntryModel.Id != id)
                    {
                        expandableEntryView.IsAudioButtonEnabled(false);
                        continue;
                    }
                    continue;
                }
            }
        }

        private void AudioFinished(int id)
        {
            foreach (View control in treatmentOptionsStackLayout.Children)
            {
                if (control is ExpandableEntryView)
                {
                    (control as ExpandableEntryView).IsAudioButtonEnabled(true);
                    continue;
                }
            }
        }

        private void IsExpanded(int id)
        {
            // Counts every child, including those that are not entry views, so that
            // Children[count] is the matching entry when it is found.
            int count = 0;
            foreach (View control in treatmentOptionsStackLayout.Children)
            {
                if(control is ExpandableEntryView)
                   if((control as ExpandableEntryView).EntryModel.Id == id)
                    {
                        scrollView.ScrollToAsync(treatmentOptionsStackLayout.Children[count], ScrollToPosition.Start, true);
                        break;
                    }
                count++;
            }
        }
    }
}
