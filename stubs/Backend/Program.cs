// Stand-in for the app's backend, which can't be had here: an HTTP server on 127.0.0.1 that answers
// every route SharedAPIRequests calls, with the same verb and path, in the Response<T> envelope.
// Its store is in memory and starts empty. Start: dotnet Backend.dll --urls http://127.0.0.1:PORT
using Backend;
using MyMedicineShared.Models;
using Newtonsoft.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var store = new Store();

// Each route reads its body as the client's JSON and answers the envelope, always with HTTP 200.
void Map(string verb, string pattern, Func<HttpContext, string, Task<Reply>> handle)
{
    app.MapMethods("/api/" + pattern, new[] { verb }, async (HttpContext context) =>
    {
        var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        Reply reply;
        try
        {
            reply = await handle(context, body);
        }
        catch (JsonException e)
        {
            reply = Reply.Fail(400, "The request could not be read: " + e.Message);
        }

        var envelope = new Response<object> { Model = reply.Model, Error = reply.Error, HttpStatusCode = reply.Status };
        return Results.Content(JsonConvert.SerializeObject(envelope), "application/json");
    });
}

T Body<T>(string body) => JsonConvert.DeserializeObject<T>(body) ?? throw new JsonSerializationException("The body is empty.");
int Id(HttpContext context) => int.Parse((string)context.Request.RouteValues["id"]);
string Text(HttpContext context, string name) => Uri.UnescapeDataString((string)context.Request.RouteValues[name]);
Task<Reply> Done(Reply reply) => Task.FromResult(reply);

Map("POST", "doctor", (c, b) => Done(store.AddDoctor(Body<DoctorModel>(b))));
Map("GET", "doctor", (c, b) => Done(store.AllDoctors()));
Map("GET", "doctor/{id:int}", (c, b) => Done(store.Doctor(Id(c))));
Map("GET", "doctor/email={email}", (c, b) => Done(store.DoctorByEmail(Text(c, "email"))));
Map("GET", "doctor/setotc={email}", (c, b) => store.SetDoctorOneTimePassword(Text(c, "email")));
Map("PUT", "doctor", (c, b) => Done(store.UpdateDoctor(Body<DoctorModel>(b))));
Map("PUT", "doctor/changepassword", (c, b) => Done(store.ChangeDoctorPassword(Body<DoctorModel>(b))));
Map("DELETE", "doctor/{id:int}", (c, b) => Done(store.DeleteDoctor(Id(c))));
Map("GET", "doctor/disableftl/{id:int}", (c, b) => Done(store.DisableFirstTimeLogin(Id(c))));
Map("POST", "doctor/auth", (c, b) => Done(store.AuthorizeDoctor(Body<AuthRequestModel>(b))));
Map("GET", "doctor/giveadmin/{id:int}", (c, b) => Done(store.SetAdmin(Id(c), true)));
Map("GET", "doctor/revokeadmin/{id:int}", (c, b) => Done(store.SetAdmin(Id(c), false)));

Map("POST", "disease", (c, b) => Done(store.AddDisease(Body<DiseaseModel>(b))));
Map("GET", "disease", (c, b) => Done(store.AllDiseases()));
Map("GET", "disease/{id:int}", (c, b) => Done(store.Disease(Id(c))));
Map("GET", "disease/name={name}", (c, b) => Done(store.DiseaseByName(Text(c, "name"))));
Map("PUT", "disease", (c, b) => Done(store.UpdateDisease(Body<DiseaseModel>(b))));
Map("DELETE", "disease/{id:int}", (c, b) => Done(store.DeleteDisease(Id(c))));

Map("POST", "patient", (c, b) => Done(store.AddPatient(Body<PatientModel>(b))));
Map("PUT", "patient", (c, b) => Done(store.UpdatePatient(Body<PatientModel>(b))));
Map("GET", "patient", (c, b) => Done(store.AllPatients()));
Map("GET", "patient/{id:int}", (c, b) => Done(store.Patient(Id(c))));
Map("GET", "patient/email={email}", (c, b) => Done(store.PatientByEmail(Text(c, "email"))));
Map("DELETE", "patient/{id:int}", (c, b) => Done(store.DeletePatient(Id(c))));
Map("POST", "patient/auth", (c, b) => Done(store.AuthorizePatient(Body<AuthRequestModel>(b))));
Map("GET", "patient/setotc={email}", (c, b) => store.SetPatientOneTimePassword(Text(c, "email")));
Map("PUT", "patient/method=changepassword", (c, b) => Done(store.ChangePatientPassword(Body<PatientModel>(b))));

Map("GET", "survey", (c, b) => Done(store.AllSurveys()));
Map("GET", "survey/{id:int}", (c, b) => Done(store.Survey(Id(c))));
Map("POST", "survey/method=addsurvey", (c, b) => Done(store.AddSurvey(Body<SurveyModel>(b))));
Map("GET", "survey/method=getcompletedsurvey/{id:int}", (c, b) => Done(store.CompletedSurvey(Id(c))));
Map("POST", "survey/method=addcompletedsurvey", (c, b) => Done(store.AddCompletedSurvey(Body<CompletedSurveyModel>(b))));

Map("POST", "interaction/addpatient", (c, b) => Done(store.LinkDoctorPatient(Body<AddPatientRequest>(b), true)));
Map("POST", "interaction/removepatient", (c, b) => Done(store.LinkDoctorPatient(Body<AddPatientRequest>(b), false)));
Map("POST", "interaction/adddisease", (c, b) => Done(store.AddPatientDisease(Body<AddDiseaseRequest>(b))));
Map("POST", "interaction/addsurvey", (c, b) => Done(store.AddPatientSurvey(Body<AddSurveyPatientRequest>(b))));

app.Run();
