/*
 * Implements ICutsPrecollector without any detection: CollectPossibleCuts ignores its inputs and
 * returns the Cuts list.
 */
using NordeRix.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using NordeRix.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace NordeRix.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class CutsPrecollectorEmpty : ICutsPrecollector
    {
        public List<CutInfo> Cuts { get; set; } = new List<CutInfo>();

        public List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement,
            List<FaceInfo> allFacesCur)
        {
            // The same list instance is returned on each call, and it is empty unless Cuts is
            // assigned.
            return Cuts;
        }
    }
}
