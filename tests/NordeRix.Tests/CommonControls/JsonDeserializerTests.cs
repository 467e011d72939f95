using System;
using System.IO;
using NordeRix.CommonControls.HelperClasses;
using Xunit;

namespace NordeRix.Tests.CommonControls
{
    public class JsonDeserializerTests
    {
        public class Item
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void SerializedItemsReadBackFromTextAndFromFile()
        {
            var item = JsonDeserializer<Item>.DeserializeJson(JsonDeserializer<Item>.Serialize(new Item { Name = "Door", Count = 2 }));
            Assert.Equal(("Door", 2), (item.Name, item.Count));

            var path = Path.GetTempFileName();
            File.WriteAllText(path, JsonDeserializer<Item>.Serialize(new[] { item }));
            var list = JsonDeserializer<Item>.DeserializeJsonFromPathList(path);
            File.Delete(path);
            Assert.Equal("Door", Assert.Single(list).Name);
        }

        [Fact]
        public void BadJsonGivesDefault()
        {
            Assert.Null(JsonDeserializer<Item>.DeserializeJson("not json"));
        }

        [Fact]
        public void PathVariantThrowsOnMissingFile()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Assert.Throws<FileNotFoundException>(() => JsonDeserializer<Item>.DeserializeJsonFromPath(path));
        }
    }
}
