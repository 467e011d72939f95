using Autodesk.Revit.DB;
using NordeRix.ElementExtentions;
using Xunit;

namespace NordeRix.Tests.ElementExtentions
{
    public class DocumentContainerTests
    {
        private class RollingBackPreprocessor : IFailuresPreprocessor
        {
            public int Failures { get; private set; }

            public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
            {
                Failures += failuresAccessor.GetFailureMessages().Count;
                return FailureProcessingResult.ProceedWithRollBack;
            }
        }

        [Fact]
        public void TheTransactionsPreprocessorHandlesItsFailuresAtCommitInsideTheGroup()
        {
            var docH = new DocumentContainer(RevitStandIn.NewUiApplication());
            var preprocessor = new RollingBackPreprocessor();
            docH.StartTransactionGroup("Split");
            docH.StartTransaction("Split", preprocessor);
            docH.StartSubTransaction();
            Wall wall = RevitStandIn.NewWall(docH.Doc, XYZ.Zero, new XYZ(10, 0, 0));
            docH.Doc.PostFailure(new FailureMessage(BuiltInFailures.WallFailures.ParameterChangeNotAffectingGeometry).SetFailingElement(wall.Id));
            docH.CommitSubTransaction();

            docH.CommitTransaction();
            docH.CommitTransactionGroup(true);

            Assert.Equal(1, preprocessor.Failures);
            Assert.False(docH.Doc.IsModifiable);
        }
    }
}
