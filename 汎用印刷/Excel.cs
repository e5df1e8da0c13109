/*
 * Loads a workbook from a file path with ClosedXML so cell text can be read; call OpenInput before
 * GetCellData, and CloseExcel to dispose of it.
 */
using ClosedXML.Excel;

namespace 汎用印刷
{
    class Excel
    {
        public XLWorkbook workbook;
        public void OpenInput(string Path)
        {            
            workbook = new XLWorkbook(Path);
        }
        public void CloseExcel()
        {
            workbook.Dispose();
        }

        public string GetCellData(int r, int c)
        {

            // ClosedXML numbers sheets from 1, so this always reads the first sheet.
            IXLWorksheet sheet = workbook.Worksheets.Worksheet(1);

            return sheet.Cell(r, c).GetString();
        }

    }
}
