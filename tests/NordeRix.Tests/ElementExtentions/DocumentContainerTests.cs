using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using Xunit;

namespace NordeRix.Tests.ElementExtentions
{
    public class DocumentContainerTests
    {
        [Fact]
        public void EndingTheGroupEndsItsOpenTransactionAndSubTransaction()
        {
            var docH = new DocumentContainer(RevitStandIn.NewUiApplication());
            docH.StartTransactionGroup("Split");
            docH.StartTransaction("Split");
            docH.StartSubTransaction();
            Wall wall = RevitStandIn.NewWall(docH.Doc, XYZ.Zero, new XYZ(10, 0, 0));

            docH.CommitTransactionGroup();

            Assert.Same(wall, docH.Doc.GetElement(wall.UniqueId));
            Assert.False(docH.Doc.IsModifiable);
            docH.StartTransaction("Again");
            docH.CommitTransaction(true);
            Assert.False(docH.Doc.IsModifiable);
        }
    }
}
