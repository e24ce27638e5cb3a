using System;
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingAnswerView : ContentView
    {
        private bool _isGenerated { get; set; }
        public QuestionModel QuestionModel { get; set; }
        public RatingAnswerViewModel ViewModel { get; set; }

        public RatingAnswerView(QuestionModel questionModel, PossibleAnswerModel possibleAnswerModel = null)
        {
            InitializeComponent();
            ViewModel = new RatingAnswerViewModel(questionModel, possibleAnswerModel);
            BindingContext = ViewModel;
            QuestionModel = questionModel;
            // Set first, so the slider's change from the initial snap is taken as a rating and not
            // reset to the stored, unsnapped one.
            _isGenerated = true;
            // Snaps the initial rating and fills the label.
            UpdateUI(ViewModel.Rating.Value);
        }

        private void UpdateUI(double newValue)
        {
            UpdateSlider(newValue);
            UpdateSelectedRating();
        }

        private void UpdateSlider(double newValue)
        {
            // Snaps to the nearest multiple of StepValue, e.g. 7.3 with step 2 gives 4 steps, so
            // 8. A StepValue of zero divides by zero.
            var steps = Math.Round(newValue / ViewModel.StepValue);
            // Setting Value raises ValueChanged again, but the snapped value maps to itself, so
            // the second pass leaves it unchanged.
            slider.Value = steps * ViewModel.StepValue;
            ViewModel.Rating.Value = slider.Value;
        }

        private void UpdateSelectedRating()
        {
            selectedRatingLabel.Text = $"Your selected rating: {ViewModel.Rating.Value}";
        }

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Setting the BindingContext binds Min and Max, which can move the value and fire
            // ValueChanged; until the initial snap, the slider is only reset to the stored rating.
            if (_isGenerated)
                UpdateUI(e.NewValue);
            else
                slider.Value = ViewModel.Rating.Value;
        }
    }
}
