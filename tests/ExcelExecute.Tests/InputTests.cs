/*
 * Runs the Input command on workbooks built in memory and checks the text dump it writes. The dump
 * holds a sheet count, then for each sheet its name, a Range line of first row, first column, last
 * row and last column, and one Value line per row led by the row number.
 */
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
            // An empty sheet has no used range and is dumped with no rows.
            book.AddWorksheet("Empty");
            // A used range of B2:C4 is dumped from A1 on, up to its last cell.
            var two = book.AddWorksheet("Two");
            two.Cell(2, 2).Value = "b2";
            two.Cell(4, 3).Value = "c4";
            using (var run = new ProgramRun(book))
            {
                string log = run.Run("Input");
                // Sheet Two's used range B2:C4 still yields Range=1,1,4,3 and four Value lines of
                // three cells each, with blanks as empty fields; the newline inside a cell is
                // written as &vbLf.
                Assert.Equal("Count=3\nSheet=One\nRange=1,1,2,2\nValue=1,a1,line1&vbLfline2\nValue=2,a2,b2\n"
                    + "Sheet=Empty\nRange=1,1,0,0\n"
                    + "Sheet=Two\nRange=1,1,4,3\nValue=1,,,\nValue=2,,b2,\nValue=3,,,\nValue=4,,,c4\n", run.Csv());
                Assert.Contains("=Input\n  Path=" + run.BookPath + "\n  Sheet=One\n", log);
                Assert.Contains("Process Completed", log);
            }
        }

        [Fact]
        public void InputCapsTheSheetsOnlyWhenPositive()
        {
            var book = new XLWorkbook();
            book.AddWorksheet("One").Cell(1, 1).Value = "1";
            book.AddWorksheet("Two").Cell(1, 1).Value = "2";
            using (var run = new ProgramRun(book))
            {
                // A positive count after Input caps the sheets dumped; the zero below dumps both.
                run.Run("Input,1");
                Assert.Equal("Count=1\nSheet=One\nRange=1,1,1,1\nValue=1,1\n", run.Csv());
                run.Run("Input,0");
                Assert.Equal("Count=2\nSheet=One\nRange=1,1,1,1\nValue=1,1\nSheet=Two\nRange=1,1,1,1\nValue=1,2\n", run.Csv());
            }
        }
    }
}
