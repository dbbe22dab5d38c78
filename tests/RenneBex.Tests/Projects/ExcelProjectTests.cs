using System;
using System.IO;
using System.Linq;
using Infragistics.Documents.Excel;
using Prism.Events;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Xunit;

namespace RenneBex.Tests.Projects
{
    [Collection("AppData")]
    public class ExcelProjectTests : ProjectsTestBase
    {
        [Fact]
        public void TheTemplateIsWrittenAndAProjectFilledInItIsImported()
        {
            var tree = Start();

            // Download Excel Template: the import's headers, and the example beside them.
            Workbook template = tree.CreateExcelTemplate();
            Worksheet sheet = template.Worksheets[0];
            Worksheet example = template.Worksheets[1];
            Assert.Equal(ImportExcelColumnParameters.columnLookup.Keys, Enumerable.Range(0, ImportExcelColumnParameters.columnLookup.Count).Select(i => sheet.Rows[0].Cells[i].Value));
            Assert.Equal("Activity ID", example.Rows[0].Cells[0].Value);
            Assert.Equal("P1", example.Rows[1].Cells[0].Value);

            // The user fills the template with the example's rows (same first seven columns) and
            // saves it; Import Excel Project then reads it into the tree.
            for (int row = 1; row < 5; row++)
                for (int col = 0; col < 7; col++)
                    sheet.Rows[row].Cells[col].Value = example.Rows[row].Cells[col].Value;
            string path = Path.Combine(Dir, "Plan.xlsx");
            using (var stream = File.Create(path))
                template.Save(stream);
            Events.GetEvent<ImportExcelProjectEvent>().Publish(path);

            var files = Start(new EventAggregator()).FilesNavigationItem.Items;
            var project = (ProjectsItem)Assert.Single(files).DataItem;
            Assert.Equal("Plan.xlsx", project.Caption);
            Assert.Equal(ProjectTypes.Excel, project.ProjectType);
            Assert.Equal("P1", project.Project_ID);
            Assert.Equal("Example Project", project.Project_Name);
            Assert.Equal(new DateTime(2020, 6, 1), project.Planned_Start_Date);
            Assert.Equal(new DateTime(2020, 6, 30), project.Scheduled_Finish_Date);
        }
    }
}
