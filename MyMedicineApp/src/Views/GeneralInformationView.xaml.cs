/*
 * Builds a page that lists the general-information entries as expandable views and keeps those
 * views in AppData.GeneralInformation, keyed by entry id, so that a later instance of the page can
 * reuse them. Each entry view calls back into the page. When one entry starts audio, the audio
 * buttons on all other entries are disabled. When audio finishes, every button is enabled again.
 * When an entry expands, the scroll view moves to that entry. Leaving the page clears every
 * entry's playing flag and cancels text-to-speech.
 */
using MyMedicineApp.Models;
using static MyMedicineApp.Models.Audio;
using MyMedicineApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralInformationView : ContentPage
    {
        GeneralInformationModel _generalInformationModel;
        public GeneralInformationViewModel ViewModel { get; set; }

        public GeneralInformationView()
        {
            InitializeComponent();

            // Relies on InitializeComponent having set BindingContext to a
            // GeneralInformationViewModel; otherwise the cast or the next line throws.
            ViewModel = (GeneralInformationViewModel)BindingContext;
            _generalInformationModel = ViewModel.GeneralInformationModel;

            // Hooked before any audio can start, so speech is stopped whenever the page goes away.
            this.Disappearing += GeneralInformationView_Disappearing;

            UpdateUI();
            DeviceSpecificUI();
        }

        void DeviceSpecificUI()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    // Only iOS gets a 30-unit top margin; Android and every other platform get
                    // none.
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
        void UpdateUI()
        {
            // The cached views are reused only when the cache holds as many views as the model has
            // entries; only the counts are compared, not the ids.
            if(AppData.GeneralInformation.Count == _generalInformationModel.EntryModels.Count)
            {
                foreach (var widget in AppData.GeneralInformation.Values)
                {

                    if (widget is ExpandableEntryView)
                    {
                        var expandableView = (widget as ExpandableEntryView);
                        // Cached views still hold callbacks to the page instance that built them,
                        // so they are pointed at this page's methods before being added.
                        expandableView.AudioPlayingCallback = new AudioPlayingCallback(AudioPlaying);
                        expandableView.AudioFinishedCallback = new AudioFinishedCallback(AudioFinished);
                        expandableView.IsExpandedCallback = new ExpandableEntryView.IsEntryExpandedCallback(IsExpanded);
                    }

                    generalInformationStackLayout.Children.Add(widget);
                }
            }
            else
            {
                foreach (EntryModel entryModel in _generalInformationModel.EntryModels)
                {
                    ExpandableEntryView expandableEntryView = new ExpandableEntryView(this, entryModel,
                        audioPlayingCallback: new AudioPlayingCallback(AudioPlaying), audioFinishedCallback: new AudioFinishedCallback(AudioFinished), isExpandedCallback: new ExpandableEntryView.IsEntryExpandedCallback(IsExpanded));
                    generalInformationStackLayout.Children.Add(expandableEntryView);
                    // Caching each new view under its entry id lets the next page instance take
                    // the reuse branch.
                    AppData.GeneralInformation.Add(entryModel.Id, expandableEntryView);
                }
            }
        }
        void GeneralInformationView_Disappearing(object sender, EventArgs e)
        {
            // Clears the playing flag on each entry before speech is cancelled below.
            foreach (var widget in generalInformationStackLayout.Children)
            {
                if (widget is ExpandableEntryView)
                {
                    (widget as ExpandableEntryView).IsAudioPlaying = false;
                }
            }

            Audio.CancelTextToSpeech();
        }
        void AudioPlaying(int id)
        {
            //disable audio button on all other entries
            foreach (var widget in generalInformationStackLayout.Children)
            {
                if (widget is ExpandableEntryView)
                {
                    var expandableView = (widget as ExpandableEntryView);
                    // The entry that started playing keeps its own button enabled; all others are
                    // disabled.
                    if (expandableView.EntryModel.Id != id)
                    {
                        expandableView.IsAudioButtonEnabled(false);
                    }
                }
            }
        }
        private void AudioFinished(int id)
        {
            foreach (var widget in generalInformationStackLayout.Children)
            {
                if (widget is ExpandableEntryView)
                {
                    var expandableView = (widget as ExpandableEntryView);
                    // Every entry is re-enabled, including the one that just finished, so the id
                    // is not needed here.
                    expandableView.IsAudioButtonEnabled(true);
                }
            }

        }
        private void IsExpanded(int id)
        {
            // count is the child's index among all children, entries or not, so Children[count] is
            // the matched entry itself.
            int count = 0;
            foreach (var widget in generalInformationStackLayout.Children)
            {
                if (widget is ExpandableEntryView)
                {
                    var expandableView = (widget as ExpandableEntryView);
                    if (expandableView.EntryModel.Id == id)
                    {
                        scrollView.ScrollToAsync(generalInformationStackLayout.Children[count], ScrollToPosition.Start, animated: true);
                        break;
                    }
                }
                count++;
            }
        }
    }
}
