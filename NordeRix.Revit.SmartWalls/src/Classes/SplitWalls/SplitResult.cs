using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.SplitExtentions.Enums;

namespace NordeRix.Revit.SmartWalls.Classes
{
    /// <summary>
    /// The outcome of a split: Cancelled until a splitter succeeds, and the walls it left with the reason.
    /// </summary>
    public class SplitResult
    {
        public Result Result { get; set; } = Result.Cancelled;

        public List<Tuple<Wall, SplitResultEnum>> InvalidWalls { get; set; } = new List<Tuple<Wall, SplitResultEnum>>();

        public string Message { get; set; }
    }
}
