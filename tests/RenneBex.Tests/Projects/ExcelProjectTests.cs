/*
 * Builds a workbook whose first row holds the import column lookup's keys and whose next four rows
 * come from the bundled ExcelExample.txt, saves it as Plan.xlsx and publishes
 * ImportExcelProjectEvent with its path. It then checks that a tree started anew lists exactly one
 * Excel project with the example's ID, name and dates.
 */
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
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so tests in the AppData collection
    /// never run alongside each other.
    /// </summary>
    [Collection("AppData")]
    public class ExcelProjectTests : ProjectsTestBase
    {
        [Fact]
        public void AProjectFilledInTheTemplatesColumnsIsImported()
        {
            var tree = Start();

            // A workbook with the template's headers (as Download Excel Template writes them) and
            // the example project's rows; Import Excel Project reads it into the tree.
            var template = new Workbook();
            Worksheet sheet = template.Worksheets.Add("Template");
            string[] headers = ImportExcelColumnParameters.columnLookup.Keys.ToArray();
            for (int col = 0; col < headers.Length; col++)
                sheet.Rows[0].Cells[col].Value = headers[col];
            string[] rows = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(tree.GetType().Assembly.Location), "ExcelTemplate", "ExcelExample.txt"));
            for (int row = 1; row < 5; row++)
                for (int col = 0; col < 7; col++)
                    sheet.Rows[row].Cells[col].Value = rows[row].Split('\t')[col];
            string path = Path.Combine(Dir, "Plan.xlsx");
            using (var stream = File.Create(path))
                template.Save(stream);
            Events.GetEvent<ImportExcelProjectEvent>().Publish(path);

            // The result is read from a second tree with its own EventAggregator, not from the
            // tree that handled the import.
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
