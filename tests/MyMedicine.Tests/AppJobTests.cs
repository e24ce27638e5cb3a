/*
 * Walks each job of the app from a fresh start. The jobs are login, forgotten and reset passwords,
 * the main menu and profile, taking a survey, history and completed surveys, treatments, general
 * information with its audio and pinch zoom, the risk calculator and back navigation. Each test
 * builds its data through Backend and drives a Phone by the text it shows. It checks the screen
 * text, the navigation stack, UI objects read through phone.Ui on the UI thread, and what the
 * shared API then returns. SignedIn and AppBranchTests.StartSurvey give the shared starting
 * points.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MyMedicineApp.Models;
using MyMedicineApp.Views;
using MyMedicineShared;
using Xamarin.Forms;
using Xunit;

namespace MyMedicine.Tests
{
    /// <summary>
    /// One test for each job of the app, from the start on the Android stand-in.
    /// </summary>
    public class AppJobTests
    {
        [Fact]
        public void Start_ShowsLogIn()
        {
            // No data is needed, since the first screen is the login page, whose title line starts
            // the screen text.
            var screen = Phone.Start().Screen;

            Assert.StartsWith("== Log In ==", screen);
            Assert.Contains("entry [Email Address]:", screen);
            Assert.Contains("button: Log In", screen);
        }

        [Fact]
        public async Task LogIn_ShowsMainMenuAndLeavesLogInOffTheBackStack()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();

            Assert.StartsWith("== Main Menu ==", phone.LogIn(patient.Email, "secret1"));
            // Main Menu is the only page on the stack, so back quits the app instead of returning
            // to Log In.
            Assert.Single(phone.Navigation.NavigationStack);
            phone.Do("back");
            Assert.True(phone.HasQuit);
        }

        [Fact]
        public async Task ForgotPassword_MailsOneTimePasswordThatLeadsToResetPassword()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();

            // The link is found by its text alone.
            Assert.StartsWith("== Forgot Password ==", phone.Tap("Forgot Password?"));
            phone.Type("[Email Address]", patient.Email);
            Assert.StartsWith("== Log In ==", phone.Tap("button: Send Email"));

            // The server replaces the password with a new one, so secret1 no longer matches.
            var password = (await SharedAPIRequests.GetPatientByEmail(patient.Email)).Password;
            Assert.NotEqual("secret1", password);
            // The new password appears in the HTML body of the mail sent to that address.
            Assert.Contains(password, Backend.Mail(patient.Email).HtmlBody);
            Assert.StartsWith("== Reset Password ==", phone.LogIn(patient.Email, password));
        }

        [Fact]
        public async Task ResetPassword_FirstTime_StoresPasswordAndShowsMainMenuAlone()
        {
            // A first-time patient goes from login straight to Reset Password.
            var patient = await Backend.Patient(firstTime: true);
            var phone = Phone.Start();
            Assert.StartsWith("== Reset Password ==", phone.LogIn(patient.Email, "secret1"));

            phone.Type("entry [Password]", "fresh-pass");
            phone.Type("entry [Confirm Password]", "fresh-pass");
            Assert.StartsWith("== Main Menu ==", phone.Tap("button: Reset Password"));

            // After the reset the stack holds Main Menu alone. The new password authorizes as a
            // patient, and the first-time flag is cleared.
            Assert.Single(phone.Navigation.NavigationStack);
            Assert.True(await SharedAPIRequests.UserIsAuthorized(new MyMedicineShared.Models.AuthRequestModel { Email = patient.Email, Password = "fresh-pass" }, "patient"));
            Assert.False((await SharedAPIRequests.GetPatientByEmail(patient.Email)).IsFirstTimeLogin);
        }

        [Fact]
        public async Task ResetPassword_FromMyProfile_ShowsMainMenuAlone()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");
            phone.Tap("My Profile");

            // My Profile opens the same Reset Password page.
            Assert.StartsWith("== Reset Password ==", phone.Tap("button: Reset Password"));
            phone.Type("entry [Password]", "other-pass");
            phone.Type("entry [Confirm Password]", "other-pass");

            // After a reset, Main Menu is the only page left, so neither Profile nor Reset
            // Password can be reached by back.
            Assert.StartsWith("== Main Menu ==", phone.Tap("button: Reset Password"));
            Assert.Single(phone.Navigation.NavigationStack);
            Assert.Equal("other-pass", (await SharedAPIRequests.GetPatientByEmail(patient.Email)).Password);
        }

        [Fact]
        public async Task MainMenu_ShowsSixOptionsAndReloadsThePatientOnAppearing()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();
            var screen = phone.LogIn(patient.Email, "secret1");

            // Each option is a tappable label on the menu.
            foreach (var option in new[] { "My Profile", "Take Survey", "Survey History", "Risk Calculator", "Treatment Options", "General Information" })
            {
                Assert.Contains($"label: {option} (tappable)", screen);
            }

            // A diagnosis added after login reaches the app only when the menu appears again. The
            // test leaves for My Profile and comes back to trigger that.
            await Backend.Diagnose(patient, "Osteopenia", "A scan every two years.");
            phone.Tap("My Profile");
            phone.Do("back");
            // Until waits for the reload, which happens apart from the tap.
            Phone.Until(() => AppData.PatientModel.TreatmentList.Count > 0);
            Assert.Contains(AppData.PatientModel.TreatmentList, t => t.Description == "A scan every two years.");
        }

        [Fact]
        public async Task MyProfile_ShowsThePatientAndOpensResetPassword()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");

            var screen = phone.Tap("My Profile");

            Assert.StartsWith("== My Profile ==", screen);
            // The values are those Backend.Patient stores, and the trailing \n makes each one
            // match a whole label.
            foreach (var value in new[] { "Ada", "B", "Lovelace", patient.Email, "Other", "Female", "12/10/1950" })
            {
                Assert.Contains("label: " + value + "\n", screen);
            }

            Assert.StartsWith("== Reset Password ==", phone.Tap("button: Reset Password"));
        }

        [Fact]
        public async Task SurveyList_ShowsAssignedSurveysWithTheirPreface()
        {
            var patient = await Backend.Patient();
            var survey = await Backend.AssignSurvey(patient);
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");

            var screen = phone.Tap("Take Survey");

            Assert.StartsWith("== Select A Survey ==", screen);
            // The survey's name and its preface text are both listed.
            Assert.Contains("label: " + survey.Name, screen);
            Assert.Contains("label: About your week.", screen);
            Assert.Contains("button: Start Survey", screen);
        }

        [Fact]
        public async Task TakeSurvey_SubmitStoresAnswersAndShowsCompletedSurvey()
        {
            var phone = await AppBranchTests.StartSurvey();
            var patient = AppData.PatientModel;

            var screen = phone.Screen;
            Assert.Contains("label: Question 1/4", screen);
            Assert.Contains("progress: 0 %", screen);
            // A slide to 7.3 reads 8 on screen, and 8 is also the stored answer.
            Assert.Contains("slider 0..10: 8", phone.Do($"slide {phone.Number("slider")} 7.3"));
            phone.Tap("button: Next");
            phone.Tap("label: Daily");
            // Progress shows answered questions out of four: on question 3, two of four gives 50
            // %, as question 1 gave 0 %.
            Assert.Contains("progress: 50 %", phone.Tap("button: Next"));
            phone.Do($"pick {phone.Number("picker")} 1");
            phone.Tap("button: Next");
            phone.Type("entry [Enter Your Answer Here]", "None.");
            screen = phone.Tap("button: Submit");

            Assert.StartsWith("== Completed Survey ==", screen);
            Assert.Contains("label: Your Answer: None.", screen);
            var completed = (await SharedAPIRequests.GetPatientById(patient.PatientId)).CompletedSurveyList.Single();
            var answers = (await SharedAPIRequests.GetCompletedSurveyById(completed.Id)).CompletedAnswersList;
            // Answers are stored in question order as shown text: the slider value, the chosen
            // label, the picked item and the typed text.
            Assert.Equal(new[] { "8", "Daily", "Vitamin D", "None." }, answers.Select(a => a.Answer));
        }

        [Fact]
        public async Task CompletedSurvey_ShowsNameDateTimeQuestionsAndAnswers()
        {
            var patient = await Backend.Patient();
            var survey = await Backend.AssignSurvey(patient);
            await Backend.Complete(patient, survey, "4", "Never", "Calcium", "One fall.");
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");
            phone.Tap("Survey History");

            var screen = phone.Tap("button: View More Details");

            var date = (await SharedAPIRequests.GetPatientById(patient.PatientId)).CompletedSurveyList[0].CompletedDate;
            Assert.StartsWith("== Completed Survey ==", screen);
            // Drops the first two screen lines and the text before the first space on each line,
            // then compares eleven lines. They are the name, the audio button, the long date and
            // time, and each question with its answer. Question 2 has a second line before its
            // answer.
            Assert.Contains(string.Join("\n", screen.Split('\n').Skip(2).Take(11).Select(l => l.Substring(l.IndexOf(' ') + 1))), string.Join("\n",
                "label: " + survey.Name,
                "button: Play Audio",
                "label: Date: " + date.ToLongDateString(),
                "label: Time: " + date.ToLongTimeString(),
                "label: 1) Rate your pain.",
                "label: Your Answer: 4",
                "label: 2) Think of last month.",
                "label: How often do you walk?",
                "label: Your Answer: Never",
                "label: 3) Which supplement?",
                "label: Your Answer: Calcium"));
        }

        [Fact]
        public async Task SurveyHistory_ListsNewestFirstAndOpensDetails_OrOffersASurvey()
        {
            var patient = await Backend.Patient();
            var survey = await Backend.AssignSurvey(patient);
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");

            var screen = phone.Tap("Survey History");
            // With no history, the page offers a survey instead of a list.
            Assert.Contains("label: There is no survey history to display at this time.", screen);
            Assert.StartsWith("== Select A Survey ==", phone.Tap("button: Take Survey Now"));
            // The button replaces Survey History with Select A Survey, so only Main Menu lies
            // beneath it.
            Assert.Equal(new[] { "Main Menu", "Select A Survey" }, phone.Navigation.NavigationStack.Select(p => p.Title));

            var older = survey.Name;
            await Backend.Complete(patient, survey, "2", "Never", "Calcium", "No.");
            var newer = await Backend.AssignSurvey(patient);
            await Backend.Complete(patient, newer, "6", "Daily", "Calcium", "Yes.");
            // Back to the menu, then history is opened anew so that it loads both completed
            // surveys.
            phone.Do("back");
            screen = phone.Tap("Survey History");

            // Newest first: the later survey's name comes before the older one. The screen is the
            // failure message.
            Assert.True(screen.IndexOf(newer.Name) < screen.IndexOf(older), screen);
            Assert.Equal(2, screen.Split('\n').Count(l => l.EndsWith("button: View More Details")));
            // The first details button belongs to the newest survey, whose last answer is Yes.
            Assert.Contains("Your Answer: Yes.", phone.Tap("button: View More Details"));
        }

        [Fact]
        public async Task TreatmentOptions_GroupsTreatmentsByDisease_OrSaysThereAreNone()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");
            Assert.Contains("label: There are no treatment options to display at this time.", phone.Tap("Treatment Options"));
            phone.Do("back");

            // Two diagnoses give three treatments, and the menu appearing again reloads them.
            var first = await Backend.Diagnose(patient, "Osteoporosis", "Calcium daily.", "Walk often.");
            var second = await Backend.Diagnose(patient, "Osteopenia", "A scan.");
            phone.Tap("My Profile");
            phone.Do("back");
            // Until waits for all three treatments to arrive.
            Phone.Until(() => AppData.PatientModel.TreatmentList.Count == 3);
            var lines = phone.Tap("Treatment Options").Split('\n').Select(l => l.Substring(l.IndexOf(' ') + 1)).ToList();

            var at = lines.IndexOf("label: " + first.Name);
            // Under each disease's name come its audio button, each treatment description and a
            // tappable line.
            Assert.Equal(new[] { "button: Play Audio", "label: Calcium daily.", "label: Walk often.", "tappable" }, lines.Skip(at + 1).Take(4));
            // The second disease has one treatment, two lines below its name.
            Assert.Equal("label: A scan.", lines[lines.IndexOf("label: " + second.Name) + 2]);
        }

        [Fact]
        public async Task GeneralInformation_OpensAndClosesTopics()
        {
            var phone = await SignedIn();
            var screen = phone.Tap("General Information");

            // There are nine topics. Only the first shows its text and audio button at the start.
            Assert.Equal(9, screen.Split('\n').Count(l => l.EndsWith(". tappable")));
            Assert.Equal(1, screen.Split('\n').Count(l => l.EndsWith("button: Play Audio")));
            Assert.Contains("Osteoporosis, or porous bone", screen);

            // One tap opens Prevention, and the next tap closes it again.
            Assert.Contains("label: Life-Stage Group", phone.Tap("label: Prevention"));
            phone.Tap("label: Prevention");
            screen = phone.Tap("label: Risk Factors");
            Assert.Contains("label: • Age: The older you are", screen);
            // Risk Factors is the third entry in AppData.GeneralInformation.
            var entry = phone.Ui(() => AppData.GeneralInformation[2] as ExpandableEntryView);
            Assert.Equal(2, screen.Split('\n').Count(l => l.EndsWith("button: Play Audio")));
            // An open entry turns its arrow by 180 degrees.
            Assert.Equal(180, phone.Ui(() => entry.FindByName<Image>("arrowIcon").Rotation));
            Assert.True(phone.Ui(() => entry.Y) > 0);
            // Opening scrolls the page so that the entry's top is at the top of the view.
            Assert.Equal(phone.Ui(() => entry.Y), phone.Ui(() => ((ScrollView)((ContentPage)phone.Page).Content).ScrollY));

            phone.Tap("label: Risk Factors");
            Assert.Equal(1, phone.Screen.Split('\n').Count(l => l.EndsWith("button: Play Audio")));
            // Closing turns the arrow on to 360, a further half turn, not back to 0.
            Assert.Equal(360, phone.Ui(() => entry.FindByName<Image>("arrowIcon").Rotation));
        }

        [Fact]
        public async Task PlayAudio_SpeaksEachSentenceHighlighted_DisablesOtherTopics_AndStops()
        {
            var phone = await SignedIn();
            phone.Tap("General Information");
            phone.Tap("label: What is Bone?");

            // While one topic speaks, the other topics' audio buttons are disabled.
            var screen = phone.Tap("button: Play Audio");
            Assert.Contains("button: Stop Audio", screen);
            Assert.Contains("button: Play Audio (disabled)", screen);
            // The sentence being spoken is shown in square brackets.
            Assert.Contains("label: [Osteoporosis, or porous bone,", screen);
            // WaitFor holds until a later sentence is bracketed, so speech has moved on.
            phone.WaitFor("[Men as well as women");

            // Stopping enables every button again and removes all the brackets.
            screen = phone.Tap("button: Stop Audio");
            Assert.DoesNotContain("(disabled)", screen);
            Assert.DoesNotContain("[", screen);
            Assert.False(Audio.IsAudioPlaying);
        }

        [Fact]
        public async Task LeavingGeneralInformation_StopsSpeech()
        {
            var phone = await SignedIn();
            phone.Tap("General Information");
            phone.Tap("button: Play Audio");
            Assert.True(Audio.IsAudioPlaying);

            // Leaving the page stops both the global flag and the first entry's own flag.
            phone.Do("back");

            Assert.False(Audio.IsAudioPlaying);
            Assert.False(phone.Ui(() => ((ExpandableEntryView)AppData.GeneralInformation[0]).IsAudioPlaying));
        }

        [Fact]
        public async Task Pinch_ChangesTextSizeByTwoBetween18And36()
        {
            var phone = await SignedIn();
            phone.Tap("General Information");
            // The first topic's text is found by its opening words, and its label is read for the
            // font size.
            var text = phone.Number("Osteoporosis, or porous bone");
            var label = phone.Ui(() => ((ExpandableEntryView)AppData.GeneralInformation[0]).FindByName<StackLayout>("sectionsStackLayout").Children.OfType<PinchToZoomTextContainer>().First().Label);

            // The font starts at 18, and one pinch out adds 2, giving 20.
            phone.Do($"pinch {text} out");
            Assert.Equal(20, phone.Ui(() => label.FontSize));
            for (var i = 0; i < 10; i++)
            {
                phone.Do($"pinch {text} out");
            }

            // Ten more pinches out would reach 40, but the size stops at 36.
            Assert.Equal(36, phone.Ui(() => label.FontSize));
            for (var i = 0; i < 10; i++)
            {
                phone.Do($"pinch {text} in");
            }

            // Ten pinches in from 36 would reach 16, but the size stops at 18.
            Assert.Equal(18, phone.Ui(() => label.FontSize));
        }

        [Fact]
        public async Task RiskCalculator_OpensItsPage()
        {
            var phone = await SignedIn();

            // Only the page title is checked.
            Assert.StartsWith("== Risk Calculator ==", phone.Tap("Risk Calculator"));
        }

        [Fact]
        public async Task Back_ReturnsToThePreviousPage()
        {
            var phone = await SignedIn();
            phone.Tap("My Profile");

            // Back from My Profile lands on Main Menu.
            Assert.StartsWith("== Main Menu ==", phone.Do("back"));
        }

        /// <summary>
        /// Gives a new patient, logged in and left on Main Menu.
        /// </summary>
        private static async Task<Phone> SignedIn()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");
            return phone;
        }
    }
}
