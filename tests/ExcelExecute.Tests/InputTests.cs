using ClosedXML.Excel;
using Xunit;

namespace ExcelExecute.Tests
{
    public class InputTests
    {
        [Fact]
        public void InputDumpsEverySheet()
        {
            var book = new XLWorkbook();
            var one = book.AddWorksheet("One");
            one.Cell(1, 1).Value = "a1";
            one.Cell(1, 2).Value = "line1\nline2";
            one.Cell(2, 1).Value = "a2";
            one.Cell(2, 2).Value = "b2";
            book.AddWorksheet("Two").Cell(1, 1).Value = "x";
            using (var run = new ProgramRun(book))
            {
                string log = run.Run("Input");
                Assert.Equal("Count=2\nSheet=One\nRange=1,1,2,2\nValue=1,a1,line1&vbLfline2\nValue=2,a2,b2\n"
                    + "Sheet=Two\nRange=1,1,1,1\nValue=1,x\n", run.Csv());
                Assert.Contains("=Input\n  Path=" + run.BookPath + "\n  Sheet=One\n", log);
                Assert.Contains("Process Completed", log);
            }
        }
    }
}
