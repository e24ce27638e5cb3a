// The shared library's example: a doctor's client that fills the backend through SharedAPIRequests
// with a doctor, a first-time patient, two diseases with treatments and a survey of every question
// type, and prints the patient's login. Run it with MEDICINE_API_URL set to the backend's base URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MyMedicineShared;
using MyMedicineShared.Models;
using static MyMedicineShared.Models.SharedEnumerations;

internal static class Program
{
    /// <summary>
    /// Returns 1 when the backend refuses the doctor or the patient, and 0 once everything has been
    /// sent.
    /// </summary>
    private static async Task<int> Main()
    {
        var doctor = new DoctorModel { FirstName = "Grace", LastName = "Hopper", Email = "grace.hopper@example.com", Password = "doctor-pass", Specialty = "Endocrinology" };
        var patient = new PatientModel
        {
            FirstName = "Jane", MiddleName = "Q", LastName = "Doe", Email = "jane.doe@example.com", Password = "welcome1",
            Ethnicity = "Not Hispanic or Latino", Sex = "Female", Month = 4, Day = 12, Year = 1958, IsFirstTimeLogin = true
        };
        // The || short-circuits, so the patient is not sent when the doctor is refused.
        if (!await SharedAPIRequests.AddDoctor(doctor) || !await SharedAPIRequests.AddPatient(patient))
        {
            Console.Error.WriteLine("The backend refused the doctor or the patient.");
            return 1;
        }

        // The patient is read back by email because the local object has no backend-assigned
        // PatientId, which the survey link needs later.
        patient = await SharedAPIRequests.GetPatientByEmail(patient.Email);
        // The doctor and patient are linked by their emails, not by ids.
        await SharedAPIRequests.AddDoctorPatientRelationship(new AddPatientRequest { DoctorEmail = doctor.Email, PatientEmail = patient.Email });
        Console.WriteLine($"doctor: {doctor.FirstName} {doctor.LastName} <{doctor.Email}>, with patient {patient.FirstName} {patient.LastName}");

        var diseases = new Dictionary<string, string[]>
        {
            ["Osteoporosis"] = new[] { "Calcium and vitamin D every day.", "Weight-bearing exercise three times a week." },
            ["Osteopenia"] = new[] { "A bone density scan every two years." }
        };
        // Each dictionary pair deconstructs into the disease name and its treatment texts. For
        // example, Osteoporosis yields two TreatmentModels.
        foreach (var (name, treatments) in diseases)
        {
            await SharedAPIRequests.AddDisease(new DiseaseModel
            {
                Name = name,
                Description = name + " weakens the bones.",
                TreatmentList = treatments.Select(t => new TreatmentModel { Description = t }).ToList()
            });
            // AddDisease returns no id, so the disease is fetched by name to get the Id for the
            // patient link.
            var disease = await SharedAPIRequests.GetDiseaseByName(name);
            await SharedAPIRequests.AddPatientDiseaseRelationship(new AddDiseaseRequest { PatientEmail = patient.Email, DiseaseId = disease.Id });
            Console.WriteLine($"disease: {name} ({treatments.Length} treatments), diagnosed for the patient");
        }

        // The survey has one question of each of the four types. Only the rating question carries
        // a restriction, and only the multiple-choice question has a preface.
        var survey = new SurveyModel
        {
            Name = "Bone Health Check-in",
            SurveyPreface = "A few questions about your week.",
            Questions = new List<QuestionModel>
            {
                Question(QuestionType.Rating, "How would you rate your back pain today?", restriction: new RestrictonModel { Min = 0, Max = 10, Step = 2 }),
                Question(QuestionType.MultipleChoice, "How often do you exercise?", "Think about the last month.", answers: new[] { "Never", "Once a week", "Several times a week" }),
                Question(QuestionType.DropDown, "Which supplement do you take?", answers: new[] { "Calcium", "Vitamin D", "Both", "Neither" }),
                Question(QuestionType.ShortAnswer, "Tell us about any falls you had recently.")
            }
        };
        await SharedAPIRequests.AddSurvey(survey);
        // The survey is found by listing every survey and matching on name. Last picks the newest
        // match only if the backend lists surveys in the order they were added, and it throws if
        // none match.
        survey = (await SharedAPIRequests.GetAllSurveys()).Last(s => s.Name == survey.Name);
        await SharedAPIRequests.AddSurveyPatientRelationship(new AddSurveyPatientRequest { PatientId = patient.PatientId, SurveyId = survey.Id });
        // survey now refers to the backend's copy, so the question count is the one the backend
        // stored.
        Console.WriteLine($"survey: {survey.Name} ({survey.Questions.Count} questions), assigned to the patient");

        Console.WriteLine($"patient login: {patient.Email} / welcome1 (first time: a new password is asked for)");
        return 0;
    }

    /// <summary>
    /// Builds a question whose type Description is the enum name, for example "DropDown". A null
    /// answers array gives an empty PossibleAnswers list, as for the short-answer question.
    /// </summary>
    private static QuestionModel Question(QuestionType type, string text, string preface = null, string[] answers = null, RestrictonModel restriction = null)
    {
        return new QuestionModel
        {
            QuestionText = text,
            QuestionPreface = preface,
            QuestionType = new QuestionTypeModel { TypeOfQuestion = type, Description = type.ToString(), Restriction = restriction },
            PossibleAnswers = (answers ?? new string[0]).Select(a => new PossibleAnswerModel { AnswerText = a }).ToList()
        };
    }
}
