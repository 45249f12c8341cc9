// Stand-in for the runtime that src/ is written against: its spreadsheet document, which hands the
// work on to ClosedXML. Written from the callers in src/.
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using GeneXus.Application;

namespace GeneXus.Office
{
   // An .xlsx document. Failures set ErrCode and ErrDescription instead of throwing.
   public class ExcelDocumentI
   {
      private XLWorkbook workbook;
      private IXLWorksheet sheet;
      private string path;

      public short ErrCode { get; private set; }
      public string ErrDescription { get; private set; } = "";
      public string DateFormat { get; private set; } = "";

      public short Open( string fileName )
      {
         return Run(() =>
         {
            path = Path.GetFullPath(fileName);
            workbook = File.Exists(path) ? new XLWorkbook(path) : new XLWorkbook();
            sheet = workbook.Worksheets.FirstOrDefault() ?? workbook.AddWorksheet("Sheet1");
         });
      }

      public void Clear( )
      {
         sheet.Clear();
      }

      public ExcelCells get_Cells( int row, int column, int height, int width )
      {
         return new ExcelCells(this, sheet.Range(row, column, row + height - 1, column + width - 1));
      }

      // The format of the next date cells. Only order 3, day/month/year, is known here.
      public void SetDateFormat( IGxContext context, int lenDate, int lenTime, int ampm, int order, string dateSeparator, string timeSeparator, string dateTimeSeparator )
      {
         DateFormat = "dd" + dateSeparator + "mm" + dateSeparator + (lenDate > 8 ? "yyyy" : "yy");
         if ( lenTime > 0 )
         {
            DateFormat += dateTimeSeparator + "hh" + timeSeparator + "mm" + (lenTime > 5 ? timeSeparator + "ss" : "") + (ampm == 1 ? " AM/PM" : "");
         }
      }

      public short Save( )
      {
         return Run(() => workbook.SaveAs(path));
      }

      public short Close( )
      {
         workbook?.Dispose();
         workbook = null;
         return ErrCode;
      }

      private short Run( Action action )
      {
         try
         {
            action();
            ErrCode = 0;
            ErrDescription = "";
         }
         catch ( Exception e )
         {
            ErrCode = 1;
            ErrDescription = e.Message;
         }
         return ErrCode;
      }
   }

   // Cells of an ExcelDocumentI. Color is an Excel palette index, 1 to 56.
   public class ExcelCells
   {
      private readonly ExcelDocumentI document;
      private readonly IXLRange range;

      public ExcelCells( ExcelDocumentI document, IXLRange range )
      {
         this.document = document;
         this.range = range;
      }

      public string Text
      {
         set { range.Value = value; }
      }

      public double Number
      {
         set { range.Value = value; }
      }

      public DateTime Date
      {
         set
         {
            range.Value = value;
            range.Style.NumberFormat.Format = document.DateFormat;
         }
      }

      public int Bold
      {
         set { range.Style.Font.Bold = value == 1; }
      }

      public int Color
      {
         set { range.Style.Font.FontColor = XLColor.FromIndex(value + 7); }
      }
   }
}
