using System.Collections.Generic;
using RenneBex.Business.Projects;
using Xunit;

namespace RenneBex.Tests.Business
{
    public class ProjectsItemTests
    {
        [Fact]
        public void SettingCaptionRaisesPropertyChanged()
        {
            var item = new ProjectsItem();
            var changed = new List<string>();
            item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            item.Caption = "Tower";

            Assert.Contains("Caption", changed);
            Assert.Equal("Tower", item.Caption);
        }
    }
}
