// Stand-in for the backend's database: the records that arrive through the routes, kept in memory.
// Every answer is built afresh from the records, so no object graph it sends loops back on itself.
using System.Security.Cryptography;
using MyMedicineShared;
using MyMedicineShared.Models;

namespace Backend
{
    /// <summary>
    /// What a route answers: the model, or an error with its status.
    /// </summary>
    public sealed record Reply(object Model, string Error = null, int Status = 200)
    {
        public static Reply Ok(object model) => new Reply(model);

        public static Reply Fail(int status, string error) => new Reply(null, error, status);

        /// <summary>
        /// A route whose model is a bool answers false with it, since the client reads it as one.
        /// </summary>
        public static Reply NotFound(string what, object model = null) => new Reply(model, what + " was not found.", 404);
    }

    public sealed class Store
    {
        private readonly object _lock = new object();
        private readonly Dictionary<int, DoctorModel> _doctors = new();
        private readonly HashSet<int> _admins = new();
        private readonly Dictionary<int, PatientModel> _patients = new();
        private readonly Dictionary<int, DiseaseModel> _diseases = new();
        private readonly Dictionary<int, SurveyModel> _surveys = new();
        private readonly Dictionary<int, (int PatientId, CompletedSurveyModel Survey)> _completed = new();
        private readonly HashSet<(int DoctorId, int PatientId)> _doctorPatients = new();
        private readonly HashSet<(int PatientId, int DiseaseId)> _patientDiseases = new();
        private readonly HashSet<(int PatientId, int SurveyId)> _patientSurveys = new();
        private int _lastId;

        #region Doctor

        public Reply AddDoctor(DoctorModel doctor) => this.Locked(() =>
        {
            doctor.DoctorId = this.NextId();
            doctor.Patients = null;
            this._doctors[doctor.DoctorId] = doctor;
            return Reply.Ok(this.DoctorView(doctor));
        });

        public Reply AllDoctors() => this.Locked(() => Reply.Ok(this._doctors.Values.Select(this.DoctorView).ToList()));

        public Reply Doctor(int id) => this.Locked(() =>
            this._doctors.TryGetValue(id, out var doctor) ? Reply.Ok(this.DoctorView(doctor)) : Reply.NotFound("The doctor"));

        public Reply DoctorByEmail(string email) => this.Locked(() =>
            this.FindDoctor(email) is DoctorModel doctor ? Reply.Ok(this.DoctorView(doctor)) : Reply.NotFound("The doctor"));

        public Reply UpdateDoctor(DoctorModel doctor) => this.Locked(() =>
        {
            if (!this._doctors.TryGetValue(doctor.DoctorId, out var stored))
            {
                return Reply.NotFound("The doctor");
            }

            CopyNames(doctor, stored);
            stored.Specialty = doctor.Specialty;
            return Reply.Ok(true);
        });

        public Reply ChangeDoctorPassword(DoctorModel doctor) => this.Locked(() =>
        {
            if (!this._doctors.TryGetValue(doctor.DoctorId, out var stored))
            {
                return Reply.NotFound("The doctor");
            }

            stored.Password = doctor.Password;
            stored.IsFirstTimeLogin = doctor.IsFirstTimeLogin;
            return Reply.Ok(true);
        });

        public Reply DeleteDoctor(int id) => this.Locked(() =>
        {
            if (!this._doctors.Remove(id))
            {
                return Reply.NotFound("The doctor");
            }

            this._admins.Remove(id);
            this._doctorPatients.RemoveWhere(link => link.DoctorId == id);
            return Reply.Ok(true);
        });

        public Reply DisableFirstTimeLogin(int id) => this.Locked(() =>
        {
            if (!this._doctors.TryGetValue(id, out var doctor))
            {
                return Reply.NotFound("The doctor");
            }

            doctor.IsFirstTimeLogin = false;
            return Reply.Ok(true);
        });

        public Reply AuthorizeDoctor(AuthRequestModel request) => this.Locked(() =>
            Reply.Ok(this.FindDoctor(request.Email) is DoctorModel doctor && doctor.Password == request.Password));

        public Reply SetAdmin(int id, bool isAdmin) => this.Locked(() =>
        {
            if (!this._doctors.ContainsKey(id))
            {
                return Reply.NotFound("The doctor");
            }

            if (isAdmin)
            {
                this._admins.Add(id);
            }
            else
            {
                this._admins.Remove(id);
            }

            return Reply.Ok(isAdmin);
        });

        public Task<Reply> SetDoctorOneTimePassword(string email)
        {
            DoctorModel doctor;
            string password;
            lock (this._lock)
            {
                doctor = this.FindDoctor(email);
                if (doctor == null)
                {
                    return Task.FromResult(Reply.NotFound("The doctor"));
                }

                password = SetOneTimePassword(doctor);
                doctor.IsFirstTimeLogin = true;
                doctor = this.DoctorView(doctor);
            }

            return MailOneTimePassword(email, password, doctor);
        }

        #endregion

        #region Disease

        public Reply AddDisease(DiseaseModel disease) => this.Locked(() =>
        {
            disease.Id = this.NextId();
            this.StoreTreatments(disease);
            this._diseases[disease.Id] = disease;
            return Reply.Ok(disease);
        });

        public Reply AllDiseases() => this.Locked(() => Reply.Ok(this._diseases.Values.ToList()));

        public Reply Disease(int id) => this.Locked(() =>
            this._diseases.TryGetValue(id, out var disease) ? Reply.Ok(disease) : Reply.NotFound("The disease"));

        public Reply DiseaseByName(string name) => this.Locked(() =>
            this._diseases.Values.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)) is DiseaseModel disease
                ? Reply.Ok(disease)
                : Reply.NotFound("The disease"));

        public Reply UpdateDisease(DiseaseModel disease) => this.Locked(() =>
        {
            if (!this._diseases.ContainsKey(disease.Id))
            {
                return Reply.NotFound("The disease");
            }

            this.StoreTreatments(disease);
            this._diseases[disease.Id] = disease;
            return Reply.Ok(true);
        });

        public Reply DeleteDisease(int id) => this.Locked(() =>
        {
            if (!this._diseases.Remove(id))
            {
                return Reply.NotFound("The disease");
            }

            this._patientDiseases.RemoveWhere(link => link.DiseaseId == id);
            return Reply.Ok(true);
        });

        #endregion

        #region Patient

        public Reply AddPatient(PatientModel patient) => this.Locked(() =>
        {
            patient.PatientId = this.NextId();
            patient.DoctorList = null;
            patient.DiseaseList = null;
            patient.PatientSurveyList = null;
            patient.TreatmentList = null;
            patient.CompletedSurveyList = null;
            this._patients[patient.PatientId] = patient;
            return Reply.Ok(this.PatientView(patient));
        });

        public Reply UpdatePatient(PatientModel patient) => this.Locked(() =>
        {
            if (!this._patients.TryGetValue(patient.PatientId, out var stored))
            {
                return Reply.NotFound("The patient");
            }

            CopyNames(patient, stored);
            stored.Ethnicity = patient.Ethnicity;
            stored.Sex = patient.Sex;
            stored.Month = patient.Month;
            stored.Day = patient.Day;
            stored.Year = patient.Year;
            return Reply.Ok(true);
        });

        public Reply AllPatients() => this.Locked(() => Reply.Ok(this._patients.Values.Select(this.PatientView).ToList()));

        public Reply Patient(int id) => this.Locked(() =>
            this._patients.TryGetValue(id, out var patient) ? Reply.Ok(this.PatientView(patient)) : Reply.NotFound("The patient"));

        public Reply PatientByEmail(string email) => this.Locked(() =>
            this.FindPatient(email) is PatientModel patient ? Reply.Ok(this.PatientView(patient)) : Reply.NotFound("The patient"));

        public Reply DeletePatient(int id) => this.Locked(() =>
        {
            if (!this._patients.Remove(id))
            {
                return Reply.NotFound("The patient");
            }

            this._doctorPatients.RemoveWhere(link => link.PatientId == id);
            this._patientDiseases.RemoveWhere(link => link.PatientId == id);
            this._patientSurveys.RemoveWhere(link => link.PatientId == id);
            return Reply.Ok(true);
        });

        public Reply AuthorizePatient(AuthRequestModel request) => this.Locked(() =>
            Reply.Ok(this.FindPatient(request.Email) is PatientModel patient && patient.Password == request.Password));

        public Reply ChangePatientPassword(PatientModel patient) => this.Locked(() =>
        {
            if (!this._patients.TryGetValue(patient.PatientId, out var stored))
            {
                return Reply.NotFound("The patient");
            }

            stored.Password = patient.Password;
            stored.IsFirstTimeLogin = patient.IsFirstTimeLogin;
            return Reply.Ok(true);
        });

        public Task<Reply> SetPatientOneTimePassword(string email)
        {
            string password;
            lock (this._lock)
            {
                var patient = this.FindPatient(email);
                if (patient == null)
                {
                    return Task.FromResult(Reply.NotFound("The patient"));
                }

                password = SetOneTimePassword(patient);
                patient.IsFirstTimeLogin = true;
            }

            return MailOneTimePassword(email, password, true);
        }

        #endregion

        #region Survey

        public Reply AllSurveys() => this.Locked(() => Reply.Ok(this._surveys.Values.ToList()));

        public Reply Survey(int id) => this.Locked(() =>
            this._surveys.TryGetValue(id, out var survey) ? Reply.Ok(survey) : Reply.NotFound("The survey"));

        public Reply AddSurvey(SurveyModel survey) => this.Locked(() =>
        {
            survey.Id = this.NextId();
            survey.Questions ??= new List<QuestionModel>();
            foreach (var question in survey.Questions)
            {
                question.Id = this.NextId();
                question.PossibleAnswers ??= new List<PossibleAnswerModel>();
                foreach (var answer in question.PossibleAnswers)
                {
                    answer.Id = this.NextId();
                    answer.Question = null;
                }
            }

            this._surveys[survey.Id] = survey;
            return Reply.Ok(survey);
        });

        /// <summary>
        /// The completed survey with its whole survey and the answers in question order.
        /// </summary>
        public Reply CompletedSurvey(int id) => this.Locked(() =>
        {
            if (!this._completed.TryGetValue(id, out var completed))
            {
                return Reply.NotFound("The completed survey");
            }

            var questions = completed.Survey.Survey.Questions;
            return Reply.Ok(new CompletedSurveyModel
            {
                Id = id,
                Survey = completed.Survey.Survey,
                CompletedDate = completed.Survey.CompletedDate,
                CompletedAnswersList = completed.Survey.CompletedAnswersList
                    .OrderBy(a => questions.FindIndex(q => q.Id == a.QuestionId))
                    .ToList()
            });
        });

        /// <summary>
        /// Stores the answers for the patient the model names, completed now.
        /// </summary>
        public Reply AddCompletedSurvey(CompletedSurveyModel completedSurvey) => this.Locked(() =>
        {
            if (completedSurvey.Patient == null || !this._patients.ContainsKey(completedSurvey.Patient.PatientId))
            {
                return Reply.NotFound("The patient");
            }

            if (completedSurvey.Survey == null || !this._surveys.TryGetValue(completedSurvey.Survey.Id, out var survey))
            {
                return Reply.NotFound("The survey");
            }

            var stored = new CompletedSurveyModel
            {
                Id = this.NextId(),
                Survey = survey,
                CompletedDate = DateTime.Now,
                CompletedAnswersList = new List<CompletedAnswerModel>()
            };
            foreach (var answer in completedSurvey.CompletedAnswersList ?? new List<CompletedAnswerModel>())
            {
                stored.CompletedAnswersList.Add(new CompletedAnswerModel
                {
                    Id = this.NextId(),
                    Answer = answer.Answer,
                    QuestionId = answer.QuestionId,
                    CompletedSurveyId = stored.Id,
                    Question = survey.Questions.FirstOrDefault(q => q.Id == answer.QuestionId)
                });
            }

            this._completed[stored.Id] = (completedSurvey.Patient.PatientId, stored);
            return Reply.Ok(stored.Id);
        });

        #endregion

        #region Interactions

        /// <summary>
        /// Adds or removes the link; true when that changed it.
        /// </summary>
        public Reply LinkDoctorPatient(AddPatientRequest request, bool add) => this.Locked(() =>
        {
            var doctor = this.FindDoctor(request.DoctorEmail);
            var patient = this.FindPatient(request.PatientEmail);
            if (doctor == null || patient == null)
            {
                return Reply.NotFound(doctor == null ? "The doctor" : "The patient", false);
            }

            var link = (doctor.DoctorId, patient.PatientId);
            return Reply.Ok(add ? this._doctorPatients.Add(link) : this._doctorPatients.Remove(link));
        });

        public Reply AddPatientDisease(AddDiseaseRequest request) => this.Locked(() =>
        {
            var patient = this.FindPatient(request.PatientEmail);
            if (patient == null || !this._diseases.ContainsKey(request.DiseaseId))
            {
                return Reply.NotFound(patient == null ? "The patient" : "The disease", false);
            }

            return Reply.Ok(this._patientDiseases.Add((patient.PatientId, request.DiseaseId)));
        });

        public Reply AddPatientSurvey(AddSurveyPatientRequest request) => this.Locked(() =>
        {
            if (!this._patients.ContainsKey(request.PatientId) || !this._surveys.ContainsKey(request.SurveyId))
            {
                return Reply.NotFound(this._patients.ContainsKey(request.PatientId) ? "The survey" : "The patient", false);
            }

            return Reply.Ok(this._patientSurveys.Add((request.PatientId, request.SurveyId)));
        });

        #endregion

        #region Helpers

        private T Locked<T>(Func<T> action)
        {
            lock (this._lock)
            {
                return action();
            }
        }

        private int NextId() => ++this._lastId;

        private DoctorModel FindDoctor(string email) =>
            this._doctors.Values.FirstOrDefault(d => string.Equals(d.Email, email, StringComparison.OrdinalIgnoreCase));

        private PatientModel FindPatient(string email) =>
            this._patients.Values.FirstOrDefault(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));

        private static void CopyNames(UserModel from, UserModel to)
        {
            to.FirstName = from.FirstName;
            to.MiddleName = from.MiddleName;
            to.LastName = from.LastName;
            to.Email = from.Email;
        }

        private void StoreTreatments(DiseaseModel disease)
        {
            disease.TreatmentList ??= new List<TreatmentModel>();
            foreach (var treatment in disease.TreatmentList)
            {
                treatment.Id = treatment.Id == 0 ? this.NextId() : treatment.Id;
                treatment.DiseaseName = disease.Name;
            }
        }

        private static string SetOneTimePassword(UserModel user)
        {
            user.Password = Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();
            return user.Password;
        }

        private static async Task<Reply> MailOneTimePassword(string email, string password, object model)
        {
            await EmailService.SendEmail("Your one-time password",
                $"<p>Your one-time password is <b>{password}</b>. Log in with it, then choose a new password.</p>", email);
            return Reply.Ok(model);
        }

        private DoctorModel DoctorView(DoctorModel doctor) => new DoctorModel
        {
            DoctorId = doctor.DoctorId,
            FirstName = doctor.FirstName,
            MiddleName = doctor.MiddleName,
            LastName = doctor.LastName,
            Email = doctor.Email,
            Password = doctor.Password,
            Specialty = doctor.Specialty,
            IsFirstTimeLogin = doctor.IsFirstTimeLogin,
            Patients = this._doctorPatients.Where(l => l.DoctorId == doctor.DoctorId)
                .Select(l => this.PatientCard(this._patients[l.PatientId])).ToList()
        };

        /// <summary>
        /// A patient with every list filled: doctors, diseases, their treatments, assigned surveys
        /// and completed surveys oldest first.
        /// </summary>
        private PatientModel PatientView(PatientModel patient)
        {
            var view = this.PatientCard(patient);
            view.DoctorList = this._doctorPatients.Where(l => l.PatientId == patient.PatientId)
                .Select(l => this._doctors[l.DoctorId])
                .Select(d => new DoctorModel { DoctorId = d.DoctorId, FirstName = d.FirstName, LastName = d.LastName, Email = d.Email, Specialty = d.Specialty })
                .ToList();
            view.DiseaseList = this._patientDiseases.Where(l => l.PatientId == patient.PatientId)
                .Select(l => this._diseases[l.DiseaseId]).ToList();
            view.TreatmentList = view.DiseaseList.SelectMany(d => d.TreatmentList).ToList();
            view.PatientSurveyList = this._patientSurveys.Where(l => l.PatientId == patient.PatientId)
                .Select(l => this._surveys[l.SurveyId]).ToList();
            view.CompletedSurveyList = this._completed.Where(c => c.Value.PatientId == patient.PatientId)
                .OrderBy(c => c.Value.Survey.CompletedDate).ThenBy(c => c.Key)
                .Select(c => new CompletedSurveyModel { Id = c.Key, Survey = c.Value.Survey.Survey, CompletedDate = c.Value.Survey.CompletedDate })
                .ToList();
            return view;
        }

        /// <summary>
        /// A patient's own fields, without its lists.
        /// </summary>
        private PatientModel PatientCard(PatientModel patient) => new PatientModel
        {
            PatientId = patient.PatientId,
            FirstName = patient.FirstName,
            MiddleName = patient.MiddleName,
            LastName = patient.LastName,
            Email = patient.Email,
            Password = patient.Password,
            Ethnicity = patient.Ethnicity,
            Sex = patient.Sex,
            Month = patient.Month,
            Day = patient.Day,
            Year = patient.Year,
            IsFirstTimeLogin = patient.IsFirstTimeLogin
        };

        #endregion
    }
}
