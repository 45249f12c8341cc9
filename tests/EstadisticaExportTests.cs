/*
 * Runs estadisticaexport end to end and reads the .xlsx back with ClosedXML. Each test signs a
 * user in through Program.SignIn, which opens a SQLite store and fills the session, then seeds
 * roles and exports. Rows are compared as formatted cell text, so one assertion covers column
 * order, hidden and renamed columns and date formats. The constructor changes the process's
 * current folder and environment, and every test shares that state.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using GeneXus.Application;
using Microsoft.Data.Sqlite;
using Xunit;

namespace GeneXus.Programs.Tests
{
   // Each test has its own working folder and data store, so the tests run in sequence.
   public class EstadisticaExportTests
   {
      private const string Rows = "[{\"CorredorCodIdentificador\":\"76123456-7\",\"CorredorNombreCompleto\":\"Andes Ltda.\",\"PConsultaFechaHora\":\"2026-11-30T09:15:00\",\"CorredorCantidadAcceso\":42,\"CorredorAceptacionConvenio\":\"SI\",\"CorredorFechaAceptacionConvenio\":\"2026-01-15T11:05:00\"}]";
      private static readonly string[] Headers = { "RUT", "CORREDOR", "FECHA ÚLTIMO ACCESO", "CANTIDAD ACCESO", "ACUERDO", "FECHA ACEPTACIÓN" };
      /// <summary>
      /// The second row as the sheet shows it: dates in day/month/two-digit-year hour:minute form,
      /// and the count as plain 42.
      /// </summary>
      private static readonly string[] Values = { "76123456-7", "Andes Ltda.", "30/11/26 09:15", "42", "SI", "15/01/26 11:05" };

      public EstadisticaExportTests( )
      {
         // xUnit builds a new instance for each test, so each test gets a fresh temporary folder
         // where test.db and the exported files land.
         Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
         // LoadDataStores falls back to this variable when the context names no store; the
         // relative name resolves in the folder just set.
         Environment.SetEnvironmentVariable("DEFAULT_DATASTORE", "test.db");
      }

      // Users 7 and 9 may use Estadistica.
      private static IGxContext SignIn( int userId, string rows = Rows, string layout = "" )
      {
         IGxContext context = Program.SignIn(userId.ToString(), rows, layout);
         // Grants role 1 the Estadistica key and gives that role to users 7 and 9, leaving user 8
         // without it; OR IGNORE lets a row that breaks a uniqueness constraint pass without
         // error.
         Execute(context, "INSERT OR IGNORE INTO SecFunctionalityRole VALUES ('Estadistica', 1); INSERT OR IGNORE INTO SecUserRole VALUES (7, 1), (9, 1);");
         return context;
      }

      private static void Execute( IGxContext context, string sql )
      {
         using SqliteCommand command = context.Connection.CreateCommand();
         command.CommandText = sql;
         command.ExecuteNonQuery();
      }

      private static string Layout( string hiddenColumn, string renamedColumn = "", string displayName = "" )
      {
         // Builds a saved-layout XML with the six headers in order; for example,
         // Layout("CORREDOR", "RUT", "Rut") marks CORREDOR not visible and gives RUT the display
         // name Rut. ToLower turns True into true, the form the XML boolean takes.
         return "<WWPColumnsSelector xmlns=\"PortalCorredores\"><Columns>" + string.Concat(Headers.Select(name => "<Column><ColumnName>" + name + "</ColumnName><DisplayName>" + (name == renamedColumn ? displayName : "") + "</DisplayName><IsVisible>" + (name != hiddenColumn).ToString().ToLower() + "</IsVisible></Column>")) + "</Columns></WWPColumnsSelector>";
      }

      private static IXLWorksheet Export( IGxContext context )
      {
         new estadisticaexport(context ).execute( out string filename, out string errorMessage) ;
         Assert.Equal("", errorMessage);
         return new XLWorkbook(filename).Worksheet(1);
      }

      private static string[] Row( IXLWorksheet sheet, int row )
      {
         // Reads columns 1 to 6 as formatted text; an empty cell gives "", which shows the sixth
         // column left blank when one column is hidden.
         return Enumerable.Range(1, 6).Select(column => sheet.Cell(row, column).GetFormattedString()).ToArray();
      }

      [Fact]
      public void ExportWritesTheDefaultLayout( )
      {
         string errorMessage = new estadisticaexport(SignIn(7) ).executeUdp( out string filename) ;
         Assert.Equal("", errorMessage);
         // The number in the name has one to four digits, the range that the save-failure test
         // fills.
         Assert.Matches(@"^EstadisticaExport-\d{1,4}\.xlsx$", filename);
         IXLWorksheet sheet = new XLWorkbook(filename).Worksheet(1);
         Assert.Equal(Headers, Row(sheet, 1));
         Assert.All(sheet.Row(1).Cells(1, 6), cell => Assert.True(cell.Style.Font.Bold));
         Assert.All(sheet.Row(1).Cells(1, 6), cell => Assert.Equal(XLColor.Navy.Color.ToArgb(), cell.Style.Font.FontColor.Color.ToArgb()));
         Assert.Equal(Values, Row(sheet, 2));
         Assert.Equal(new DateTime(2026, 11, 30, 9, 15, 0), sheet.Cell(2, 3).GetDateTime());
         Assert.Equal(42, sheet.Cell(2, 4).GetDouble());
      }

      [Fact]
      public void AUserWithoutTheFunctionalityIsRedirectedAndNothingIsWritten( )
      {
         IGxContext context = SignIn(8);
         new estadisticaexport(context ).execute( out string filename, out string errorMessage) ;
         Assert.Equal("", filename + errorMessage);
         // User 8 has no role with the key, so the export only sets the redirect and writes no
         // file.
         Assert.Equal("wwpbaseobjects.notauthorized.aspx?EstadisticaExport", context.RedirectUrl);
         Assert.Empty(Directory.GetFiles(".", "*.xlsx"));
      }

      [Fact]
      public void ASessionLayoutPacksVisibleColumnsLeftUnderTheirHeaders( )
      {
         // Hiding CORREDOR packs the five visible columns left under their own headers, with RUT
         // shown by its display name.
         IXLWorksheet sheet = Export(SignIn(7, layout: Layout("CORREDOR", "RUT", "Rut")));
         Assert.Equal(new[] { "Rut", "FECHA ÚLTIMO ACCESO", "CANTIDAD ACCESO", "ACUERDO", "FECHA ACEPTACIÓN", "" }, Row(sheet, 1));
         Assert.Equal(new[] { "76123456-7", "30/11/26 09:15", "42", "SI", "15/01/26 11:05", "" }, Row(sheet, 2));
      }

      [Fact]
      public void TheUsersSavedLayoutIsMergedAndAnotherUsersIsNot( )
      {
         IGxContext context = SignIn(7);
         // Both users save a layout under the same key; the export reads only user 7's, which
         // hides ACUERDO, so RUT stays.
         Execute(context, "INSERT INTO UserCustomizations VALUES (7, 'EstadisticaColumnsSelector', '" + Layout("ACUERDO") + "'), (9, 'EstadisticaColumnsSelector', '" + Layout("RUT") + "')");
         IXLWorksheet sheet = Export(context);
         Assert.Equal(new[] { "RUT", "CORREDOR", "FECHA ÚLTIMO ACCESO", "CANTIDAD ACCESO", "FECHA ACEPTACIÓN", "" }, Row(sheet, 1));
      }

      [Fact]
      public void ATextThatStartsLikeAFormulaIsWrittenAsText( )
      {
         IXLWorksheet sheet = Export(SignIn(7, Rows.Replace("Andes Ltda.", "=1+1")));
         // ClosedXML keeps the leading ' as the cell's quote prefix, as a spreadsheet does.
         Assert.Equal("=1+1", sheet.Cell(2, 2).GetString());
         Assert.True(sheet.Cell(2, 2).Style.IncludeQuotePrefix);
         Assert.False(sheet.Cell(2, 2).HasFormula);
      }

      [Fact]
      public void ASpreadsheetThatCannotBeSavedGivesNoFileAndTheError( )
      {
         // Every name the export can choose is taken by a folder, so saving fails.
         for ( int number = 0; number < 10000; number++ )
         {
            Directory.CreateDirectory("EstadisticaExport-" + number + ".xlsx");
         }
         new estadisticaexport(SignIn(7) ).execute( out string filename, out string errorMessage) ;
         Assert.Equal("", filename);
         Assert.NotEqual("", errorMessage);
      }

      [Fact]
      public void ASubmittedExportWritesTheSameRows( )
      {
         // The start time is taken before the submit so that WaitForExport skips older files; if
         // no file appears within its wait, it gives "" and opening that fails the test.
         DateTime started = DateTime.UtcNow;
         new estadisticaexport(SignIn(7) ).executeSubmit( out string filename, out string errorMessage) ;
         IXLWorksheet sheet = new XLWorkbook(Program.WaitForExport(started)).Worksheet(1);
         Assert.Equal(Headers, Row(sheet, 1));
         Assert.Equal(Values, Row(sheet, 2));
      }
   }
}
