using System;
using Autodesk.Revit.UI;
using NordeRix.Utilities.WebUtils;

namespace NordeRix.Survey.BusinessLogic
{
    /// <summary>
    /// Offers, once a session, the survey whose address the NORDERIX_SURVEY_URL setting names;
    /// with no address set there is no survey.
    /// </summary>
    public static class SurveyHelper
    {
        public static string SurveyUrl = Environment.GetEnvironmentVariable("NORDERIX_SURVEY_URL");

        private static bool _offered;

        public static void InitializeSurvey()
        {
            if (string.IsNullOrEmpty(SurveyUrl) || _offered)
            {
                return;
            }
            _offered = true;
            if (TaskDialog.Show("Survey", "Would you answer a few questions about this add-in?", TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No) == TaskDialogResult.Yes)
            {
                HttpLinkLauncher.OpenLink(SurveyUrl);
            }
        }
    }
}
