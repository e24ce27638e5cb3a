/*
 * Drives the app down its error paths and edge cases. Each test builds a patient and surveys
 * through Backend, starts a Phone, and taps and types by the text on screen. It then checks the
 * screen text that Tap, Type and Do return, or that Screen holds. Backend.Down and Backend.Failing
 * wrap a single tap so that it meets a failed connection or a failed server call. The tests then
 * check that the app stays on its page and works on a later try. StartSurvey is shared with
 * AppJobTests and leaves the phone on question 1 of 4.
 */
using System;
using System.Threading.Tasks;
using MyMedicineApp.Models;
using MyMedicineShared;
using Xunit;

namespace MyMedicine.Tests
{
    /// <summary>
    /// The messages and branches that the app's jobs rest on.
    /// </summary>
    public class AppBranchTests
    {
        /// <summary>
        /// When the app joins messages in one label, the test matches them with the platform
        /// newline; elsewhere a bare \n marks the end of a screen line.
        /// </summary>
        private static readonly string NewLine = Environment.NewLine;

        [Fact]
        public async Task LogIn_ShowsAMessageForEachMistake()
        {
            var patient = await Backend.Patient();
            var phone = Phone.Start();

            // With both fields empty, one label holds both messages, the email message first.
            Assert.Contains("label: An email address is required." + NewLine + "A password is required.", phone.Tap("button: Log In"));
            // Type also returns the screen, and the email message is already gone once an address
            // is typed, before any tap.
            Assert.DoesNotContain("An email address is required.", phone.Type("[Email Address]", patient.Email));
            var screen = phone.Tap("button: Log In");
            Assert.Contains("A password is required.", screen);
            Assert.DoesNotContain("An email address is required.", screen);
            // A wrong password gets past the field checks and is refused with one combined message
            // that names neither field.
            phone.Type("[Password]", "wrong");
            Assert.Contains("label: Invalid email address or password.", phone.Tap("button: Log In"));
            // A lone space counts as no email. The \n shows the label ends there, because the
            // password field is filled.
            phone.Type("[Email Address]", " ");
            Assert.Contains("label: An email address is required.\n", phone.Tap("button: Log In"));

            phone.Type("[Email Address]", patient.Email);
            phone.Type("[Password]", "secret1");
            // The right credentials meet a failed connection, so the connection message shows and
            // the app stays on Log In.
            await Backend.Down(() => Task.FromResult(phone.Tap("button: Log In")));
            Assert.Contains("label: Failed to connect to the server.", phone.Screen);
            Assert.StartsWith("== Log In ==", phone.Screen);
        }

        [Fact]
        public void ForgotPassword_ShowsAMessageForEachMistake()
        {
            var phone = Phone.Start();
            phone.Tap("Forgot Password?");

            Assert.Contains("label: An email address is required.", phone.Tap("button: Send Email"));
            // A fresh address that belongs to no patient makes the reset fail, and the page does
            // not change.
            phone.Type("[Email Address]", Backend.NewEmail());
            var screen = phone.Tap("button: Send Email");

            Assert.Contains("label: There was an error in resetting your password. Please try again.", screen);
            Assert.StartsWith("== Forgot Password ==", screen);
        }

        [Fact]
        public async Task ResetPassword_ShowsAMessageForEachMistake()
        {
            // A first-time patient is taken to Reset Password by the login itself.
            var patient = await Backend.Patient(firstTime: true);
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");

            Assert.Contains("label: A password is required.", phone.Tap("button: Reset Password"));
            // With only the password filled, the remaining message is the confirmation one, which
            // the assertion expects after a newline.
            phone.Type("entry [Password]", "one");
            Assert.Contains(NewLine + "Please confirm your password.", phone.Tap("button: Reset Password"));
            phone.Type("entry [Confirm Password]", "two");
            var screen = phone.Tap("button: Reset Password");

            // Mismatched passwords keep the page.
            Assert.Contains("label: The passwords do not match.", screen);
            Assert.StartsWith("== Reset Password ==", screen);
            // The stored password is still the first one, read straight from the shared API.
            Assert.Equal("secret1", (await MyMedicineShared.SharedAPIRequests.GetPatientByEmail(patient.Email)).Password);
        }

        [Fact]
        public async Task TakeSurvey_AsksForMissingAnswers()
        {
            var phone = await StartSurvey();
            // Question 1 is a slider that already has a value, so Next passes without input.
            phone.Tap("button: Next");

            // Question 2 needs a choice, and Next without one keeps the counter at 2/4.
            var screen = phone.Tap("button: Next");
            Assert.Contains("label: Please select an answer to the question.", screen);
            Assert.Contains("label: Question 2/4", screen);

            // A second tap on the chosen option clears its highlight, so the question counts as
            // unanswered again.
            phone.Tap("label: Never");
            screen = phone.Tap("label: Never");
            Assert.DoesNotContain("(highlighted)", screen);
            Assert.Contains("Please select an answer", phone.Tap("button: Next"));

            // The picker on question 3 starts with nothing picked, so Next is refused there too.
            phone.Tap("label: Never");
            phone.Tap("button: Next");
            Assert.Contains("Please select an answer", phone.Tap("button: Next"));
            // Number gives the index by which Do addresses the picker; item 0 is picked so Next
            // can pass.
            phone.Do($"pick {phone.Number("picker")} 0");
            phone.Tap("button: Next");
            // Only spaces count as no answer on the last, free-text question, whose button reads
            // Submit.
            phone.Type("entry [Enter Your Answer Here]", "   ");
            screen = phone.Tap("button: Submit");

            Assert.Contains("label: Please enter an answer to the question.", screen);
            Assert.Contains("label: Question 4/4", screen);
        }

        [Fact]
        public async Task TakeSurvey_BackKeepsEachAnswer_AndCancelLeaves()
        {
            var phone = await StartSurvey();
            // Every question is answered, and the text is typed but not submitted, so Back can be
            // checked on each question.
            phone.Do($"slide {phone.Number("slider")} 4");
            phone.Tap("button: Next");
            phone.Tap("label: Daily");
            phone.Tap("button: Next");
            phone.Do($"pick {phone.Number("picker")} 1");
            phone.Tap("button: Next");
            phone.Type("entry [Enter Your Answer Here]", "A fall.");

            // Back from the text question shows item 1, Vitamin D, still selected.
            Assert.Contains("selected: Vitamin D", phone.Tap("button: Back"));
            // Going forward again keeps the typed text, even though it was never submitted.
            phone.Tap("button: Next");
            Assert.Contains("entry [Enter Your Answer Here]: A fall.", phone.Screen);
            phone.Tap("button: Back");
            var screen = phone.Tap("button: Back");
            Assert.Contains("label: Question 2/4", screen);
            // The highlighted element is the one just before the Daily label, so Daily is still
            // the chosen option.
            Assert.Equal(phone.Number("label: Daily") - 1, phone.Number("(highlighted)"));
            screen = phone.Tap("button: Back");
            Assert.Contains("slider 0..10: 4", screen);
            // Question 1 offers Cancel, which leaves for the survey list.
            Assert.Contains("button: Cancel", screen);

            Assert.StartsWith("== Select A Survey ==", phone.Tap("button: Cancel"));
        }

        [Fact]
        public async Task TakeSurvey_AFailedUploadKeepsTheLastQuestionToSubmitAgain()
        {
            // The patient has already completed this survey once, so a final count of two shows
            // the retry added exactly one.
            var phone = await StartSurvey("2", "Never", "Calcium", "Earlier.");
            // AppData holds the signed-in patient after login, and its id is kept for the check
            // against the server.
            var patient = AppData.PatientModel;
            phone.Tap("button: Next");
            phone.Tap("label: Daily");
            phone.Tap("button: Next");
            phone.Do($"pick {phone.Number("picker")} 0");
            phone.Tap("button: Next");
            phone.Type("entry [Enter Your Answer Here]", "Later.");

            // Only the addcompletedsurvey call fails during this tap, and the app must stay on
            // question 4.
            await Backend.Failing("addcompletedsurvey", () => Task.FromResult(phone.Tap("button: Submit")));
            Assert.Contains("label: Question 4/4", phone.Screen);
            Assert.StartsWith("== Take Survey ==", phone.Screen);

            // Submitting again without retyping succeeds and shows the kept answer.
            Assert.Contains("label: Your Answer: Later.", phone.Tap("button: Submit"));
            Assert.Equal(2, (await SharedAPIRequests.GetPatientById(patient.PatientId)).CompletedSurveyList.Count);
        }

        [Fact]
        public async Task Surveys_ThatFailToLoad_OpenOnceTheyLoad()
        {
            var patient = await Backend.Patient();
            // One completed survey gives Survey History a row with a View More Details button.
            await Backend.Complete(patient, await Backend.AssignSurvey(patient), "4", "Never", "Calcium", "No.");
            var phone = Phone.Start();
            phone.LogIn(patient.Email, "secret1");

            // Both taps are made while the server can't be reached. Afterwards the phone is still
            // on Survey History, and the same button opens the details once the server answers.
            await Backend.Down(() => Task.FromResult(phone.Tap("Survey History")));
            await Backend.Down(() => Task.FromResult(phone.Tap("button: View More Details")));
            Assert.StartsWith("== Survey History ==", phone.Screen);
            Assert.StartsWith("== Completed Survey ==", phone.Tap("button: View More Details"));
            phone.Do("back");
            phone.Do("back");

            // The same failure and retry, this time on the survey list and the start of a survey.
            await Backend.Down(() => Task.FromResult(phone.Tap("Take Survey")));
            await Backend.Down(() => Task.FromResult(phone.Tap("button: Start Survey")));
            Assert.StartsWith("== Select A Survey ==", phone.Screen);
            Assert.Contains("label: Question 1/4", phone.Tap("button: Start Survey"));
        }

        [Fact]
        public async Task Audio_CancelWithRequestsPending_LetsTheNextRequestEnd()
        {
            var phone = Phone.Start();
            // Both speech requests start on the UI thread and are then cancelled together. WhenAll
            // shows that each one ends without throwing.
            var pending = phone.Ui(() => new[] { Audio.PlayTextToSpeechAsync("One."), Audio.PlayTextToSpeechAsync("Two.") });
            phone.Ui(() => { Audio.CancelTextToSpeech(); return true; });
            await Task.WhenAll(pending);

            // A request made after the cancel must run to its end, and then Audio no longer
            // reports playing.
            await phone.Ui(() => Audio.PlayTextToSpeechAsync("Three."));

            Assert.False(Audio.IsAudioPlaying);
        }

        /// <summary>
        /// Signs a new patient in and starts the survey of each question type assigned to it, which
        /// the patient has completed once already with the answers, where any are given.
        /// </summary>
        internal static async Task<Phone> StartSurvey(params string[] earlierAnswers)
        {
            var patient = await Backend.Patient();
            var survey = await Backend.AssignSurvey(patient);
            // Given earlier answers complete the same survey once before the phone starts, so the
            // app already has history for it.
            if (earlierAnswers.Length > 0)
            {
                await Backend.Complete(patient, survey, earlierAnswers);
            }

            var phone = Phone.Start();
            // Each patient from Backend.Patient is logged in with secret1 throughout these tests.
            phone.LogIn(patient.Email, "secret1");
            phone.Tap("Take Survey");
            phone.Tap("button: Start Survey");
            return phone;
        }
    }
}
