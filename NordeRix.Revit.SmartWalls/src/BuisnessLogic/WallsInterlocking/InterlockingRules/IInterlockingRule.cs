using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules
{
    /// <summary>
    ///     Should provide calculate function for wall interlocking
    /// </summary>
    public interface IInterlockingRule
    {
        /// <summary>
        ///    Document provider.
        /// </summary>
        DocumentContainer DocH { get; set; }
        /// <summary>
        ///     Configuration for interlocking
        /// </summary>
        WallEndInterlockConfiguration Config { get; set; }
        /// <summary>
        ///     Global wall by profile by vectors provider
        /// </summary>
        WallByProfileByVectorsCreator WallByProfileByVectorsCreator { get; set; }
        /// <summary>
        ///     Provide access persistence component. Provide saving metadata to the model.
        /// </summary>
        InterlockingSplitSchemaProvider InterlockingSchemaProvider { get; set; }
        /// <summary>
        ///     Should create interlocked walls
        /// </summary>
        /// <param name="args"> As wall and location parameters</param>
        InterlockingRuleResult Calculate(InterlockingRuleArgs args);
        /// <summary>
        ///     Should modify interlocked walls. Example : set new gap
        /// </summary>
        /// <param name="args"> As wall and location parameters</param>
        InterlockingRuleResult Modify(InterlockingRuleArgs args);
        /// <summary>
        ///     Should check if we can Modify/Calculate this wall-ends combination
        /// </summary>
        bool Predicate(InterlockingRuleArgs args);
    }
}
