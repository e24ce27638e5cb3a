using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MyMedicineShared;
using MyMedicineShared.Models;
using Xunit;

namespace MyMedicine.Tests
{
    /// <summary>
    /// The shared library's jobs for its other callers, through the backend and mail stand-ins.
    /// </summary>
    public class SharedLibraryTests
    {
        [Fact]
        public async Task Doctors_AreAddedFoundUpdatedAuthorisedAndDeleted()
        {
            // The address is unique per run, so lookups by email find only this doctor.
            var email = Backend.NewEmail();
            Assert.True(await SharedAPIRequests.AddDoctor(new DoctorModel { FirstName = "Ann", Email = email, Password = "pw", Specialty = "Bones" }));
            var doctor = await SharedAPIRequests.GetDoctorByEmail(email);
            Assert.Equal("Bones", (await SharedAPIRequests.GetDoctorById(doctor.DoctorId)).Specialty);
            Assert.Contains(await SharedAPIRequests.GetAllDoctors(), d => d.Email == email);

            doctor.Specialty = "Joints";
            Assert.True(await SharedAPIRequests.UpdateDoctor(doctor));
            doctor.Password = "new-pw";
            Assert.True(await SharedAPIRequests.UpdatePassword(doctor));
            Assert.Equal("Joints", (await SharedAPIRequests.GetDoctorById(doctor.DoctorId)).Specialty);
            // After UpdatePassword, the new password authorises and the old one is refused.
            Assert.True(await SharedAPIRequests.UserIsAuthorized(new AuthRequestModel { Email = email, Password = "new-pw" }, "Doctor"));
            Assert.False(await SharedAPIRequests.UserIsAuthorized(new AuthRequestModel { Email = email, Password = "pw" }, "doctor"));

            // EnableOTC turns on first-time login and mails a one-time password. The stored
            // Password read back is found inside the mail's HTML body, so it is the one that was
            // sent.
            Assert.True(await SharedAPIRequests.EnableOTC(email));
            var oneTime = await SharedAPIRequests.GetDoctorById(doctor.DoctorId);
            Assert.True(oneTime.IsFirstTimeLogin);
            Assert.Contains(oneTime.Password, Backend.Mail(email).HtmlBody);
            Assert.True(await SharedAPIRequests.DisableFirstTimeLogin(doctor.DoctorId));
            Assert.False((await SharedAPIRequests.GetDoctorById(doctor.DoctorId)).IsFirstTimeLogin);

            Assert.True(await SharedAPIRequests.GiveAdminRights(doctor.DoctorId));
            Assert.True(await SharedAPIRequests.RevokeAdminRights(doctor.DoctorId));
            // After the delete, a lookup gives null rather than throwing, and GiveAdminRights on
            // the missing id answers false.
            Assert.True(await SharedAPIRequests.DeleteDoctorById(doctor.DoctorId));
            Assert.Null(await SharedAPIRequests.GetDoctorById(doctor.DoctorId));
            Assert.False(await SharedAPIRequests.GiveAdminRights(doctor.DoctorId));
        }

        [Fact]
        public async Task Diseases_AreAddedWithTreatmentsFoundUpdatedAndDeleted()
        {
            // The GUID suffix keeps the name unique, since the disease is found again by name.
            var name = "Rickets " + Guid.NewGuid().ToString("N");
            Assert.True(await SharedAPIRequests.AddDisease(new DiseaseModel
            {
                Name = name,
                Description = "Soft bones.",
                TreatmentList = new List<TreatmentModel> { new TreatmentModel { Description = "Vitamin D." } }
            }));
            var disease = await SharedAPIRequests.GetDiseaseByName(name);
            // Each treatment comes back carrying the name of the disease it was added with.
            Assert.Equal(name, disease.TreatmentList.Single().DiseaseName);
            Assert.Contains(await SharedAPIRequests.GetAllDiseases(), d => d.Id == disease.Id);

            disease.Description = "Weak bones.";
            Assert.True(await SharedAPIRequests.UpdateDisease(disease));
            Assert.Equal("Weak bones.", (await SharedAPIRequests.GetDiseaseById(disease.Id)).Description);
            Assert.True(await SharedAPIRequests.DeleteDiseaseById(disease.Id));
            Assert.Null(await SharedAPIRequests.GetDiseaseById(disease.Id));
            // A second delete of the same id answers false.
            Assert.False(await SharedAPIRequests.DeleteDiseaseById(disease.Id));
        }

        [Fact]
        public async Task Patients_AreAddedFoundUpdatedAuthorisedAndDeleted()
        {
            var patient = await Backend.Patient();
            // A new patient comes back with empty lists, not null ones.
            Assert.Empty(patient.DiseaseList);
            Assert.Empty(patient.CompletedSurveyList);
            Assert.Contains(await SharedAPIRequests.GetAllPatients(), p => p.PatientId == patient.PatientId);

            patient.Sex = "Male";
            // UpdatePatient leaves the password alone: "secret1" still authorises afterwards.
            patient.Password = "ignored";
            Assert.True(await SharedAPIRequests.UpdatePatient(patient));
            var stored = await SharedAPIRequests.GetPatientById(patient.PatientId);
            Assert.Equal("Male", stored.Sex);
            Assert.True(await SharedAPIRequests.UserIsAuthorized(new AuthRequestModel { Email = patient.Email, Password = "secret1" }, "patient"));

            // This is the same one-time password flow as for doctors, read back by email.
            Assert.True(await SharedAPIRequests.EnablePatientOTC(patient.Email));
            stored = await SharedAPIRequests.GetPatientByEmail(patient.Email);
            Assert.True(stored.IsFirstTimeLogin);
            Assert.Contains(stored.Password, Backend.Mail(patient.Email).HtmlBody);

            // Once the patient is deleted, the email lookup gives null, and both the one-time
            // password call and the update answer false.
            Assert.True(await SharedAPIRequests.DeletePatientById(patient.PatientId));
            Assert.Null(await SharedAPIRequests.GetPatientByEmail(patient.Email));
            Assert.False(await SharedAPIRequests.EnablePatientOTC(patient.Email));
            Assert.False(await SharedAPIRequests.UpdatePatient(patient));
        }

        [Fact]
        public async Task Surveys_AreAddedListedAndCompleted()
        {
            var patient = await Backend.Patient();
            var survey = await Backend.AssignSurvey(patient);
            Assert.Equal(4, (await SharedAPIRequests.GetSurveyById(survey.Id)).Questions.Count);

            // Complete pairs answers[i] with question i, so these four answers follow the order of
            // AssignSurvey's questions.
            await Backend.Complete(patient, survey, "2", "Daily", "Calcium", "No.");
            // The patient's completed list gives a summary, and GetCompletedSurveyById gives the
            // answers, which come back in question order.
            var completed = (await SharedAPIRequests.GetPatientById(patient.PatientId)).CompletedSurveyList.Single();
            Assert.Equal(survey.Name, completed.Survey.Name);
            var full = await SharedAPIRequests.GetCompletedSurveyById(completed.Id);
            Assert.Equal(survey.Questions.Select(q => q.Id), full.CompletedAnswersList.Select(a => a.QuestionId));
            Assert.Equal(completed.CompletedDate, full.CompletedDate);
            // The survey's own id finds no completed survey, and the lookup answers null rather
            // than throwing.
            Assert.Null(await SharedAPIRequests.GetCompletedSurveyById(survey.Id));
        }

        /// <summary>
        /// The relationship calls answer false when the link is newly made and true when it was
        /// already there or could not be made.
        /// </summary>
        [Fact]
        public async Task Relationships_TellWhetherTheyWereAlreadyThere()
        {
            var patient = await Backend.Patient();
            var doctorEmail = Backend.NewEmail();
            await SharedAPIRequests.AddDoctor(new DoctorModel { Email = doctorEmail, Password = "pw" });
            var link = new AddPatientRequest { DoctorEmail = doctorEmail, PatientEmail = patient.Email };

            // The first add makes the link and answers false, and the repeat finds it already
            // there and answers true.
            Assert.False(await SharedAPIRequests.AddDoctorPatientRelationship(link));
            Assert.True(await SharedAPIRequests.AddDoctorPatientRelationship(link));
            Assert.Contains((await SharedAPIRequests.GetDoctorByEmail(doctorEmail)).Patients, p => p.PatientId == patient.PatientId);
            // Removal follows the same pattern: false when a link was removed, true when nothing
            // was left to remove.
            Assert.False(await SharedAPIRequests.RemoveDoctorPatientRelationship(link));
            Assert.True(await SharedAPIRequests.RemoveDoctorPatientRelationship(link));
            // A doctor email that was never added cannot be linked, so the call answers true.
            Assert.True(await SharedAPIRequests.AddDoctorPatientRelationship(new AddPatientRequest { DoctorEmail = Backend.NewEmail(), PatientEmail = patient.Email }));

            var disease = await Backend.Diagnose(patient, "Gout", "Rest.");
            // Diagnose has already linked this disease, so linking it again answers true.
            Assert.True(await SharedAPIRequests.AddPatientDiseaseRelationship(new AddDiseaseRequest { PatientEmail = patient.Email, DiseaseId = disease.Id }));
            // The patient's TreatmentList is filled from the treatments of its linked diseases.
            Assert.Equal("Rest.", (await SharedAPIRequests.GetPatientById(patient.PatientId)).TreatmentList.Single().Description);

            var survey = await Backend.AssignSurvey(patient);
            var assign = new AddSurveyPatientRequest { PatientId = patient.PatientId, SurveyId = survey.Id };
            // AssignSurvey already made this link, so the repeat answers true, as does the survey
            // id -1.
            Assert.True(await SharedAPIRequests.AddSurveyPatientRelationship(assign));
            Assert.True(await SharedAPIRequests.AddSurveyPatientRelationship(new AddSurveyPatientRequest { PatientId = patient.PatientId, SurveyId = -1 }));
        }

        [Fact]
        public async Task SendEmail_DeliversTheHtmlMessage()
        {
            var email = Backend.NewEmail();

            Assert.True(await EmailService.SendEmail("Hello", "<p>Your <b>results</b> are in.</p>", email));

            var message = Backend.Mail(email);
            Assert.Equal("Hello", message.Subject);
            Assert.Contains("<b>results</b>", message.HtmlBody);

            var port = Environment.GetEnvironmentVariable("MEDICINE_SMTP_PORT");
            Environment.SetEnvironmentVariable("MEDICINE_SMTP_PORT", "9");
            try
            {
                Assert.False(await EmailService.SendEmail("Hello", "<p>Not sent.</p>", email));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MEDICINE_SMTP_PORT", port);
            }
        }

        /// <summary>
        /// A missing id or email is answered without a request, so it works with the backend down,
        /// where a request fails.
        /// </summary>
        [Fact]
        public async Task MissingIdOrEmail_MakesNoRequest()
        {
            // Down points the base URL at port 9, so any request actually made fails.
            await Backend.Down(async () =>
            {
                Assert.Null(await SharedAPIRequests.GetDoctorById(null));
                Assert.Null(await SharedAPIRequests.GetPatientByEmail(null));
                Assert.Null(await SharedAPIRequests.GetDiseaseByName(null));
                Assert.Null(await SharedAPIRequests.GetCompletedSurveyById(null));
                Assert.False(await SharedAPIRequests.DeletePatientById(null));
                Assert.False(await SharedAPIRequests.EnableOTC(null));
                Assert.False(await SharedAPIRequests.DisableFirstTimeLogin(null));
                // A real id does make a request, and that failure surfaces as
                // HttpRequestException. This shows the null and false answers above were given
                // without one.
                await Assert.ThrowsAsync<HttpRequestException>(() => SharedAPIRequests.GetPatientById(1));
            });
        }
    }
}
