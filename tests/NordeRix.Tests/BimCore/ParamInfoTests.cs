using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.BimCore.Models.Parameters;
using NordeRix.BimCore.Services.Parameters;
using NordeRix.BimCore.Services.Parameters.ParameterValues;
using Xunit;

namespace NordeRix.Tests.BimCore
{
    public class ParamInfoTests
    {
        [Fact]
        public void ParametersOfAWallAreReadAndWrittenThroughTheirInfos()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Level top = Level.Create(doc, 12);
            var provider = new ParamInfoProvider(doc, new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory());
            Dictionary<BuiltInParameter, ParamInfo> infos = new ElementInstanceParametersProvider().Provide(wall)
                .Select(p => provider.Provide(new ParamInfoProviderArgs(p))).ToDictionary(p => p.BiP);
            ParamInfo baseLevel = infos[BuiltInParameter.WALL_BASE_CONSTRAINT], topLevel = infos[BuiltInParameter.WALL_HEIGHT_TYPE];

            Assert.IsType<Level>((object)baseLevel[wall]);
            Assert.Equal(wall.LevelId, (ElementId)baseLevel[wall, false]);
            topLevel[wall, true] = top;
            Assert.Equal(top.Id, (ElementId)topLevel[wall, false]);
            topLevel[wall] = null;
            Assert.Equal(ElementId.InvalidElementId, (ElementId)topLevel[wall, false]);
            infos[BuiltInParameter.WALL_ATTR_WIDTH_PARAM][wall] = wall.Width + 1e-9;
            Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() => infos[BuiltInParameter.WALL_ATTR_WIDTH_PARAM][wall] = 1.0);
        }

        [Fact]
        public void OnlyTheWallPlacingParametersAreConstraints()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);

            Assert.True(wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).IsWallConstrainsParameter());
            Assert.True(wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).IsWallConstrainsParameter());
            Assert.False(wall.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).IsWallConstrainsParameter());
            Assert.Null(new ParamInfoProvider(RevitStandIn.NewDocument(), new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory())
                .Provide(new ParamInfoProviderArgs(wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET))));
        }
    }
}
