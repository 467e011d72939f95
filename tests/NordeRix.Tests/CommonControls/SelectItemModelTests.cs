using System.Collections.Generic;
using NordeRix.CommonControls.LoadFamilies;
using Xunit;

namespace NordeRix.Tests.CommonControls
{
    public class SelectItemModelTests
    {
        [Fact]
        public void SettingOneLoadFlagClearsTheOtherAndNotifiesBoth()
        {
            var model = new SelectItemModel<string>("Door", true, false);
            var raised = new List<string>();
            model.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            model.IsSelectedWebLoad = true;
            Assert.Equal((false, true), (model.IsSelectedLoad, model.IsSelectedWebLoad));
            model.IsSelectedLoad = true;
            Assert.Equal((true, false), (model.IsSelectedLoad, model.IsSelectedWebLoad));
            Assert.Equal(new[] { "IsSelectedLoad", "IsSelectedWebLoad", "IsSelectedLoad", "IsSelectedWebLoad" }, raised);
        }

        [Fact]
        public void BothFlagsGivenMakesWebOnlyAndClearingLoadKeepsWeb()
        {
            var model = new SelectItemModel<string>("Door", true, true);
            Assert.Equal((false, true), (model.IsSelectedLoad, model.IsSelectedWebLoad));
            model.IsSelectedLoad = false;
            Assert.True(model.IsSelectedWebLoad);
        }
    }
}
