/*
 * Removes every warning whose failure definition is the wall's
 * parameter-change-not-affecting-geometry warning, then always returns Continue; an exception
 * while scanning ends the scan quietly, and the transaction still continues.
 */
using Autodesk.Revit.DB;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls
{
	public class SplitWallsFailuresPreprocessor : IFailuresPreprocessor
    {
		public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
		{
			try
			{
                foreach (FailureMessageAccessor failureMessageAccessor in failuresAccessor.GetFailureMessages())
				{
					if (failureMessageAccessor.GetFailureDefinitionId() == BuiltInFailures.WallFailures.ParameterChangeNotAffectingGeometry)
					{
						failuresAccessor.DeleteWarning(failureMessageAccessor);
					}
				}
			}
			catch{}
			return FailureProcessingResult.Continue;
		}
    }
}
