/*
 * Checks that XMLSerializer turns a dictionary of SettingModel values into XML and back while
 * keeping the keys, the order of list items and text that holds XML special characters.
 */
using System.Collections.Generic;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using Xunit;

namespace RenneBex.Tests.Infrastructure
{
    public class XMLSerializerTests
    {
        [Fact]
        public void LayoutSettingsSurviveARoundTrip()
        {
            // The shape of a .pm layout file: setting keys to models, as ProjectsService writes
            // TempLayout.pm and ImportLayout reads it back.
            var settings = new Dictionary<string, SettingModel>
            {
                ["Project"] = new SettingModel
                {
                    SettingData = new Dictionary<string, string> { ["PROJECT_NAME"] = "Project Name" },
                    ColunmOrderSetting = new List<string> { "PROJECT_ID", "PROJECT_NAME" },
                    FilterSetting = new Dictionary<string, Dictionary<string, List<string>>>
                    {
                        ["Status"] = new Dictionary<string, List<string>> { ["In"] = new List<string> { "Open & <late>" } }
                    }
                }
            };

            string xml = XMLSerializer.Serialize(settings);
            var read = XMLSerializer.Deserialize<Dictionary<string, SettingModel>>(xml);

            // Assert.Single returns the only entry and fails if the trip added or lost keys.
            SettingModel project = Assert.Single(read).Value;
            Assert.Equal("Project Name", project.SettingData["PROJECT_NAME"]);
            Assert.Equal(new[] { "PROJECT_ID", "PROJECT_NAME" }, project.ColunmOrderSetting);
            // The ampersand and angle bracket must be escaped in XML and come back unchanged.
            Assert.Equal("Open & <late>", Assert.Single(project.FilterSetting["Status"]["In"]));
            // PageSetUpModel is never set, so it must still be null after the trip.
            Assert.Null(project.PageSetUpModel);
        }
    }
}
