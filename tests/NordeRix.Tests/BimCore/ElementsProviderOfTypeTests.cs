using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Services.ElementProviders;
using Xunit;

namespace NordeRix.Tests.BimCore
{
    public class ElementsProviderOfTypeTests
    {
        [Fact]
        public void ProvidesOnlyTheElementsOfTheClass()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Level.Create(doc, 10);

            Assert.Equal(new[] { wall.Id }, new ElementsProviderOfType(typeof(Wall)).Provide(doc).Select(e => e.Id));
            Assert.Equal(2, new ElementsProviderOfType(typeof(Level)).Provide(doc).Count);
        }
    }
}
