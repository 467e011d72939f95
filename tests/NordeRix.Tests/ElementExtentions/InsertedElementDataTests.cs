using Autodesk.Revit.DB;
using NordeRix.ElementExtentions.StorageClasses;
using Xunit;

namespace NordeRix.Tests.ElementExtentions
{
    public class InsertedElementDataTests
    {
        [Fact]
        public void DeleteRemovesOnlyTheFirstPairOfTheInsertedElement()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Wall other = RevitStandIn.NewWall(doc, new XYZ(0, 5, 0), new XYZ(10, 5, 0));
            Level level = Level.Create(doc, 10);
            var data = new InsertedElementData();
            InsertedElementDataItem first = data.AddItem(wall, level);
            InsertedElementDataItem second = data.AddItem(other, level);
            data.Items = null;
            data.AddItem(first);
            data.AddItem(second);
            data.AddItem(wall, other);

            data.Delete(level);

            Assert.Equal(new[] { second.RelatedElement, wall }, new[] { data.Items[0].RelatedElement, data.Items[1].RelatedElement });
        }
    }
}
