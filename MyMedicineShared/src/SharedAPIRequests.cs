using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MyMedicineShared.Models;

namespace MyMedicineShared
{
    /// <summary>
    /// Wraps every backend call. Each method posts or fetches JSON and unwraps the Response
    /// envelope that the server returns.
    /// </summary>
    public static class SharedAPIRequests
    {
        /// <summary>
        /// One shared HttpClient for all calls, so connections are reused rather than opened per
        /// request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Every route below is appended to this base, which must keep its trailing slash. The
        /// setting MEDICINE_API_URL replaces it; it is read on each call.
        /// </summary>
        static string BASE_URL => Environment.GetEnvironmentVariable("MEDICINE_API_URL") ?? "https://medicine-api.example/api/";

        #region Doctor

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor be added too the database
        /// with the given doctor model.
        /// </summary>
        /// <param name="doctor"></param>
        /// <returns></returns>
        public static async Task<bool> AddDoctor(DoctorModel doctor)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "doctor", doctor);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            // Only the Error and status fields matter here, so the model is read as a plain
            // object.
            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            // The status code checked is the one inside the JSON body. The HTTP status of the
            // response itself is never inspected.
            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests all doctors in the database.
        /// </summary>
        /// <returns>An IEnumerable of doctors, null if invalid</returns>
        public static async Task<IEnumerable<DoctorModel>> GetAllDoctors()
        {
            // GetStringAsync throws HttpRequestException on a non-success HTTP status, so that
            // case never reaches the envelope check.
            var jsonResponse = await client.GetStringAsync(BASE_URL + "doctor");

            var Res = JsonConvert.DeserializeObject<Response<IEnumerable<DoctorModel>>>(jsonResponse);

            // Null means either a server error or no model. Callers cannot tell these apart from
            // an empty result.
            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor from the database 
        /// with the doctor with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>A doctor with the given id, returns null if the doctor is not in the database</returns>
        public static async Task<DoctorModel> GetDoctorById(int? id)
        {
            // A missing id returns null without making any request.
            if (!id.HasValue) return null;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"doctor/{id}");

            var Res = JsonConvert.DeserializeObject<Response<DoctorModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor from the database with 
        /// the doctor with the given email.
        /// </summary>
        /// <param name="email"></param>
        /// <returns>A doctor with the given email, returns null if the doctor is not in the database</returns>
        public static async Task<DoctorModel> GetDoctorByEmail(string email)
        {
            if (email is null) return null;

            // The email goes into the path unescaped, so characters such as '/' or '?' change the
            // route.
            var jsonResponse = await client.GetStringAsync(BASE_URL + $"doctor/email=" + email);

            var Res = JsonConvert.DeserializeObject<Response<DoctorModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor be granted over the counter write access with the given email.
        /// </summary>
        /// <param name="email"></param>
        /// <returns>True if the doctor is has been granted over the counter prescriber status release, false if the doctor is not in the database</returns>
        public static async Task<bool> EnableOTC(string email)
        {
            if (email is null) return false;

            // The server grants access through a GET request. Success requires a doctor model to
            // be returned, not just the absence of an error.
            var jsonResponse = await client.GetStringAsync(BASE_URL + $"doctor/setotc=" + email);

            var Res = JsonConvert.DeserializeObject<Response<DoctorModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor be updated 
        /// with the given doctor model.
        /// </summary>
        /// <param name="doctor"></param>
        /// <returns>True if the doctor has been updated, false is something went wrong.</returns>
        public static async Task<bool> UpdateDoctor(DoctorModel doctor)
        {
            var response = await client.PutAsJsonAsync(BASE_URL + "doctor", doctor);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends a request too the communicator,
        /// requests a doctors password be updated with a new one.
        /// </summary>
        /// <param name="doctor"></param>
        /// <returns>Returns true if the password has been updated, false is something went wrong.</returns>
        public static async Task<bool> UpdatePassword(DoctorModel doctor)
        {
            // The same model type as UpdateDoctor, but on a separate route used only for the
            // password.
            var response = await client.PutAsJsonAsync(BASE_URL + "doctor/changepassword", doctor);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a doctor be removed from the database 
        /// with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>True if a doctor has been deleted, false otherwise or if input is null</returns>
        public static async Task<bool> DeleteDoctorById(int? id)
        {
            // A null id returns false without contacting the server.
            if (!id.HasValue) return false;

            var response = await client.DeleteAsync(BASE_URL + $"doctor/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the first-time-login flag for the doctor with this id. A null id returns false
        /// without a request.
        /// </summary>
        public static async Task<bool> DisableFirstTimeLogin(int? id)
        {
            if (!id.HasValue) return false;

            // The state change is sent as a GET. Unlike the GetString calls, a non-success HTTP
            // status does not throw here, so it is only caught if the body carries an error.
            var response = await client.GetAsync(BASE_URL + $"doctor/disableftl/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Disease

        /// <summary>
        /// Sends request too the communicator,
        /// requests a disease be added too the database
        /// with the given disease model.
        /// </summary>
        /// <param name="disease"></param>
        /// <returns>True if the disease was created, false if something went wrong</returns>
        public static async Task<bool> AddDisease(DiseaseModel disease)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "disease", disease);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests all diseases in the database.
        /// </summary>
        /// <returns>An IEnumerable of diseases, returns null if invalid</returns>
        public static async Task<IEnumerable<DiseaseModel>> GetAllDiseases()
        {
            var jsonResponse = await client.GetStringAsync(BASE_URL + "disease");

            var Res = JsonConvert.DeserializeObject<Response<IEnumerable<DiseaseModel>>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends a request too the communicator,
        /// requests a disease with the given id
        /// be returned to the client.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>A disease with the given id, returns null if the disease is not in the database</returns>
        public static async Task<DiseaseModel> GetDiseaseById(int? id)
        {
            if (!id.HasValue) return null;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"disease/{id}");

            var Res = JsonConvert.DeserializeObject<Response<DiseaseModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends request too the communicator,
        /// requests a disease with the given name
        /// be returned to the client.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>A disease with the given name, returns null if the disease is not in the database</returns>
        public static async Task<DiseaseModel> GetDiseaseByName(string name)
        {
            if (name is null) return null;

            // The name goes into the path unescaped, in the same way as the email lookups.
            var jsonResponse = await client.GetStringAsync(BASE_URL + $"disease/name=" + name);

            var Res = JsonConvert.DeserializeObject<Response<DiseaseModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// Sends a request too the communicator,
        /// requests a disease be updated 
        /// with the given disease model.
        /// </summary>
        /// <param name="disease"></param>
        /// <returns>True if the disease has been updated, false is something went wrong.</returns>
        public static async Task<bool> UpdateDisease(DiseaseModel disease)
        {
            var response = await client.PutAsJsonAsync(BASE_URL + "disease", disease);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends a request too the communicator,
        /// requests a disease be removed from 
        /// the database with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>True if the disease has been deleted, false otherwise or if the input is null</returns>
        public static async Task<bool> DeleteDiseaseById(int? id)
        {
            if (!id.HasValue) return false;

            var response = await client.DeleteAsync(BASE_URL + $"disease/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Patient


        /***
* Adds a patient account to the database.
* Patient model needs fields: firstname, lastname, email, birthday, sex, ethnicity
* and password.
*/
        public static async Task<bool> AddPatient(PatientModel patient)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "patient", patient);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /***
       * Updates a patient's password with a new one.
       */
        public static async Task<bool> UpdatePassword(PatientModel patient)
        {
            // Patient routes put the action in the path as "method=…", unlike the doctor route
            // "doctor/changepassword".
            var response = await client.PutAsJsonAsync(BASE_URL + "patient/method=changepassword", patient);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }


        /***
         * Updates a patient's non-sensitive fields.
         * Patient model needs fields: Id, and all other data you wish to update
         * for the patient.
         */
        public static async Task<bool> UpdatePatient(PatientModel patient)
        {
            var response = await client.PutAsJsonAsync(BASE_URL + "patient", patient);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /***
         * Retrieves a patient's information by their Id.
         * Returns null if the patient with the given Id is not in the database.
         */
        public static async Task<PatientModel> GetPatientById(int? id)
        {
            if (!id.HasValue) return null;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"patient/{id}");

            var Res = JsonConvert.DeserializeObject<Response<PatientModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /// <summary>
        /// A null email returns null without a request. Otherwise this follows the same envelope
        /// rules as GetPatientById.
        /// </summary>
        public static async Task<PatientModel> GetPatientByEmail(string email)
        {
            if (email is null) return null;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"patient/email=" + email);

            var Res = JsonConvert.DeserializeObject<Response<PatientModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /***
          * Deletes a patient's account from the database permanently.
          */
        public static async Task<bool> DeletePatientById(int? id)
        {
            if (!id.HasValue) return false;

            var response = await client.DeleteAsync(BASE_URL + $"patient/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }


        /***
        * Returns all Patients in the database.
        */
        public static async Task<IEnumerable<PatientModel>> GetAllPatients()
        {
            var jsonResponse = await client.GetStringAsync(BASE_URL + "patient");

            var Res = JsonConvert.DeserializeObject<Response<IEnumerable<PatientModel>>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        #endregion

        #region AuthRequestModel

        /// <summary>
        /// Validates that the user is authorized to access 
        /// the facility. Given a doctor model.
        /// </summary>
        /// <param name="userModel"></param>
        /// <returns>True if email and password match up, false if it's a non match.</returns>
        private static async Task<bool> UserIsAuthorized(UserModel userModel)
        {
            // Only the email and password are copied into the auth request. This private overload
            // always uses the doctor route.
            var info = new AuthRequestModel() { Email = userModel.Email, Password = userModel.Password };
            var response = await client.PostAsJsonAsync(BASE_URL + "doctor/auth", info);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates that the user is authorized to access 
        /// the facility. Given an auth request and type.
        /// </summary>
        /// <param name="AuthRequestModel"></param>
        /// <param name="type"></param>
        /// <returns>True if email and password match up, false if it's a non match.</returns>
        public static async Task<bool> UserIsAuthorized(AuthRequestModel AuthRequestModel, string type)
        {
            // Starts as an empty response, so an unknown type is never null here. It goes on to
            // read an empty body.
            var response = new HttpResponseMessage();

            // The type is compared without regard to case, and only "doctor" and "patient" select
            // a route. A null type throws.
            if (type.ToLower() == "doctor")
            {
                response = await client.PostAsJsonAsync(BASE_URL + "doctor/auth", AuthRequestModel);
            }
            else if (type.ToLower() == "patient")
            {
                response = await client.PostAsJsonAsync(BASE_URL + "patient/auth", AuthRequestModel);
            }
            if(response == null)
            {
                return false;
            }

            var jsonResponse = await response.Content.ReadAsStringAsync();
            // An empty body deserializes to null, which makes the next line throw for an
            // unrecognised type.
            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            // Authorization needs no error, a true model and no 404 in the body.
            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike EnableOTC, success here does not require a model to be returned.
        /// </summary>
        public static async Task<bool> EnablePatientOTC(string email)
        {
            if (email is null) return false;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"patient/setotc=" + email);

            var Res = JsonConvert.DeserializeObject<Response<object>>(jsonResponse);

            if (Res.HasError || Res.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Grants admin rights to the doctor with this id, through a GET request.
        /// </summary>
        public static async Task<bool> GiveAdminRights(int id)
        {
            var response = await client.GetAsync(BASE_URL + $"doctor/giveadmin/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes admin rights from the doctor with this id, through a GET request.
        /// </summary>
        public static async Task<bool> RevokeAdminRights(int id)
        {
            var response = await client.GetAsync(BASE_URL + $"doctor/revokeadmin/{id}");
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Survey


        /*
         **
         * Returns a Survey with the given id
         */
        public static async Task<SurveyModel> GetSurveyById(int? id)
        {
            if (!id.HasValue) return null;

            var jsonResponse = await client.GetStringAsync(BASE_URL + $"survey/{id}");

            var Res = JsonConvert.DeserializeObject<Response<SurveyModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }
        /***
         * Returns all Surveys in the database.
         */
        public static async Task<IEnumerable<SurveyModel>> GetAllSurveys()
        {
            var jsonResponse = await client.GetStringAsync(BASE_URL + "survey");

            var Res = JsonConvert.DeserializeObject<Response<IEnumerable<SurveyModel>>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /***
         * Adds a Survey to the database
         * Accepts a survey model as a parameter
         */
        public static async Task<bool> AddSurvey(SurveyModel survey)
        {
            // Surveys are added through a "method=" path segment, not by the POST verb on "survey"
            // alone.
            var response = await client.PostAsJsonAsync(BASE_URL + "survey/method=addsurvey", survey);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }
        #endregion
        #region completedSurvey

        /*
         * Returns a completedsurvey
         * Requires an int as a parameter equal to the id of the completed survey
         */
        public static async Task<CompletedSurveyModel> GetCompletedSurveyById(int? id)
        {
            if (!id.HasValue) return null;

            // Completed surveys are read under the survey route, not under a route of their own.
            var jsonResponse = await client.GetStringAsync(BASE_URL + $"survey/method=getcompletedsurvey/{id}");

            var Res = JsonConvert.DeserializeObject<Response<CompletedSurveyModel>>(jsonResponse);

            if (Res.HasError || Res.Model == null || Res.HttpStatusCode == 404)
            {
                return null;
            }

            return Res.Model;
        }

        /*
         * Adds a completed survey to the database.
         * Takes completedsurveymodel as a parameter.
         */
        public static async Task<bool> AddCompletedSurvey(CompletedSurveyModel csm)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "survey/method=addcompletedsurvey", csm);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<Object>>(jsonResponse);

            if (returnedModel.HasError || returnedModel.HttpStatusCode == 404)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Interactions

        /// <summary>
        /// Checks to see if a doctor has already added
        /// a patient to their list of patients.
        /// </summary>
        /// <param name="addRequest"></param>
        /// <returns>True if they have, false if they haven't.</returns>
        public static async Task<bool> AddDoctorPatientRelationship(AddPatientRequest addRequest)
        {
            // The body result is inverted: true comes back on error, on a false model or on a 404,
            // and false on success.
            var response = await client.PostAsJsonAsync(BASE_URL + "interaction/addpatient", addRequest);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if a doctor has already added
        /// a patient to their list of patients.
        /// </summary>
        /// <param name="addRequest"></param>
        /// <returns>True if they have, false if they haven't.</returns>
        public static async Task<bool> RemoveDoctorPatientRelationship(AddPatientRequest addRequest)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "interaction/removepatient", addRequest);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if a patient has been diagnosed 
        /// with the given disease already.
        /// </summary>
        /// <param name="addRequest"></param>
        /// <returns>True if they have, false if they haven't.</returns>
        public static async Task<bool> AddPatientDiseaseRelationship(AddDiseaseRequest addRequest)
        {
            var response = await client.PostAsJsonAsync(BASE_URL + "interaction/adddisease", addRequest);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if a survey has been assigned to a patient
        /// </summary>
        /// <param name="addRequest"></param>
        /// <returns>True if they have, false if not</returns>
        public static async Task<bool> AddSurveyPatientRelationship(AddSurveyPatientRequest addRequest)
        {
            // Follows the same inverted result as the other relationship calls in this region.
            var response = await client.PostAsJsonAsync(BASE_URL + "interaction/addsurvey", addRequest);
            var jsonResponse = await response.Content.ReadAsStringAsync();

            var returnedModel = JsonConvert.DeserializeObject<Response<bool>>(jsonResponse);

            if (returnedModel.HasError || !returnedModel.Model || returnedModel.HttpStatusCode == 404)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
