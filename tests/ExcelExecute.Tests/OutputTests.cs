using ClosedXML.Excel;
using Xunit;

namespace ExcelExecute.Tests
{
    public class OutputTests
    {
        private static XLWorkbook Template()
        {
            var book = new XLWorkbook();
            book.AddWorksheet("Template").Cell(1, 1).Value = "tpl";
            return book;
        }

        [Fact]
        public void OutputCopiesPagesWritesTextAndLogs()
        {
            using (var run = new ProgramRun(Template()))
            {
                string log = run.Run("Output",
                    "NextExcel,P1",
                    "SetExcelData,2,3,first&vbLfsecond",
                    "SetExcelData,1,1,Hello",
                    "NextExcelName,P2,,Template",
                    "SetExcelData,4,2,single",
                    "NoSuchCommand,1,1,x",
                    "DeleteExcel");
                using (var saved = run.Saved())
                {
                    Assert.Equal(new[] { "P1", "P2" }, new[] { saved.Worksheet(1).Name, saved.Worksheet(2).Name });
                    Assert.Equal(2, saved.Worksheets.Count);
                    var p1 = saved.Worksheet("P1");
                    Assert.Equal("first\nsecond", p1.Cell(2, 3).GetString());
                    Assert.True(p1.Cell(2, 3).Style.Alignment.WrapText);
                    Assert.Equal("Hello", p1.Cell(1, 1).GetString());
                    Assert.True(p1.Cell(1, 1).Style.Alignment.ShrinkToFit);
                    Assert.Equal("single", saved.Worksheet("P2").Cell(4, 2).GetString());
                    Assert.Equal("tpl", saved.Worksheet("P2").Cell(1, 1).GetString());
                }
                Assert.Contains("=Output\n  Path=" + run.BookPath + "\n  Sheetname=P1\n  Sheetname=P2\n"
                    + "After Output\n1,P1,first\nsecond\n2,P2,single\n", log);
                Assert.EndsWith(" Process Completed\n", log);
            }
        }
    }
}
