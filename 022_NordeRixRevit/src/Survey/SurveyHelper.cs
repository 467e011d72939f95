using System;
using Autodesk.Revit.UI;
using NordeRix.Utilities.WebUtils;

namespace NordeRix.Survey.BusinessLogic
{
    /// <summary>
    /// Counts the commands run; after enough of them it offers, once a session, the survey whose
    /// address the NORDERIX_SURVEY_URL setting names.
    /// </summary>
    public static class SurveyHelper
    {
        public const int CommandsBeforeSurvey = 20;

        public static string SurveyUrl = Environment.GetEnvironmentVariable("NORDERIX_SURVEY_URL");

        private static int _commandCount;

        public static void InitializeSurvey()
        {
            _commandCount++;
            if (string.IsNullOrEmpty(SurveyUrl) || _commandCount != CommandsBeforeSurvey)
            {
                return;
            }
            if (TaskDialog.Show("Survey", "Would you answer a few questions about this add-in?", TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No) == TaskDialogResult.Yes)
            {
                HttpLinkLauncher.OpenLink(SurveyUrl);
            }
        }
    }
}
