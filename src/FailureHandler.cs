/*
 * Handles failures raised while a Revit transaction commits. Each warning is deleted so the commit
 * can go on, while the first failure of any other severity ends processing with a rollback. The
 * description and severity text of the last failure examined stay in ErrorMessage and
 * ErrorSeverity for the caller to read afterward.
 */
using System;
using Autodesk.Revit.DB;

namespace Zenvavan.TalvaVel.Tools.Import
{
    class FailureHandler : IFailuresPreprocessor
    {
        #region Property
        public String ErrorMessage { get; set; }
        public String ErrorSeverity { get; set; }
        #endregion
        public FailureHandler()
        {
            ErrorMessage = String.Empty;
            ErrorSeverity = string.Empty;
        }

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            foreach (FailureMessageAccessor f in failuresAccessor.GetFailureMessages())
            {
                FailureDefinitionId id = f.GetFailureDefinitionId();
                try
                {
                    ErrorMessage = f.GetDescriptionText();
                }
                catch
                {
                    ErrorMessage = "Unknown Error";
                }

                try
                {
                    FailureSeverity severity = f.GetSeverity();
                    ErrorSeverity = severity.ToString();
                    // Example: warnings W1 and W2 followed by error E leave W1 and W2 deleted,
                    // ErrorMessage holding E's text, and ProceedWithRollBack returned. If the
                    // severity cannot be read, that failure is neither deleted nor rolled back and
                    // the loop moves on.
                    if (severity == FailureSeverity.Warning)
                        failuresAccessor.DeleteWarning(f);
                    else
                        return FailureProcessingResult.ProceedWithRollBack;
                }
                catch
                {
                }
            }
            return FailureProcessingResult.Continue;
        }
    }
}
