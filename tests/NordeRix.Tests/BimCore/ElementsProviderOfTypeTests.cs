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
            Document doc = RevitStandIn.NewDocument();
            using (var transaction = new Transaction(doc, "Walls"))
            {
                transaction.Start();
                Wall wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
                Level.Create(doc, 10);

                Assert.Equal(new[] { wall.Id }, new ElementsProviderOfType(typeof(Wall)).Provide(doc).Select(e => e.Id));
                Assert.Equal(2, new ElementsProviderOfType(typeof(Level)).Provide(doc).Count);
                transaction.Commit();
            }
        }
    }
}
