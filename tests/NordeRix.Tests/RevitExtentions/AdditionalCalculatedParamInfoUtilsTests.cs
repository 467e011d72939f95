using Autodesk.Revit.DB;
using NordeRix.BimCore.Enums;
using NordeRix.BimCore.Models.Parameters;
using NordeRix.ElementExtentions;
using NordeRix.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    [Collection("Localization")]
    public class AdditionalCalculatedParamInfoUtilsTests
    {
        [Fact]
        public void GuidTestsMatchOnlyTheExactUppercaseUid()
        {
            Assert.True(AdditionalCalculatedParamInfoUtils.ByConfigParamGuid.IsByConfigParam());
            Assert.True(AdditionalCalculatedParamInfoUtils.CalculatedSortMarkParamGuid.IsCalculatedSortMarkParamGuid());
            Assert.False(AdditionalCalculatedParamInfoUtils.CreateSharedParamGuid.ToLowerInvariant().IsCreateSharedParamGuid());
            Assert.False(AdditionalCalculatedParamInfoUtils.ByConfigParamGuid.IsCreateSharedParamGuid());
            Assert.False(((string)null).IsByConfigParam());
        }

        [Fact]
        public void ConstructedInfosCarryTheirUidsAndCaptions()
        {
            ParamInfo byConfig = AdditionalCalculatedParamInfoUtils.ConstructByConfigurationParamInfo();
            ParameterInfo shared = AdditionalCalculatedParamInfoUtils.ConstructCreateSharedParamParameterInfo();
            ParamInfo sortMark = AdditionalCalculatedParamInfoUtils.ConstructSortMarkNumberParameterData();

            Assert.True(byConfig.Uid.IsByConfigParam());
            Assert.Equal("<Select Predefined Configuration with Parameter>", byConfig.Name);
            Assert.True(shared.Uid.IsCreateSharedParamGuid());
            Assert.True(shared.Virtual);
            Assert.Equal(StorageType.None, shared.StorageType);
            Assert.Equal("<Create New Shared Parameter>", shared.Name);
            Assert.True(sortMark.Uid.IsCalculatedSortMarkParamGuid());
            Assert.Equal(ParameterSource.Calculated, sortMark.Source);
            Assert.Equal(StorageType.Integer, sortMark.ParamStorageType);
            Assert.True(sortMark.IsReadOnly);
        }
    }
}
