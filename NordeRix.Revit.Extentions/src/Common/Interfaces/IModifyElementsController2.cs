using NordeRix.Revit.Extentions.Common.Controls;

namespace NordeRix.Revit.Extentions.Common.Interfaces
{
    /// <summary>Adds a program's own commands to the Modify Elements browser.</summary>
    public interface IModifyElementsController2
    {
        void InitController(ref ElementBrowserModify2 elementBrowser);
    }
}
