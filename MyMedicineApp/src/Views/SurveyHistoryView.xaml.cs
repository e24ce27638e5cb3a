/*
 * Builds a page listing survey history from the view model that the XAML sets as its binding
 * context. The constructor must call InitializeComponent before reading BindingContext, then fill
 * the layout, then set the platform margin. UpdateUI adds one SurveyEntryView per
 * CompletedSurveyModel to surveyHistoryStackLayout. With no models, it adds a message and a button
 * bound to the view model's redirect command instead.
 */
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyMedicineApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyHistoryView : ContentPage
    {
        SurveyHistoryViewModel ViewModel;
        public SurveyHistoryView() 
        {
            InitializeComponent();
            // The cast throws if the XAML binding context is another type. If it is null, UpdateUI
            // fails when it reads PartialSurveyModels.
            ViewModel = (SurveyHistoryViewModel)BindingContext;
            // Runs only once, at construction; nothing in this class rebuilds the list later.
            UpdateUI();
            DeviceSpecificUI();
        }
        private void DeviceSpecificUI()
        {
            // iOS gets a 30-unit top margin; Android and every other platform get zero.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    Content.Margin = new Thickness(0, 30, 0, 0);
                    break;
                default:
                    Content.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }
        private void UpdateUI()
        {

            foreach (CompletedSurveyModel completedSurveyModel in ViewModel.PartialSurveyModels)
            {
                surveyHistoryStackLayout.Children.Add(new SurveyEntryView(completedSurveyModel));
            }
            // An empty collection makes the loop above add nothing, so this block is the only
            // content.
            if (ViewModel.PartialSurveyModels.Count == 0)
            {
                var label = new Label
                {
                    Text = "There is no survey history to display at this time.",
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                var button = new Button
                {
                    Text = "Take Survey Now",
                    TextColor = Color.White,
                    BackgroundColor = Color.FromHex("#122F4D"),
                    Command = ViewModel.RedirectToSurveyListCommand
                };
                var stack = new StackLayout
                {
                    Spacing = 16,
                    Padding = new Thickness(16),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                stack.Children.Add(label);
                stack.Children.Add(button);
                surveyHistoryStackLayout.Children.Add(stack);
            }
        }
    }
}
