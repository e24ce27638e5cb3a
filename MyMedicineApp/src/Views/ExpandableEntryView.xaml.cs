/*
 * Builds a collapsible view of one entry and reads its text aloud one sentence at a time. Each
 * section becomes zoomable text, a bullet list or a table. The constructor builds all sections up
 * front from EntryModel.SectionModels. Building splits text into sentence spans and collects them
 * in Spans, in layout order, and the playback loop walks that list to speak and highlight each
 * sentence. Tapping the header rotates the arrow, animates the height of sectionsStackLayout and
 * flips the view model's expanded state. Expansion, playback start and playback finish are each
 * reported with the entry's id through the matching callback.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MyMedicineApp.Models;
using static MyMedicineApp.Models.Audio;
using MyMedicineApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandableEntryView : ContentView
    {
        /// <summary>
        /// Receives the Id of the entry whose expand animation has just finished.
        /// </summary>
        public delegate void IsEntryExpandedCallback(int id);

        public EntryModel EntryModel { get; set; }

        public ExpandableEntryViewModel ViewModel { get; set; }

        public IsEntryExpandedCallback IsExpandedCallback { get; set; }

        public Page Page { get; set; }

        public bool IsAudioPlaying { get; set; }

        public AudioPlayingCallback AudioPlayingCallback { get; set; }

        public AudioFinishedCallback AudioFinishedCallback { get; set; }

        /// <summary>
        /// Shared by all labels built by this view: every sentence span of text sections, bullet
        /// items and table titles is appended here in creation order, and that order is the reading
        /// order.
        /// </summary>
        public IList<Span> Spans { get; set; } = new List<Span>();

        /// <summary>
        /// Font size bounds for pinch zoom; labels start at 18, which equals Min, so a new view can
        /// only grow until the first enlarge.
        /// </summary>
        public int Max { get; set; } = 36;
        public int Min { get; set; } = 18;
        /// <summary>
        /// Set from Content.Scale when a pinch starts; each pinch update is compared with it to
        /// pick the direction.
        /// </summary>
        public double StartScale { get; set; }
        
        /// <summary>
        /// Set once CreateSections has run, so a tap does not build the sections a second time.
        /// </summary>
        private bool _isGenerated;
        /// <summary>
        /// Accumulates rather than toggling: 0, 180, 360 and so on, so each RotateTo turns the
        /// arrow a further half turn in the same direction.
        /// </summary>
        private int _angle;
        // Counts each start of reading aloud, so a loop left over from an earlier start ends
        // without reading or stopping the current one.
        private int _playback;
        private string _primaryHexColor = "#139DC9";
        private string _secondaryHexColor = "#FFFFFF";
        private string _headerHexColor = "#122F4D";
        private string _tableBackgroundHexColor = "#BEBEBE";
        private string _tableHeaderHexColor = "#7E7E7E";

        public ExpandableEntryView(Page page, EntryModel entryModel, AudioPlayingCallback audioPlayingCallback, 
            AudioFinishedCallback audioFinishedCallback, IsEntryExpandedCallback isExpandedCallback, bool isExpandable = true)
        {
            InitializeComponent();

            ViewModel = new ExpandableEntryViewModel(isExpandable) {EntryModel = entryModel};

            BindingContext = ViewModel;

            Page = page;
            EntryModel = entryModel;
            IsExpandedCallback = isExpandedCallback;
            AudioPlayingCallback = audioPlayingCallback;
            AudioFinishedCallback = audioFinishedCallback;

            // Not awaited; CreateSections finishes synchronously, so the sections already exist
            // when the constructor returns.
            UpdateUIAsync();
        }

        private async Task UpdateUIAsync()
        {
            // A view model that starts expanded needs the arrow pointing the expanded way before
            // any tap.
            if (ViewModel.IsExpanded)
            {
                _angle = 180;
                arrowIcon.Rotation = _angle;
            }

            await CreateSections<string>(EntryModel.SectionModels);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ToggleExpansionAsync();
        }

        private async Task ToggleExpansionAsync()
        {
            if (!_isGenerated)
                CreateSections<string>(EntryModel.SectionModels);

            // -1 is only a placeholder; it is replaced whenever the view is collapsed, which is
            // the only case that uses the maximize animation.
            var maximizeHeight = -1d;
            if (!ViewModel.IsExpanded)
                maximizeHeight = CalculateAnimationDistance();

            var minimizeAnimation = new Animation(d => { sectionsStackLayout.HeightRequest = d; },
                sectionsStackLayout.Height, 0, Easing.SpringIn);

            var maximizeAnimation = new Animation(d => { sectionsStackLayout.HeightRequest = d; },
                0, maximizeHeight);

            // A non-expandable entry ignores taps entirely, including the arrow rotation.
            if (ViewModel.IsExpandable)
                if (ViewModel.IsExpanded)
                {
                    // Collapsing hides the text, so any reading in progress is stopped first.
                    if (IsAudioPlaying)
                        StopAudio();

                    RotateArrow();
                    // Steps every 10 ms for 500 ms; the expanded flag flips only after the
                    // sections have shrunk to 0, and HeightRequest -1 then hands the height back
                    // to normal layout.
                    minimizeAnimation.Commit(sectionsStackLayout, "Minimize", 10, 500, finished: (length, result) =>
                    {
                        ViewModel.ToggleIsExpanded();
                        sectionsStackLayout.HeightRequest = -1;
                    });
                }
                else
                {
                    RotateArrow();
                    // Here the flag flips before the animation, so the expanded state is set while
                    // the sections grow from 0.
                    ViewModel.ToggleIsExpanded();
                    maximizeAnimation.Commit(sectionsStackLayout, "Maximize", 10, 500, finished: (length, result) =>
                    {
                        IsExpandedCallback?.Invoke(EntryModel.Id);
                        // Resets the fixed height so later changes in font size can resize the
                        // sections.
                        sectionsStackLayout.HeightRequest = -1;

                    });
                }
        }

        /// <summary>
        /// Estimates the expanded height from the current child positions, which come from the last
        /// layout pass.
        /// </summary>
        private double CalculateAnimationDistance()
        {
            // Index 1 is the first section, since index 0 of sectionsStackLayout is always the
            // Play Audio button declared in the XAML; with no sections the button stands in.
            var title = sectionsStackLayout.Children[Math.Min(1, sectionsStackLayout.Children.Count - 1)];
            var lastSection = sectionsStackLayout.Children[sectionsStackLayout.Children.Count - 1];
            // In layout units, as HeightRequest is. With the last section at Y 400 and the first
            // section at Y 60: 400 + 60*0.5 = 430.
            return lastSection.Y + title.Y * .5f;
        }

        private void RotateArrow()
        {
            // With _angle at 180 after one tap, the next tap animates to 360 over 500 ms with
            // CubicInOut.
            _angle += 180;
            arrowIcon.RotateTo(_angle, 500, Easing.CubicInOut);
        }

        /// <summary>
        /// Removes line breaks and splits after each '.', '!' or '?'; the lookbehind keeps each
        /// mark on its sentence. "Take one. Then rest!" gives "Take one.", " Then rest!" and a
        /// trailing empty piece. Text with no such mark stays one piece.
        /// </summary>
        private string[] FormatText(string text)
        {
            var input = text.Replace(Environment.NewLine, "");
            const string pattern = @"(?<=[.!?])";

            return Regex.Split(input, pattern);
        }

        private FormattedString BuildFormattedString(string[] sentences)
        {
            var formattedString = new FormattedString();

            foreach (var sentence in sentences)
            {
                // Trimming drops the leading space left by the split; the separate space span
                // below restores spacing without being read aloud.
                var sentenceSpan = new Span { Text = sentence.Trim() };
                
                // Kept in Spans so playback can later change this exact span's background to
                // highlight it.
                Spans.Add(sentenceSpan);
                formattedString.Spans.Add(sentenceSpan);
                
                var space = new Span {Text = " "};
                formattedString.Spans.Add(space);
            }

            return formattedString;
        }

        /// <summary>
        /// Called with string as T, so only BulletPoints&lt;string&gt; and Table&lt;string&gt;
        /// supplements match; a supplement of any other type adds nothing for that section.
        /// </summary>
        private Task CreateSections<T>(List<SectionModel> sectionModels)
        {
            for (var i = 0; i < sectionModels.Count; i++)
            {
                var sectionModel = sectionModels[i];

                if (sectionModel.Supplemental != null)
                {
                    if (sectionModel.Supplemental is BulletPoints<T>)
                    {
                        sectionsStackLayout.Children.Add(CreateBulletPoints<T>(sectionModel));
                    }
                    else if (sectionModel.Supplemental is Table<T>)
                    {
                        sectionsStackLayout.Children.Add(CreateTable<T>(sectionModel));
                    }
                }
                else
                {
                    // Plain text sections are wrapped so pinch zoom can find their label and clamp
                    // its size between Min and Max.
                    sectionsStackLayout.Children.Add(new PinchToZoomTextContainer(CreateText(sectionModel), Min, Max));
                }
            }

            _isGenerated = true;
            // All work above is synchronous; the returned task is already complete.
            return Task.FromResult(true);
        }

        private Label CreateLabel(string text)
        {
            var formattedSentences = FormatText(text);

            var label = new Label
            {
                FormattedText = BuildFormattedString(formattedSentences),
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };

            return label;
        }

        private Label CreateText(SectionModel sectionModel)
        {
            // Section headers differ only by color; size and weight come from CreateLabel.
            var label = CreateLabel(sectionModel.Text);

            if (sectionModel.IsSectionHeader)
                label.TextColor = Color.FromHex(_headerHexColor);

            return label;
        }

        private StackLayout CreateBulletPoints<T>(SectionModel sectionModel)
        {
            var mainStackLayout = new StackLayout
            {
                Spacing = 8
            };

            // The intro text is optional; a blank Text gives a list of bullets only.
            if (!string.IsNullOrWhiteSpace(sectionModel.Text))
            {
                mainStackLayout.Children.Add(new PinchToZoomTextContainer(CreateText(sectionModel), Min, Max));
            }

            var bulletPoints = (BulletPoints<T>)sectionModel.Supplemental;

            // Each bullet is its own container inside a nested StackLayout, which
            // UpdatePinchToZoomText reaches by recursion; its sentences also join Spans and are
            // read aloud.
            foreach (var item in bulletPoints.Data)
            {
                var label = CreateLabel($"• {item}");
                mainStackLayout.Children.Add(new PinchToZoomTextContainer(label, Min, Max));
            }

            return mainStackLayout;
        }

        private ContentView CreateTable<T>(SectionModel sectionModel)
        {
            var mainStackLayout = new StackLayout()
            {
                Spacing = 2
            };

            // The 2-unit row and column spacing lets this grid background show between cells as
            // grid lines.
            var grid = new Grid()
            {
                RowSpacing = 2,
                ColumnSpacing = 2,
                BackgroundColor = Color.FromHex(_tableBackgroundHexColor)
            };

            if (sectionModel.Supplemental is Table<T>)
            {
                var table = (Table<T>)sectionModel.Supplemental;

                for (var row = 0; row < table.NumberOfRows; row++)
                {
                    // Auto rows take the height of their tallest cell.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                for (var col = 0; col < table.NumberOfColumns; col++)
                {
                    // The first column is Star and takes the remaining width, while the others
                    // shrink to their content.
                    if (col == 0)
                        grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
                    else
                        grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
                }

                for (var row = 0; row < table.NumberOfRows; row++)
                {
                    for (var col = 0; col < table.NumberOfColumns; col++)
                    {
                        var cellContainer = new ContentView
                        {
                            Padding = 4
                        };

                        // Cell text is set directly, not through CreateLabel, so cells are neither
                        // read aloud nor resized by pinch.
                        var cellLabel = new Label
                        {
                            Text = table.Data[row, col].ToString(),
                            FontSize = 18,
                            FontAttributes = FontAttributes.Bold
                        };

                        // Row 0 is styled as the header row.
                        if (row == 0)
                        {
                            cellContainer.BackgroundColor = Color.FromHex(_tableHeaderHexColor);
                            cellLabel.TextColor = Color.FromHex(_secondaryHexColor);
                        }
                        else
                        {
                            cellContainer.BackgroundColor = Color.FromHex(_secondaryHexColor);
                        }

                        cellContainer.Content = cellLabel;

                        grid.Children.Add(cellContainer, col, row);
                    }
                }

                // The title goes through CreateLabel, so its sentences enter Spans and are read
                // before any later section. It is added before the grid, so it sits above it.
                var titleLabel = CreateLabel(table.Title);
                titleLabel.TextColor = Color.FromHex(_secondaryHexColor);

                mainStackLayout.Children.Add(new ContentView
                {
                    Padding = 4,
                    BackgroundColor = Color.FromHex(_primaryHexColor),
                    Content = titleLabel
                });
            }

            mainStackLayout.Children.Add(grid);

            // This wrapper is neither a PinchToZoomTextContainer nor a StackLayout, so pinch zoom
            // skips the whole table, title included.
            return new ContentView
            {
                Padding = 2,
                BackgroundColor = Color.FromHex(_tableBackgroundHexColor),
                Content = mainStackLayout
            };
        }

        /// <summary>
        /// Lets the owner enable or disable playback from outside, for example while another entry
        /// is reading.
        /// </summary>
        public void IsAudioButtonEnabled(bool value)
        {
            playAudioButton.IsEnabled = value;
        }

        private void PlayAudioButton_Clicked(object sender, EventArgs e)
        {
            if (IsAudioPlaying)
            {
                StopAudio();
            }
            else
            {
                // The flag is set before playback starts, because the loop checks it before every
                // sentence.
                IsAudioPlaying = true;
                playAudioButton.Text = "Stop Audio";

                PlayAudioAsync();
            }
        }

        private async Task PlayAudioAsync()
        {
            // The owner is notified before the first sentence is spoken.
            AudioPlayingCallback(EntryModel.Id);
            // Captures this run's number; a later start or a stop makes the check below fail for
            // this loop.
            var playback = ++_playback;
            
            var i = 0;
            while (i < Spans.Count)
            {
                // After a stop, the loop keeps counting to the end without speaking or
                // highlighting anything.
                if (IsAudioPlaying && playback == _playback)
                {
                    Spans[i].BackgroundColor = Color.Yellow;
                    // Sentences are spoken one after another; the span stays yellow until its
                    // speech task completes.
                    await Audio.PlayTextToSpeechAsync(Spans[i].Text);
                    Spans[i].BackgroundColor = Color.Transparent;
                }

                i++;
            }
            
            // Runs even after a manual stop, so AudioFinishedCallback can fire twice for one
            // playback; not once a newer playback has started.
            if (playback == _playback)
                StopAudio();
        }

        private void StopAudio()
        {
            // The callback runs before the state is reset, so the owner sees it while
            // IsAudioPlaying is still true.
            AudioFinishedCallback(EntryModel.Id);
            
            IsAudioPlaying = false;
            playAudioButton.Text = "Play Audio";
            Audio.CancelTextToSpeech();
        }

        private void PinchGestureRecognizer_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                // StartScale comes from the content's scale, which this view does not change.
                StartScale = Content.Scale;
                // Disabling the page's scroll view keeps the two-finger gesture from also
                // scrolling the page.
                TogglePageScrollView(false);
            }

            if (e.Status == GestureStatus.Running)
            {
                UpdatePinchToZoomText(sectionsStackLayout, e);
            }

            // Scrolling is restored on both completion and cancellation, so an interrupted pinch
            // does not leave the page frozen.
            if (e.Status == GestureStatus.Completed || e.Status == GestureStatus.Canceled)
            {
                TogglePageScrollView(true);
            }
        }

        private void TogglePageScrollView(bool isEnabled)
        {
            // Only a ContentPage whose direct content is a ScrollView is affected; any other page
            // layout is left as it is.
            if (Page is ContentPage)
            {
                var page = Page as ContentPage;

                if (page.Content is ScrollView)
                {
                    (page.Content as ScrollView).IsEnabled = isEnabled;
                }
            }
        }

        private void UpdatePinchToZoomText(StackLayout stackLayout, PinchGestureUpdatedEventArgs e)
        {
            // Each pinch update moves the font by 2. A label at 34 that grows lands exactly on Max
            // 36, and one at 18 that shrinks stays at Min 18.
            var change = 2;

            foreach (var view in stackLayout.Children)
            {
                if (view is PinchToZoomTextContainer)
                {
                    var container = view as PinchToZoomTextContainer;

                    // Only the direction is compared, not the size of the pinch, so faster pinches
                    // send more updates rather than larger steps.
                    if (e.Scale > StartScale)
                    {
                        if ((container.Label.FontSize + change) < Max)
                            container.Label.FontSize += change;
                        else
                            container.Label.FontSize = Max;
                    }
                    else if (e.Scale < StartScale)
                    {
                        if ((container.Label.FontSize - change) > Min)
                            container.Label.FontSize -= change;
                        else
                            container.Label.FontSize = Min;
                    }
                }
                else if (view is StackLayout)
                {
                    // Recursion reaches bullet lists, whose items sit in nested StackLayouts.
                    UpdatePinchToZoomText(view as StackLayout, e);
                }
            }
        }
    }
}
