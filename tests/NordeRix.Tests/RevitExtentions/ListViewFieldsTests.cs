using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using NordeRix.Revit.Extentions.Common.Controls;
using Xunit;

namespace NordeRix.Tests.RevitExtentions
{
    [Collection("Localization")]
    public class ListViewFieldsTests
    {
        [Fact]
        public void GroupCaptionsStayInEnglishAndAreLookedUpInAnotherLanguage()
        {
            try
            {
                Localization.Language = "en";
                Assert.Equal("Identity Data", ListViewFieldsTranslation.TranslateGroupField("Identity Data"));
                Localization.Language = "de";
                Assert.Equal("Identity Data.", ListViewFieldsTranslation.TranslateGroupField("Identity Data"));
                Assert.Equal("Graphics.", ListViewFieldsTranslation.TranslateGroupField("Graphics"));
                Assert.Equal("Dimensions", ListViewFieldsTranslation.TranslateGroupField("Dimensions"));
            }
            finally
            {
                Localization.Language = "en";
            }
        }

        [Fact]
        public void SorterRestoresTheDefaultOrder()
        {
            var items = new List<ListViewFieldsOrderListClass>
            {
                new ListViewFieldsOrderListClass(null, 0, 2, true),
                new ListViewFieldsOrderListClass(null, 1, 0, false),
                new ListViewFieldsOrderListClass(null, 2, 1, true),
            };

            items.Sort(new ListViewItemSorterForDefaultIndexes());

            Assert.Equal(new[] { 1, 2, 0 }, items.Select(i => i.currentIndex));
        }
    }
}
