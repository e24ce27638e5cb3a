using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using MyMedicineApp.Droid;
using MyMedicineApp.Models;
using MyMedicineShared;
using MyMedicineShared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyMedicine.Tests
{
    /// <summary>
    /// The app launched from its head on the Android stand-in, driven through the text screen's
    /// commands as a user drives it.
    /// </summary>
    internal sealed class Phone
    {
        private static readonly List<Exception> s_errors = new List<Exception>();
        private readonly Screen _screen;

        private Phone(Screen screen)
        {
            this._screen = screen;
        }

        /// <summary>
        /// Launches MainActivity with nobody signed in, as a fresh start of the app.
        /// </summary>
        public static Phone Start()
        {
            UiThread.Current.UnhandledException = e =>
            {
                lock (s_errors)
                {
                    s_errors.Add(e);
                }
            };
            UiThread.Current.Invoke(() =>
            {
                Audio.CancelTextToSpeech();
                AppData.PatientModel = null;
                AppData.SurveyModel = null;
                AppData.CompletedSurveyModel = null;
                AppData.SurveyModels.Clear();
                AppData.CompletedSurveyModels.Clear();
                AppData.GeneralInformation.Clear();
            });
            return new Phone(Launcher.Launch(typeof(MainActivity).Assembly));
        }

        /// <summary>
        /// The text screen; an exception that ended the app fails the test here.
        /// </summary>
        public string Screen
        {
            get
            {
                lock (s_errors)
                {
                    if (s_errors.Count > 0)
                    {
                        var error = s_errors[0];
                        s_errors.Clear();
                        throw new Exception("The app stopped.", error);
                    }
                }

                return this._screen.Print();
            }
        }

        public Page Page => this._screen.ShownPage;

        public bool HasQuit => this._screen.HasQuit;

        public INavigation Navigation => this.Ui(() => this._screen.Application.MainPage.Navigation);

        public string Do(string command)
        {
            this._screen.Execute(command);
            this._screen.Ui.WaitForIdle();
            return this.Screen;
        }

        /// <summary>
        /// Taps the first view whose line holds the text.
        /// </summary>
        public string Tap(string text) => this.Do("tap " + this.Number(text));

        public string Type(string text, string value) => this.Do($"type {this.Number(text)} {value}");

        public string LogIn(string email, string password)
        {
            this.Type("[Email Address]", email);
            this.Type("[Password]", password);
            return this.Tap("button: Log In");
        }

        public int Number(string text)
        {
            var line = this.Screen.Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new Exception($"No view shows '{text}' on:\n{this.Screen}");
            return int.Parse(line.Substring(0, line.IndexOf('.')));
        }

        public T Ui<T>(Func<T> func) => this._screen.Ui.Invoke(func);

        /// <summary>
        /// Waits until the text screen shows the text, as a user watching the screen would.
        /// </summary>
        public string WaitFor(string text)
        {
            Until(() => this.Screen.Contains(text));
            Assert.Contains(text, this.Screen);
            return this.Screen;
        }

        /// <summary>
        /// Waits up to ten seconds for work the app does without the user waiting on it, such as the
        /// Main Menu's reload of the patient.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// Records on the backend stand-in, made through SharedAPIRequests as a doctor's client makes
    /// them.
    /// </summary>
    internal static class Backend
    {
        public static string NewEmail() => $"p{Guid.NewGuid():N}@example.com";

        public static async Task<PatientModel> Patient(bool firstTime = false, string password = "secret1")
        {
            var email = NewEmail();
            Assert.True(await SharedAPIRequests.AddPatient(new PatientModel
            {
                FirstName = "Ada", MiddleName = "B", LastName = "Lovelace", Email = email, Password = password,
                Ethnicity = "Other", Sex = "Female", Month = 12, Day = 10, Year = 1950, IsFirstTimeLogin = firstTime
            }));
            return await SharedAPIRequests.GetPatientByEmail(email);
        }

        public static async Task<DiseaseModel> Diagnose(PatientModel patient, string name, params string[] treatments)
        {
            name += " " + Guid.NewGuid().ToString("N").Substring(0, 6);
            await SharedAPIRequests.AddDisease(new DiseaseModel
            {
                Name = name,
                Description = "A disease.",
                TreatmentList = treatments.Select(t => new TreatmentModel { Description = t }).ToList()
            });
            var disease = await SharedAPIRequests.GetDiseaseByName(name);
            await SharedAPIRequests.AddPatientDiseaseRelationship(new AddDiseaseRequest { PatientEmail = patient.Email, DiseaseId = disease.Id });
            return disease;
        }

        /// <summary>
        /// A survey with one question of each type, assigned to the patient.
        /// </summary>
        public static async Task<SurveyModel> AssignSurvey(PatientModel patient)
        {
            var name = "Survey " + Guid.NewGuid().ToString("N");
            await SharedAPIRequests.AddSurvey(new SurveyModel
            {
                Name = name,
                SurveyPreface = "About your week.",
                Questions = new List<QuestionModel>
                {
                    Question(SharedEnumerations.QuestionType.Rating, "Rate your pain.", restriction: new RestrictonModel { Min = 0, Max = 10, Step = 2 }),
                    Question(SharedEnumerations.QuestionType.MultipleChoice, "How often do you walk?", "Think of last month.", new[] { "Never", "Daily" }),
                    Question(SharedEnumerations.QuestionType.DropDown, "Which supplement?", answers: new[] { "Calcium", "Vitamin D" }),
                    Question(SharedEnumerations.QuestionType.ShortAnswer, "Any falls?")
                }
            });
            var survey = (await SharedAPIRequests.GetAllSurveys()).Single(s => s.Name == name);
            await SharedAPIRequests.AddSurveyPatientRelationship(new AddSurveyPatientRequest { PatientId = patient.PatientId, SurveyId = survey.Id });
            return survey;
        }

        public static async Task Complete(PatientModel patient, SurveyModel survey, params string[] answers)
        {
            Assert.True(await SharedAPIRequests.AddCompletedSurvey(new CompletedSurveyModel
            {
                Patient = patient,
                Survey = survey,
                CompletedAnswersList = survey.Questions.Select((q, i) => new CompletedAnswerModel { QuestionId = q.Id, Answer = answers[i] }).ToList()
            }));
        }

        public static QuestionModel Question(SharedEnumerations.QuestionType type, string text, string preface = null, string[] answers = null, RestrictonModel restriction = null) => new QuestionModel
        {
            QuestionText = text,
            QuestionPreface = preface,
            QuestionType = new QuestionTypeModel { TypeOfQuestion = type, Restriction = restriction },
            PossibleAnswers = (answers ?? new string[0]).Select(a => new PossibleAnswerModel { AnswerText = a }).ToList()
        };

        /// <summary>
        /// The message the mail stand-in saved for the address, waiting a little for it.
        /// </summary>
        public static MimeMessage Mail(string address)
        {
            var folder = Environment.GetEnvironmentVariable("MEDICINE_MAIL_DIR");
            for (var i = 0; i < 100; i++)
            {
                var message = Directory.Exists(folder)
                    ? Directory.GetFiles(folder, "*.eml").Select(f => MimeMessage.Load(f)).FirstOrDefault(m => m.To.ToString().Contains(address))
                    : null;
                if (message != null)
                {
                    return message;
                }

                Thread.Sleep(50);
            }

            throw new Exception("No mail arrived for " + address);
        }

        /// <summary>
        /// Runs the action with the backend failing each request whose route holds the text, and
        /// sending the others on to it.
        /// </summary>
        public static async Task Failing(string route, Func<Task> action)
        {
            var url = Environment.GetEnvironmentVariable("MEDICINE_API_URL");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var failing = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/api/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(failing);
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var path = context.Request.Url.PathAndQuery.Substring("/api/".Length);
                    context.Response.StatusCode = path.Contains(route) ? 503 : 307;
                    context.Response.RedirectLocation = url + path;
                    context.Response.Close();
                }
            });
            try
            {
                await WithBaseUrl(failing, action);
            }
            finally
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Runs the action with the backend out of reach.
        /// </summary>
        public static Task Down(Func<Task> action) => WithBaseUrl("http://127.0.0.1:9/api/", action);

        /// <summary>
        /// Runs the action with the backend's base URL set to the one given, then puts it back.
        /// </summary>
        private static async Task WithBaseUrl(string url, Func<Task> action)
        {
            var backend = Environment.GetEnvironmentVariable("MEDICINE_API_URL");
            Environment.SetEnvironmentVariable("MEDICINE_API_URL", url);
            try
            {
                await action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("MEDICINE_API_URL", backend);
            }
        }
    }
}
