/*
 * Drives a spreadsheet in one of two modes chosen by a settings file beside the executable, doing
 * all its work inside the form's constructor. In Input mode it dumps each worksheet's cell text
 * into a CSV of Count, Sheet, Range and Value lines. In Output mode it reads a CSV of commands
 * that copy, delete and fill sheets and set borders, colours, fonts, widths and merges, then saves
 * the workbook over the same path. Output cell text first passes through a lookup table loaded
 * from a name table workbook when that file exists. A log file records the settings, each sheet
 * touched and, after output, the first cell filled on each page.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ExcelExecute
{
    public class Form1 : Form
    {
        /// <summary>
        /// Number of rows of NameConvertTable in use; reset to zero by SetNameConvertTable, so it
        /// stays zero and NameConvert returns its input unchanged when no name table file exists.
        /// </summary>
        public int nNameConvertTable;
        /// <summary>
        /// Lookup table of pairs, column 0 holding the text to match and column 1 its replacement;
        /// it starts with 99 rows and SetNameConvertTable doubles it when full. nNameConvertTable
        /// counts the rows in use.
        /// </summary>
        public string[,] NameConvertTable = new string[99, 2];
        /// <summary>
        /// Workbook reopened by the constructor after output to log the filled cells; ExcelOutput
        /// and ExcelInput work on workbooks of their own.
        /// </summary>
        public ClosedXML.Excel.XLWorkbook workbook;
        /// <summary>
        /// Count of pages written by the last ExcelOutput run: one per NextExcel or NextExcelName
        /// line, or one when data goes straight to the first sheet.
        /// </summary>
        public int pageOut;

        /// <summary>
        /// Upper bound on sheets dumped in Input mode; a settings value of zero or less disables
        /// the cap.
        /// </summary>
        private int MaxSheet = 9999;
        /// <summary>
        /// Folder of the executable; the settings, CSV, log and name table files are all resolved
        /// against it.
        /// </summary>
        public string dirpath = Application.StartupPath;
        /// <summary>
        /// Row of the first cell filled on each page, indexed by page number minus one; zero means
        /// the page got no data. Only the first 100 pages are tracked.
        /// </summary>
        public int[] pageRow = new int[100];
        /// <summary>
        /// Column paired with pageRow for the same page.
        /// </summary>
        public int[] pageCol = new int[100];
        private string ExcelPath;
        private string ProcessName;

        /// <summary>
        /// Log kept open for the whole run; the constructor opens it, GetConfiguration writes its
        /// header, and it is closed at the end of the constructor.
        /// </summary>
        StreamWriter logfile;
        public bool nonstop;

        private System.ComponentModel.IContainer components;

        public Form1()
        {
            // Makes the executable's folder the working directory, so relative paths resolve there
            // too.
            System.IO.Directory.SetCurrentDirectory(dirpath);
            string logpath = dirpath + "\\ExcelExecute.log";

            InitializeComponent();

            // Overwrites any log from an earlier run; the settings and CSV readers use the same
            // default encoding.
            logfile = new System.IO.StreamWriter(logpath, false, System.Text.Encoding.Default);
            // Must run after the log is created, because it writes the header and run mode to it,
            // and before the mode test below, because it sets ProcessName and ExcelPath.
            GetConfiguration();
            // Closing and reopening in append mode flushes the header to disk before the long
            // workbook work begins; from then on each line is flushed as written, so an exception
            // that ends the run loses none.
            logfile.Close();
            logfile = new System.IO.StreamWriter(logpath, true, System.Text.Encoding.Default);
            logfile.AutoFlush = true;

            // Any setting other than Output, including Input, takes the Input branch.
            if (ProcessName == "Output")
            {
                ExcelOutput();
                // Runs the log pass only when at least one page was written.
                if (pageOut > 0)
                {
                    // Reopens the saved file so the log shows what was stored on disk.
                    workbook = new ClosedXML.Excel.XLWorkbook(ExcelPath);
                    logfile.WriteLine("After Output");
                    int sheetNo = 0;
                    // Pairs sheets in workbook order with page numbers 1 to pageOut; sheets past
                    // pageOut are skipped.
                    foreach (ClosedXML.Excel.IXLWorksheet sheet in workbook.Worksheets)
                    {
                        // Also stops at 100 sheets, the size of pageRow.
                        if (sheetNo < pageRow.Length && sheetNo < pageOut)
                        {
                            // Logs the first cell filled on each sheet, e.g. the value at
                            // pageRow[0], pageCol[0] for the first sheet; a page given no data
                            // logs an empty value.
                            string val = pageRow[sheetNo] == 0 ? ""
                                : sheet.Cell(pageRow[sheetNo], pageCol[sheetNo]).GetString();
                            sheetNo += 1;
                            logfile.WriteLine(sheetNo.ToString() + "," + sheet.Name + "," + val);
                        }
                    }
                    // Disposes the reopened workbook held in the field.
                    CloseExcel();
                }
            }
            else
            {
                ExcelInput();
            }
            // Reached only if no exception ended the run earlier.
            logfile.WriteLine(DateTime.Now.ToString() + " Process Completed");

            logfile.Close();
        }

        /// <summary>
        /// Reads a two-line settings file: the first line is the mode optionally followed by a
        /// comma and one option, and the second is the workbook path. For Input the option caps the
        /// sheet count, e.g. "Input,3" dumps at most three sheets. For Output only the word NonStop
        /// is recognised, and it sets nonstop. A non-numeric Input option makes Convert.ToInt32
        /// throw, which ends the run.
        /// </summary>
        private void GetConfiguration()
        {
            var starttime = DateTime.Now.ToString();
            System.IO.StreamReader cfgfile = new System.IO.StreamReader(dirpath + "\\ExcelExecute.cfg", System.Text.Encoding.Default);

            // Splits only the first line; any fields after the second are ignored.
            string[] values = cfgfile.ReadLine().Split(',');

            ProcessName = values[0];

            logfile.WriteLine(starttime + " ExcelExecute Version 2020/10/22=" + ProcessName);
            if (values.Length > 1)
            {
                if (ProcessName == "Input")
                {
                    MaxSheet = Convert.ToInt32(values[1]);
                }
                if (ProcessName == "Output")
                {
                    if (values[1] == "NonStop")
                    {
                        nonstop = true;
                    }
                }
            }
            // The second line is taken whole as the path, so it may contain commas.
            ExcelPath = cfgfile.ReadLine();
            cfgfile.Close();
            logfile.WriteLine("  Path=" + ExcelPath);
        }

        /// <summary>
        /// Replays the command CSV against the workbook at ExcelPath. Each line's first field names
        /// a command and the later fields are its arguments. Border width and colour set by
        /// ExcelLineWidth and ExcelLineColor lines persist for all later lines, across sheets,
        /// until changed. A bad number in any field makes Convert throw and ends the run before the
        /// save, so the workbook file is left as it was.
        /// </summary>
        private void ExcelOutput()
        {
            string OutputCsvPath = dirpath + "\\ExcelExecute.csv";

            System.IO.StreamReader csvfile = new System.IO.StreamReader(OutputCsvPath, System.Text.Encoding.Default);
            string[] values;

            // Holds the name of the workbook's first sheet once it is opened; that sheet serves as
            // the template for NextExcel and the target of DeleteExcel.
            var defblank = "";
            // Border defaults are a thin black line until an ExcelLineWidth or ExcelLineColor
            // command changes them.
            ClosedXML.Excel.XLBorderStyleValues linewidth = ClosedXML.Excel.XLBorderStyleValues.Thin;
            ClosedXML.Excel.XLColor linecolor = ClosedXML.Excel.XLColor.Black;
            ClosedXML.Excel.XLColor fontcolor = ClosedXML.Excel.XLColor.Black;
            ClosedXML.Excel.XLColor bkcolor = ClosedXML.Excel.XLColor.White;
            // Set on the library-wide default style before the workbook is opened, and below on
            // the workbook's own style as well.
            ClosedXML.Excel.XLWorkbook.DefaultStyle.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
            // SetNameConvertTable reads the name table through an 汎用印刷.Excel of its own.
            SetNameConvertTable();
            ClosedXML.Excel.XLWorkbook workbook = new ClosedXML.Excel.XLWorkbook(ExcelPath);
            workbook.Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
            ClosedXML.Excel.IXLWorksheet sheet = workbook.Worksheets.Worksheet(1);
            defblank = sheet.Name;
            // Counts SetExcelData lines on the current sheet, so that only the first one is
            // recorded in pageRow and pageCol.
            int valueset = 0;
            pageOut = 0;
            // Peek returns -1 at the end of the file, so every line is processed, including a last
            // line with no newline.
            while (csvfile.Peek() != -1)
            {
                values = csvfile.ReadLine().Split(',');

                #region Excelシートの操作

                if (values[0] == "NextExcelName")
                {
                    // Copies the sheet named in field 3 to a new sheet named in field 1 and makes
                    // the copy the target of later commands.
                    sheet = workbook.Worksheet(values[3]).CopyTo(values[1]);
                    logfile.WriteLine("  Sheetname=" + values[1]);
                    valueset = 0;
                    pageOut += 1;
                }
                else if (values[0] == "NextExcel")
                {
                    // Like NextExcelName, but always copies the first sheet captured at the start,
                    // even after earlier pages were added.
                    sheet = workbook.Worksheet(defblank).CopyTo(values[1]);
                    logfile.WriteLine("  Sheetname=" + values[1]);
                    valueset = 0;
                    pageOut += 1;
                }
                else if (values[0] == "DeleteExcelName")
                {
                    // Deletes by name; the current target sheet is not changed, so later cell
                    // commands should follow a NextExcel line.
                    workbook.Worksheet(values[1]).Delete();
                }
                else if (values[0] == "DeleteExcel")
                {
                    // Deletes the template sheet by the name captured at the start, so NextExcel
                    // must not come after this line.
                    workbook.Worksheet(defblank).Delete();
                }
                #endregion

                #region Excelセルの操作

                else if (values[0] == "SetExcelData")
                {
                    // Data written before any NextExcel line goes to the first sheet, which is
                    // then counted as page 1.
                    if (pageOut == 0)
                    {
                        pageOut = 1;
                    }
                    int ra = Convert.ToInt32(values[1]);
                    int ca = Convert.ToInt32(values[2]);
                    // Records only the first cell set on each sheet; sheets past the 100th are not
                    // tracked.
                    if (valueset == 0 && pageOut <= pageRow.Length)
                    {
                        pageRow[pageOut - 1] = ra;
                        pageCol[pageOut - 1] = ca;
                    }
                    valueset += 1;
                    // Cell text must not contain commas, since only field 3 is used and anything
                    // after a comma in it is dropped. The &vbLf marker, written by ExcelInput for
                    // a line break, turns on wrapping; other text is shrunk to fit instead.
                    if (values[3].Contains("&vbLf"))
                    {
                        sheet.Cell(ra, ca).Style.Alignment.WrapText = true;
                    }
                    else
                    {
                        sheet.Cell(ra, ca).Style.Alignment.ShrinkToFit = true;
                    }
                    var strng = values[3].Replace("&vbLf", "\n");
                    // The replacement applies to the whole cell text after line breaks are
                    // restored, so only an exact full match in column A of the name table is
                    // replaced.
                    strng = NameConvert(strng);
                    sheet.Cell(ra, ca).SetValue(strng);
                }
                else if (values[0] == "SetExcelLine")
                {
                    int ra = Convert.ToInt32(values[1]);
                    int ca = Convert.ToInt32(values[2]);
                    int wid = Convert.ToInt32(values[4]);
                    // Side codes are L, R, T and B for the four edges, and D and U for the down
                    // and up diagonals, drawn with the current width and colour. Any other code
                    // does nothing.
                    if (values[3] == "L")
                    {
                        sheet.Cell(ra, ca).Style.Border.LeftBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.LeftBorderColor = linecolor;
                    }
                    else if (values[3] == "R")
                    {
                        sheet.Cell(ra, ca).Style.Border.RightBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.RightBorderColor = linecolor;
                    }
                    else if (values[3] == "T")
                    {
                        sheet.Cell(ra, ca).Style.Border.TopBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.TopBorderColor = linecolor;
                    }
                    else if (values[3] == "B")
                    {
                        sheet.Cell(ra, ca).Style.Border.BottomBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.BottomBorderColor = linecolor;
                    }
                    else if (values[3] == "D")
                    {
                        sheet.Cell(ra, ca).Style.Border.DiagonalBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.DiagonalDown = true;
                        sheet.Cell(ra, ca).Style.Border.DiagonalBorderColor = linecolor;
                    }
                    else if (values[3] == "U")
                    {
                        sheet.Cell(ra, ca).Style.Border.DiagonalBorder = linewidth;
                        sheet.Cell(ra, ca).Style.Border.DiagonalUp = true;
                        sheet.Cell(ra, ca).Style.Border.DiagonalBorderColor = linecolor;
                    }
                }
                else if (values[0] == "SetExcelRangeLine")
                {
                    // Fields 1 to 4 are first row, first column, last row and last column; field 5
                    // is the side code as in SetExcelLine.
                    int ra = Convert.ToInt32(values[1]);
                    int ca = Convert.ToInt32(values[2]);
                    int rb = Convert.ToInt32(values[3]);
                    int cb = Convert.ToInt32(values[4]);
                    int wid = Convert.ToInt32(values[6]);
                    if (values[5] == "L")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.LeftBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.LeftBorderColor = linecolor;
                    }
                    else if (values[5] == "R")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.RightBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.RightBorderColor = linecolor;
                    }
                    else if (values[5] == "T")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.TopBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.TopBorderColor = linecolor;
                    }
                    else if (values[5] == "B")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.BottomBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.BottomBorderColor = linecolor;
                    }
                    else if (values[5] == "D")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalDown = true;
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalBorderColor = linecolor;
                    }
                    else if (values[5] == "U")
                    {
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalBorder = linewidth;
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalUp = true;
                        sheet.Range(ra, ca, rb, cb).Style.Border.DiagonalBorderColor = linecolor;
                    }
                }
                else if (values[0] == "ExcelLineWidth")
                {
                    // Names other than these four leave the current width unchanged.
                    if (values[1] == "xlThick")
                    {
                        linewidth = ClosedXML.Excel.XLBorderStyleValues.Thick;
                    }
                    else if (values[1] == "xlMedium")
                    {
                        linewidth = ClosedXML.Excel.XLBorderStyleValues.Medium;
                    }
                    else if (values[1] == "xlThin")
                    {
                        linewidth = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    }
                    else if (values[1] == "xlHairline")
                    {
                        linewidth = ClosedXML.Excel.XLBorderStyleValues.Hair;
                    }
                }
                else if (values[0] == "ExcelLineColor")
                {
                    // Takes a packed integer colour; see StoC for how it is split.
                    linecolor = StoC(values[1]);
                }
                else if (values[0] == "ExcelLineColorRGB")
                {
                    int r = Convert.ToInt32(values[1]);
                    int g = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    // Fields 1 to 3 are red, green and blue, each expected in 0 to 255.
                    linecolor = ClosedXML.Excel.XLColor.FromArgb(r, g, b);
                }
                else if (values[0] == "SetExcelWidth")
                {
                    int c = Convert.ToInt32(values[1]);
                    int d = Convert.ToInt32(values[2]);
                    float w = Convert.ToSingle(values[3]);
                    // A width of zero or less hides columns c through d instead of sizing them.
                    if (w > 0)
                    {
                        sheet.Columns(c, d).Width = w;
                    }
                    else
                    {
                        sheet.Columns(c, d).Hide();
                    }
                }
                else if (values[0] == "CopyExcelColumn")
                {
                    int c = Convert.ToInt32(values[1]);
                    int d = Convert.ToInt32(values[2]);
                    // Copies column c onto column d of the same sheet, replacing d.
                    sheet.Column(c).CopyTo(sheet.Column(d));
                }
                else if (values[0] == "MoveExcelColumn")
                {
                    int c = Convert.ToInt32(values[1]);
                    int d = Convert.ToInt32(values[2]);
                    // A new column d shifts the columns from d on one place right, so the source
                    // sits at c+1 when c lies past d; it is copied into column d, then deleted.
                    sheet.Column(d).InsertColumnsBefore(1);
                    // Worked case c=5, d=2: the insert moves column 5 to 6, which is copied into
                    // the new column 2 and then deleted, so the rest end up shifted right by one.
                    // With c=2, d=5 column 2 is unaffected by the insert; it is copied into column
                    // 5, and deleting column 2 then leaves the copy in column 4.
                    sheet.Column(c > d ? c + 1 : c).CopyTo(sheet.Column(d));
                    if (c > d)
                    {
                        sheet.Column(c + 1).Delete();
                    }
                    else
                    {
                        sheet.Column(c).Delete();
                    }
                }
                else if (values[0] == "DeleteExcelColumns")
                {
                    int c = Convert.ToInt32(values[1]);
                    int d = Convert.ToInt32(values[2]);
                    sheet.Columns(c, d).Delete();
                }
                else if (values[0] == "DeleteExcelColumn")
                {
                    int c = Convert.ToInt32(values[1]);
                    sheet.Column(c).Delete();
                }
                else if (values[0] == "SetExcelHeight")
                {
                    int a = Convert.ToInt32(values[1]);
                    int b = Convert.ToInt32(values[2]);
                    float h = Convert.ToSingle(values[3]);
                    sheet.Rows(a, b).Height = h;
                }
                else if (values[0] == "SetExcelFontName")
                {
                    // Range fields are first row, first column, last row and last column, the
                    // order used by the range commands below as well.
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    sheet.Range(a, c, b, d).Style.Font.FontName = values[5];
                }
                else if (values[0] == "SetExcelFontSize")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    float fs = Convert.ToSingle(values[5]);
                    sheet.Range(a, c, b, d).Style.Font.FontSize = fs;
                }
                else if (values[0] == "SetExcelAlignment")
                {
                    int r = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    // Codes LFT, RGT and CNT set horizontal alignment and TOP, BTM and MID
                    // vertical; each line sets one, so two lines are needed for both axes.
                    if (values[5] == "LFT")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    }
                    if (values[5] == "RGT")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Right;
                    }
                    if (values[5] == "CNT")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
                    }
                    if (values[5] == "TOP")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Top;
                    }
                    if (values[5] == "BTM")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Bottom;
                    }
                    if (values[5] == "MID")
                    {
                        sheet.Range(r, c, b, d).Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    }
                }
                else if (values[0] == "SetExcelMerge")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    sheet.Range(a, c, b, d).Merge();
                }
                else if (values[0] == "SetExcelColorRange")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    // The colour is a packed integer decoded by StoC; the RGB variants below take
                    // three separate channel fields instead.
                    bkcolor = StoC(values[5]);
                    sheet.Range(a, c, b, d).Style.Fill.BackgroundColor = bkcolor;
                }
                else if (values[0] == "SetExcelColor")
                {
                    int r = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    bkcolor = StoC(values[3]);
                    sheet.Cell(r, c).Style.Fill.BackgroundColor = bkcolor;
                }
                else if (values[0] == "SetExcelColorRangeRGB")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    int r = Convert.ToInt32(values[5]);
                    int g = Convert.ToInt32(values[6]);
                    int bl = Convert.ToInt32(values[7]);
                    bkcolor = ClosedXML.Excel.XLColor.FromArgb(r, g, bl);
                    sheet.Range(a, c, b, d).Style.Fill.BackgroundColor = bkcolor;
                }
                else if (values[0] == "SetExcelColorRGB")
                {
                    int r = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    // Fields 1 and 2 give the cell; fields 3 to 5 give red, green and blue.
                    int rr = Convert.ToInt32(values[3]);
                    int g = Convert.ToInt32(values[4]);
                    int b = Convert.ToInt32(values[5]);
                    bkcolor = ClosedXML.Excel.XLColor.FromArgb(rr, g, b);
                    sheet.Cell(r, c).Style.Fill.BackgroundColor = bkcolor;
                }
                else if (values[0] == "SetExcelFontColor")
                {
                    int r = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    fontcolor = StoC(values[3]);
                    sheet.Cell(r, c).Style.Font.FontColor = fontcolor;
                }
                else if (values[0] == "SetExcelFontColorRange")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    fontcolor = StoC(values[5]);
                    sheet.Range(a, c, b, d).Style.Font.FontColor = fontcolor;
                }
                else if (values[0] == "SetExcelFontColorRGB")
                {
                    int r = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int rr = Convert.ToInt32(values[3]);
                    int g = Convert.ToInt32(values[4]);
                    int b = Convert.ToInt32(values[5]);
                    fontcolor = ClosedXML.Excel.XLColor.FromArgb(rr, g, b);
                    sheet.Cell(r, c).Style.Font.FontColor = fontcolor;
                }
                else if (values[0] == "SetExcelFontColorRangeRGB")
                {
                    int a = Convert.ToInt32(values[1]);
                    int c = Convert.ToInt32(values[2]);
                    int b = Convert.ToInt32(values[3]);
                    int d = Convert.ToInt32(values[4]);
                    int r = Convert.ToInt32(values[5]);
                    int g = Convert.ToInt32(values[6]);
                    int bl = Convert.ToInt32(values[7]);
                    fontcolor = ClosedXML.Excel.XLColor.FromArgb(r, g, bl);
                    sheet.Range(a, c, b, d).Style.Font.FontColor = fontcolor;
                }
                else if (values[0] == "SetExcelRowCopy")
                {
                    // Copies the style of row trow onto rows brow through endrow inclusive; values
                    // are not copied, and nothing happens when brow is greater than endrow.
                    int trow = Convert.ToInt32(values[1]);
                    int brow = Convert.ToInt32(values[2]);
                    int endrow = Convert.ToInt32(values[3]);
                    for (int sheetrow = brow; sheetrow <= endrow; sheetrow++)
                    {
                        sheet.Row(sheetrow).Style = sheet.Row(trow).Style;
                    }
                }
                #endregion
            }
            // Saves over ExcelPath itself, so the template and any deleted sheets are lost from
            // that file.
            workbook.Save();
            workbook.Dispose();
            csvfile.Close();
        }

        /// <summary>
        /// Fills the table from the first sheet's columns A and B, stopping at the first row whose
        /// column A is empty, doubling the table's rows whenever it is full.
        /// </summary>
        public void SetNameConvertTable()
        {
            // Resetting the count first means a reload replaces earlier entries instead of adding
            // to them.
            nNameConvertTable = 0;
            if (System.IO.File.Exists(dirpath + "\\名前置換.xlsx"))
            {
                // Rows are read from row 1 with no header row; column B may be empty, which maps a
                // name to empty text.
                var excel = new 汎用印刷.Excel();
                excel.OpenInput(dirpath + "\\名前置換.xlsx");
                int r = 1;
                while (true)
                {
                    var nm = excel.GetCellData(r, 1);
                    if (nm == "")
                    {
                        break;
                    }
                    // Grows by doubling, e.g. 99 rows become 198 and then 396. Array.Copy treats
                    // both arrays as flat row-major sequences, and since the column count of 2 is
                    // unchanged each pair lands in the same row.
                    if (nNameConvertTable == NameConvertTable.GetLength(0))
                    {
                        var grown = new string[nNameConvertTable * 2, 2];
                        Array.Copy(NameConvertTable, grown, NameConvertTable.Length);
                        NameConvertTable = grown;
                    }
                    NameConvertTable[nNameConvertTable, 0] = nm;
                    NameConvertTable[nNameConvertTable, 1] = excel.GetCellData(r, 2);
                    nNameConvertTable += 1;
                    r += 1;
                }
                excel.CloseExcel();
            }
        }
        /// <summary>
        /// Returns the replacement of the first row whose column A equals f exactly, case included;
        /// f is returned unchanged when no row matches, so later duplicates of a name have no
        /// effect.
        /// </summary>
        public string NameConvert(string f)
        {
            for (int t = 0; t < nNameConvertTable; t++)
            {
                if (f == NameConvertTable[t, 0])
                {
                    return NameConvertTable[t, 1];
                }
            }
            return f;
        }

        /// <summary>
        /// Replaces the workbook field without disposing the one it held.
        /// </summary>
        public void OpenInput(string Path)
        {
            workbook = new ClosedXML.Excel.XLWorkbook(Path);
        }

        public void CloseExcel()
        {
            // Disposes the workbook held in the field, the one opened by OpenInput or by the
            // constructor's log pass.
            workbook.Dispose();
        }

        public string GetCellData(int r, int c)
        {
            // Always reads from the first worksheet of the workbook loaded into the field, so
            // OpenInput must run first. The result is the cell's formatted text, which is empty
            // for a blank cell.
            return workbook.Worksheets.Worksheet(1).Cell(r, c).GetString();
        }

        /// <summary>
        /// Splits a packed integer into bytes, red low, green middle and blue high. For example 255
        /// gives red 255, 65280 gives green 255 and 16711680 gives blue 255. A negative value is
        /// negated first, and anything above the low three bytes is dropped.
        /// </summary>
        private ClosedXML.Excel.XLColor StoC(string c)
        {
            int n = Convert.ToInt32(c);
            if (n < 0)
            {
                n = -n;
            }
            int red = n % 256; n >>= 8;
            int green = n % 256;
            // Shifts by eight once more, so blue comes from bits 16 to 23 of the original value.
            int blue = (n >> 8) % 256;
            return ClosedXML.Excel.XLColor.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Dumps the workbook at ExcelPath into the CSV that ExcelOutput reads, overwriting it. The
        /// format is a Count line, then for each sheet a Sheet line, a Range line of first row,
        /// first column, last row and last column, and one Value line per row. Line breaks inside
        /// cells become &amp;vbLf, the marker ExcelOutput turns back into line breaks.
        /// </summary>
        private void ExcelInput()
        {
            System.IO.StreamWriter csvfile = new System.IO.StreamWriter(dirpath + "\\ExcelExecute.csv", false, System.Text.Encoding.Default);

            ClosedXML.Excel.XLWorkbook workbook = new ClosedXML.Excel.XLWorkbook(ExcelPath);
            int SheetCount = workbook.Worksheets.Count;
            // A cap of zero or less, or one at least the sheet count, leaves the count as is. For
            // example a cap of 3 on a five-sheet workbook writes Count=3 and dumps only the first
            // three sheets.
            if (0 < MaxSheet && MaxSheet < SheetCount)
            {
                SheetCount = MaxSheet;
            }
            csvfile.WriteLine("Count=" + SheetCount.ToString());
            int firstRow;
            int lastRow;
            int firstCol;
            int lastCol;
            int sheetno = 0;
            foreach (ClosedXML.Excel.IXLWorksheet sheet in workbook.Worksheets)
            {
                sheetno += 1;
                // Uses the same test as the Count line, so the number of Sheet blocks written
                // matches the Count written.
                if (0 < MaxSheet && sheetno > MaxSheet)
                {
                    break;
                }
                csvfile.WriteLine("Sheet=" + sheet.Name);
                logfile.WriteLine("  Sheet=" + sheet.Name);
                // RangeUsed returns null for an empty sheet, which is dumped as Range=1,1,0,0 with
                // no Value lines.
                ClosedXML.Excel.IXLRange usedRange = sheet.RangeUsed();
                // Rows and columns are always dumped from 1 up to the used range's last row and
                // last column, so a used range that starts below row 1 or past column A is whole.
                firstRow = 1;
                lastRow = usedRange == null ? 0 : usedRange.RangeAddress.LastAddress.RowNumber;
                firstCol = 1;
                lastCol = usedRange == null ? 0 : usedRange.RangeAddress.LastAddress.ColumnNumber;
                logfile.WriteLine("  Range=" + firstRow.ToString() + "," + firstCol.ToString() + "," + lastRow.ToString() + "," + lastCol.ToString());
                csvfile.WriteLine("Range=" + firstRow.ToString() + "," + firstCol.ToString() + "," + lastRow.ToString() + "," + lastCol.ToString());

                // Slot 0 holds the row number and slots 1 to lastCol hold the cells, e.g.
                // "Value=3,a,b" for row 3 with two columns.
                string[] rowValues = new string[lastCol + 1];
                {
                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        rowValues[0] = row.ToString();
                        for (int col = firstCol; col <= lastCol; col++)
                        {
                            // Cells are written as plain text joined by commas, so a comma inside
                            // a cell shifts the fields that follow it in the line.
                            rowValues[col] = sheet.Cell(row, col).GetString().Replace("\n", "&vbLf");
                        }
                        csvfile.WriteLine("Value=" + String.Join(",", rowValues));
                    }
                }
            }
            workbook.Dispose();
            csvfile.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit dispose; the base class disposes
            // the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "Form1";
        }

        #endregion
    }
}
