/*
 * Drives the Output command over a template workbook with a list of command lines, then reopens
 * the saved workbook to check pages, text, borders, columns, rows, fonts, alignment, merges and
 * colours, and checks the returned log. Each test builds its own workbook and ProgramRun, so no
 * state passes between tests. Colour integers in these commands put red in the low byte, so 255 is
 * red and 16711680 is blue.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace ExcelExecute.Tests
{
    public class OutputTests
    {
        /// <summary>
        /// Gives a single sheet named Template with tpl in A1: it is the page that page commands
        /// copy, and the sheet written to when no page is added.
        /// </summary>
        private static XLWorkbook Template()
        {
            var book = new XLWorkbook();
            book.AddWorksheet("Template").Cell(1, 1).Value = "tpl";
            return book;
        }

        /// <summary>
        /// Compares full ARGB values, so the saved colour must also be opaque, because
        /// Color.FromArgb with three parts sets alpha to 255.
        /// </summary>
        private static void SameColor(int r, int g, int b, XLColor color)
        {
            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), color.Color.ToArgb());
        }

        [Fact]
        public void OutputCopiesPagesWritesTextAndLogs()
        {
            using (var run = new ProgramRun(Template()))
            {
                // NextExcel copies the template into a new page named P1, and NextExcelName names
                // the page to copy from, Template. The unknown command does not stop the run, and
                // DeleteExcel leaves only the two new pages.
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
                    // The &vbLf in the command becomes a real newline and turns on wrapping, while
                    // one-line text gets shrink to fit instead.
                    Assert.Equal("first\nsecond", p1.Cell(2, 3).GetString());
                    Assert.True(p1.Cell(2, 3).Style.Alignment.WrapText);
                    Assert.Equal("Hello", p1.Cell(1, 1).GetString());
                    Assert.True(p1.Cell(1, 1).Style.Alignment.ShrinkToFit);
                    Assert.Equal("single", saved.Worksheet("P2").Cell(4, 2).GetString());
                    Assert.Equal("tpl", saved.Worksheet("P2").Cell(1, 1).GetString());
                }
                // Each page is logged by name as it is made. After the run, each is logged by
                // index, name and the first text written on it, which is why P1 shows first and
                // second rather than Hello.
                Assert.Contains("=Output\n  Path=" + run.BookPath + "\n  Sheetname=P1\n  Sheetname=P2\n"
                    + "After Output\n1,P1,first\nsecond\n2,P2,single\n", log);
                Assert.EndsWith(" Process Completed\n", log);
            }
        }
        [Fact]
        public void OutputReplacesWholeTextsFromTheNameTable()
        {
            using (var run = new ProgramRun(Template()))
            {
                // The name table is read from the run folder: column A holds the text to find and
                // column B its replacement.
                string table = System.IO.Path.Combine(run.Folder, "名前置換.xlsx");
                using (var names = new XLWorkbook())
                {
                    var sheet = names.AddWorksheet("Names");
                    sheet.Cell(1, 1).Value = "Taro";
                    sheet.Cell(1, 2).Value = "太郎";
                    sheet.Cell(2, 1).Value = "Jiro";
                    sheet.Cell(2, 2).Value = "次郎";
                    names.SaveAs(table);
                }
                string[] commands = { "SetExcelData,1,1,Taro", "SetExcelData,1,2,Taro Jiro" };
                run.Run("Output", commands);
                using (var saved = run.Saved())
                {
                    Assert.Equal("太郎", saved.Worksheet(1).Cell(1, 1).GetString());
                    // Only a whole cell equal to a name is replaced; text holding names among
                    // other words stays as written.
                    Assert.Equal("Taro Jiro", saved.Worksheet(1).Cell(1, 2).GetString());
                }
                // With the table file gone, the same commands run with no replacement.
                System.IO.File.Delete(table);
                run.Run("Output", commands);
                using (var saved = run.Saved())
                {
                    Assert.Equal("Taro", saved.Worksheet(1).Cell(1, 1).GetString());
                }
            }
        }

        [Fact]
        public void OutputDrawsBorders()
        {
            using (var run = new ProgramRun(Template()))
            {
                // Width and colour commands set the style for later line commands. The unknown
                // width xlNoSuchWidth keeps xlThick, so the range line still comes out thick, now
                // in blue from the RGB form.
                run.Run("Output",
                    "ExcelLineWidth,xlThick",
                    "ExcelLineColor,255",
                    "SetExcelLine,2,2,L,1",
                    "ExcelLineWidth,xlNoSuchWidth",
                    "ExcelLineColorRGB,0,0,255",
                    "SetExcelRangeLine,3,2,4,3,B,1",
                    "ExcelLineWidth,xlHairline",
                    "SetExcelLine,5,5,D,1");
                using (var saved = run.Saved())
                {
                    var sheet = saved.Worksheet("Template");
                    var left = sheet.Cell(2, 2).Style.Border;
                    Assert.Equal(XLBorderStyleValues.Thick, left.LeftBorder);
                    SameColor(255, 0, 0, left.LeftBorderColor);
                    // Side B on the range 3,2 to 4,3 puts the border on its lower row, checked
                    // here at its last cell.
                    var bottom = sheet.Cell(4, 3).Style.Border;
                    Assert.Equal(XLBorderStyleValues.Thick, bottom.BottomBorder);
                    SameColor(0, 0, 255, bottom.BottomBorderColor);
                    // Side D draws only the down diagonal, at the width set last, xlHairline.
                    var diagonal = sheet.Cell(5, 5).Style.Border;
                    Assert.Equal(XLBorderStyleValues.Hair, diagonal.DiagonalBorder);
                    Assert.True(diagonal.DiagonalDown);
                    Assert.False(diagonal.DiagonalUp);
                }
            }
        }

        [Fact]
        public void OutputSizesCopiesMovesAndDeletesColumnsAndRows()
        {
            var book = new XLWorkbook();
            var template = book.AddWorksheet("Template");
            foreach (string name in new[] { "A", "B", "C", "D", "E" })
            {
                template.Cell(name + "1").Value = name + "1";
            }
            template.Row(1).Style.Font.Bold = true;
            using (var run = new ProgramRun(book))
            {
                run.Run("Output",
                    "NextExcel,Move42", "MoveExcelColumn,4,2", "SetExcelData,9,9,p",
                    "NextExcel,Move14", "MoveExcelColumn,1,4", "SetExcelData,9,9,p",
                    "NextExcel,Delete", "CopyExcelColumn,1,6", "DeleteExcelColumn,2", "DeleteExcelColumns,2,3",
                    "SetExcelData,9,9,p",
                    "NextExcel,Sizes", "SetExcelWidth,1,2,20", "SetExcelWidth,3,3,0", "SetExcelHeight,2,3,30",
                    "SetExcelRowCopy,1,4,5", "SetExcelData,9,9,p",
                    "DeleteExcel");
                using (var saved = run.Saved())
                {
                    // Joins columns 1 to 6 of row 1 with spaces, so blank cells at the end show as
                    // trailing spaces.
                    string Row1(string sheet) => string.Join(" ", Enumerable.Range(1, 6).Select(c => saved.Worksheet(sheet).Cell(1, c).GetString()));
                    // Moving column 4 to 2 puts D before B. Moving column 1 to 4 puts A before D,
                    // and A then sits third once the gap closes.
                    Assert.Equal("A1 D1 B1 C1 E1 ", Row1("Move42"));
                    Assert.Equal("B1 C1 A1 D1 E1 ", Row1("Move14"));
                    // Copying column A to F gives A B C D E A; deleting column 2 gives A C D E A;
                    // deleting columns 2 to 3 leaves A E A.
                    Assert.Equal("A1 E1 A1   ", Row1("Delete"));
                    var sizes = saved.Worksheet("Sizes");
                    // The 1,2 width command reaches column 2. Width 0 on the 3,3 range hides
                    // column 3 and leaves column 4 shown.
                    Assert.Equal(20, sizes.Column(2).Width, 1);
                    Assert.True(sizes.Column(3).IsHidden);
                    Assert.False(sizes.Column(4).IsHidden);
                    Assert.Equal(30, sizes.Row(3).Height, 1);
                    // Copying row 1 with end row 5 carries its bold style to row 5 and no further.
                    Assert.True(sizes.Row(5).Style.Font.Bold);
                    Assert.False(sizes.Row(6).Style.Font.Bold);
                }
            }
        }

        [Fact]
        public void OutputSetsFontsAlignmentAndMerge()
        {
            using (var run = new ProgramRun(Template()))
            {
                // Range commands take start row, start column, end row and end column. The unknown
                // alignment code XYZ is checked below to leave the cell like an untouched one.
                run.Run("Output",
                    "SetExcelFontName,1,1,2,2,Arial",
                    "SetExcelFontSize,1,1,1,1,20",
                    "SetExcelAlignment,1,1,1,2,RGT",
                    "SetExcelAlignment,1,1,1,1,TOP",
                    "SetExcelAlignment,2,1,2,1,XYZ",
                    "SetExcelMerge,3,1,3,3");
                using (var saved = run.Saved())
                {
                    var sheet = saved.Worksheet("Template");
                    Assert.Equal("Arial", sheet.Cell(2, 2).Style.Font.FontName);
                    Assert.Equal(20, sheet.Cell(1, 1).Style.Font.FontSize);
                    Assert.Equal(XLAlignmentHorizontalValues.Right, sheet.Cell(1, 2).Style.Alignment.Horizontal);
                    Assert.Equal(XLAlignmentVerticalValues.Top, sheet.Cell(1, 1).Style.Alignment.Vertical);
                    var unknown = sheet.Cell(2, 1).Style.Alignment;
                    var untouched = sheet.Cell(6, 6).Style.Alignment;
                    Assert.Equal(untouched.Horizontal, unknown.Horizontal);
                    Assert.Equal(untouched.Vertical, unknown.Vertical);
                    // The merge over row 3, columns 1 to 3, must be the only merged range, A3:C3.
                    Assert.Equal("A3:C3", sheet.MergedRanges.Single().RangeAddress.ToString());
                }
            }
        }

        [Fact]
        public void OutputSetsFillAndFontColours()
        {
            using (var run = new ProgramRun(Template()))
            {
                // Plain forms take one colour integer, RGB forms take red, green and blue, and
                // Range forms first take the corner cells; each range is checked at its far
                // corner.
                run.Run("Output",
                    "SetExcelColor,1,1,255",
                    "SetExcelColorRange,2,1,2,2,16711680",
                    "SetExcelColorRGB,3,1,0,255,0",
                    "SetExcelColorRangeRGB,4,1,4,2,1,2,3",
                    "SetExcelFontColor,1,1,16711680",
                    "SetExcelFontColorRange,2,1,2,2,255",
                    "SetExcelFontColorRGB,3,1,4,5,6",
                    "SetExcelFontColorRangeRGB,4,1,4,2,7,8,9");
                using (var saved = run.Saved())
                {
                    var sheet = saved.Worksheet("Template");
                    SameColor(255, 0, 0, sheet.Cell(1, 1).Style.Fill.BackgroundColor);
                    SameColor(0, 0, 255, sheet.Cell(2, 2).Style.Fill.BackgroundColor);
                    SameColor(0, 255, 0, sheet.Cell(3, 1).Style.Fill.BackgroundColor);
                    SameColor(1, 2, 3, sheet.Cell(4, 2).Style.Fill.BackgroundColor);
                    SameColor(0, 0, 255, sheet.Cell(1, 1).Style.Font.FontColor);
                    SameColor(255, 0, 0, sheet.Cell(2, 2).Style.Font.FontColor);
                    SameColor(4, 5, 6, sheet.Cell(3, 1).Style.Font.FontColor);
                    SameColor(7, 8, 9, sheet.Cell(4, 2).Style.Font.FontColor);
                }
            }
        }

        [Fact]
        public void OutputLogsEveryOneOfAHundredPagesWithNonStop()
        {
            var commands = new List<string>();
            for (int page = 1; page <= 100; page++)
            {
                commands.Add("NextExcel,P" + page);
                commands.Add("SetExcelData,1,1,v" + page);
            }
            commands.Add("DeleteExcelName,Template");
            using (var run = new ProgramRun(Template()))
            {
                // With the NonStop option the log still lists all hundred pages and ends with
                // completion. Page numbers in the log are not padded, as 1 and 100 show.
                string log = run.Run("Output,NonStop", commands.ToArray());
                Assert.Contains("=Output\n", log);
                Assert.Contains("  Sheetname=P100\nAfter Output\n1,P1,v1\n", log);
                Assert.Contains("\n100,P100,v100\n", log);
                Assert.EndsWith(" Process Completed\n", log);
            }
        }
    }
}
