/*
 * Builds a fresh temporary folder holding the test output's dlls, the ExcelExecute.exe files and
 * the given workbook saved as book.xlsx, then starts the program there under mono and reads back
 * what it wrote. The constructor sets Folder and BookPath, which every other member relies on. Run
 * writes the cfg and optional csv, waits for the program and returns its log. Csv and Saved then
 * read the results back, and Dispose removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using ClosedXML.Excel;
using Xunit;

namespace ExcelExecute.Tests
{
    /// <summary>
    /// Runs ExcelExecute.exe as a user does: a folder of its own holding the program, its dlls,
    /// ExcelExecute.cfg, ExcelExecute.csv and the workbook, started as `mono ExcelExecute.exe`
    /// with MONO_IOMAP=all under the test's X display.
    /// </summary>
    public sealed class ProgramRun : IDisposable
    {
        public readonly string Folder;
        public readonly string BookPath;

        public ProgramRun(XLWorkbook book)
        {
            Folder = Path.Combine(Path.GetTempPath(), "ExcelExecute." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                string name = Path.GetFileName(file);
                // Matches any file whose name begins with ExcelExecute.exe, so a file such as
                // ExcelExecute.exe.config is copied too.
                if (name.EndsWith(".dll") || name.StartsWith("ExcelExecute.exe"))
                {
                    File.Copy(file, Path.Combine(Folder, name));
                }
            }
            BookPath = Path.Combine(Folder, "book.xlsx");
            book.SaveAs(BookPath);
        }

        /// <summary>
        /// Writes the cfg (and, given lines, the csv), runs the program and returns its log.
        /// </summary>
        public string Run(string mode, params string[] csvLines)
        {
            // The cfg is two lines: the mode, then the absolute workbook path.
            File.WriteAllText(Path.Combine(Folder, "ExcelExecute.cfg"), mode + "\n" + BookPath + "\n", Encoding.Default);
            // With no lines given, a csv left by an earlier Run in this folder stays as it was.
            if (csvLines.Length > 0)
            {
                File.WriteAllText(Path.Combine(Folder, "ExcelExecute.csv"), string.Join("\n", csvLines) + "\n", Encoding.Default);
            }
            var start = new ProcessStartInfo("mono", "ExcelExecute.exe")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // The combined output becomes the failure message if the exit code is not zero.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                // 120000 ms gives the program two minutes to finish.
                Assert.True(process.WaitForExit(120000), "the program did not end");
                Assert.True(process.ExitCode == 0, output);
            }
            return File.ReadAllText(Path.Combine(Folder, "ExcelExecute.log"), Encoding.Default);
        }

        public string Csv()
        {
            return File.ReadAllText(Path.Combine(Folder, "ExcelExecute.csv"), Encoding.Default);
        }

        public XLWorkbook Saved()
        {
            return new XLWorkbook(BookPath);
        }

        public void Dispose()
        {
            // Recursive delete also removes the log, csv and saved workbook the program produced.
            Directory.Delete(Folder, true);
        }
    }
}
