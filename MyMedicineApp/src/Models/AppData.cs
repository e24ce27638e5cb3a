/*
 * Holds app-wide state in static properties that every caller shares: the current patient, the
 * current survey and completed survey, survey lookups keyed by integer, and views for general
 * information keyed by integer.
 */
using MyMedicineShared.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MyMedicineApp.Models
{
    public static class AppData
    {
        public static PatientModel PatientModel { get; set; }
        public static SurveyModel SurveyModel { get; set; }
        public static CompletedSurveyModel CompletedSurveyModel { get; set; }
        /// <summary>
        /// The dictionaries start empty rather than null, so callers can add to them without
        /// creating them first.
        /// </summary>
        public static Dictionary<int, SurveyModel> SurveyModels { get; set; } = new Dictionary<int, SurveyModel>();
        public static Dictionary<int, CompletedSurveyModel> CompletedSurveyModels { get; set; } = new Dictionary<int, CompletedSurveyModel>();
        public static Dictionary<int, View> GeneralInformation { get; set; } = new Dictionary<int, View>();
    }
}
