/*
 * Exports the statistics list held in the user's web session to a new .xlsx workbook and returns
 * the workbook's file name or an error message. After a functionality authorization check,
 * executePrivate runs a fixed sequence: open a randomly named document, load the grid state, write
 * a header row of visible columns, write one row per session item, then save and close. The steps
 * share instance state: the document, the current row, the visible-column counter, the column
 * selector, and a returnInSub flag. CheckStatus raises that flag on a document error so that later
 * steps stop and cleanup runs.
 */
using System;
using System.Drawing;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Http;
using GeneXus.Office;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.WebServices;
namespace GeneXus.Programs {
   /// <summary>
   /// Procedure object that does the export. Each entry point must call initialize before
   /// executePrivate, because every step relies on the fields that initialize creates.
   /// </summary>
   public class estadisticaexport : GXProcedure
   {
      /// <summary>
      /// Standalone construction creates its own context and data stores, so IsMain is true and
      /// cleanup will close this context's connections.
      /// </summary>
      public estadisticaexport( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("WorkWithPlusTheme");
      }

      /// <summary>
      /// Construction from a caller's context shares that context, so cleanup leaves its
      /// connections open.
      /// </summary>
      public estadisticaexport( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void release( )
      {
      }

      /// <summary>
      /// Clears both outputs before running, so a caller that is denied access gets empty strings
      /// back.
      /// </summary>
      public void execute( out string aP0_Filename ,
                           out string aP1_ErrorMessage )
      {
         this.AV12Filename = "" ;
         this.AV13ErrorMessage = "" ;
         initialize();
         executePrivate();
         aP0_Filename=this.AV12Filename;
         aP1_ErrorMessage=this.AV13ErrorMessage;
      }

      /// <summary>
      /// Same as execute, but returns the error message rather than passing it through a second out
      /// parameter. An empty result is the success case.
      /// </summary>
      public string executeUdp( out string aP0_Filename )
      {
         execute(out aP0_Filename, out aP1_ErrorMessage);
         return AV13ErrorMessage ;
      }

      /// <summary>
      /// Runs the export on a thread-pool thread using a fresh instance whose context takes this
      /// one's submit configuration. The out values are read from this instance, not from the
      /// queued one.
      /// </summary>
      public void executeSubmit( out string aP0_Filename ,
                                 out string aP1_ErrorMessage )
      {
         estadisticaexport objestadisticaexport;
         objestadisticaexport = new estadisticaexport();
         objestadisticaexport.AV12Filename = "" ;
         objestadisticaexport.AV13ErrorMessage = "" ;
         objestadisticaexport.context.SetSubmitInitialConfig(context);
         objestadisticaexport.initialize();
         // PropagateCulture wraps the callback so the worker thread keeps the caller's culture for
         // messages and formatting.
         System.Threading.ThreadPool.QueueUserWorkItem( GXProcedure.PropagateCulture(new System.Threading.WaitCallback( executePrivateCatch )), objestadisticaexport);
         aP0_Filename=this.AV12Filename;
         aP1_ErrorMessage=this.AV13ErrorMessage;
      }

      /// <summary>
      /// Background entry point. It logs any exception under the application name, then rethrows
      /// it.
      /// </summary>
      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((estadisticaexport)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Upgrades for Test", e);
            throw e;
         }
      }

      /// <summary>
      /// Authorization gate followed by the export pipeline. After each subroutine, a raised
      /// returnInSub flag means CheckStatus hit a document error, so the method cleans up and
      /// stops.
      /// </summary>
      private void executePrivate( )
      {
         // Checks the "Estadistica" functionality key. If access is denied, the user is redirected
         // to the not-authorized page with this program's name, and the form is disabled.
         new wwpbaseobjects.secisauthbyfunctionalitykey(context ).execute(  "Estadistica", out  AV8IsAuthorized) ;
         if ( ! AV8IsAuthorized )
         {
            CallWebObject("wwpbaseobjects.notauthorized.aspx?" + GXUtil.UrlEncode(StringUtil.RTrim(AV38Pgmname)));
            context.wjLocDisableFrm = 1;
         }
         // Only an authorized call builds a workbook. Otherwise the code goes straight to cleanup.
         if ( AV8IsAuthorized )
         {
            new wwpbaseobjects.loadwwpcontext(context ).execute( out  AV9WWPContext) ;
            /* Execute user subroutine: 'LOADEXCELDOCUMENT' */
            LoadExcelDocument ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
            // Headers go in row 1 starting at column 1. AddData advances the row before writing
            // each item, so data starts at row 2.
            AV14CellRow = 1;
            AV15FirstColumn = 1;
            /* Execute user subroutine: 'LOADGRIDSTATE' */
            LoadGridState ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
            /* Execute user subroutine: 'ADDHEADERS' */
            AddHeaders ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
            /* Execute user subroutine: 'ADDDATA' */
            AddData ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
            /* Execute user subroutine: 'CLOSEDOCUMENT' */
            CloseDocument ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
         }
         cleanup();
      }

      /// <summary>
      /// Opens a new workbook file and clears it, so only the rows written in this run end up in
      /// the file.
      /// </summary>
      protected void LoadExcelDocument( )
      {
         /* 'LOADEXCELDOCUMENT' Routine */
         AV16Random = (int)(NumberUtil.Random( )*10000);
         // Example: a random value of 0.4271 gives 4271, which is turned into digits, trimmed and
         // used as "EstadisticaExport-4271.xlsx". Names can repeat across runs, which is why Clear
         // runs after Open.
         AV12Filename = "EstadisticaExport-" + StringUtil.Trim( StringUtil.Str( AV16Random, 8, 0)) + ".xlsx";
         AV11ExcelDocument.Open(AV12Filename);
         /* Execute user subroutine: 'CHECKSTATUS' */
         CheckStatus ();
         if ( returnInSub )
         {
            return;
         }
         AV11ExcelDocument.Clear();
      }

      /// <summary>
      /// Writes the header row. A cell is filled only for a visible column, and the visible columns
      /// are packed left with no gaps.
      /// </summary>
      protected void AddHeaders( )
      {
         /* 'ADDHEADERS' Routine */
         AV30VisibleColumnCount = 0;
         // A selector saved in the session takes priority. Otherwise the default layout is built
         // and merged with the user's stored preferences.
         if ( StringUtil.StrCmp(AV18Session.Get("EstadisticaColumnsSelector"), "") != 0 )
         {
            AV25ColumnsSelectorXML = AV18Session.Get("EstadisticaColumnsSelector");
            AV23ColumnsSelector.FromXml(AV25ColumnsSelectorXML, null, "WWPColumnsSelector", "PortalCorredores");
         }
         else
         {
            /* Execute user subroutine: 'DEFAULTCOLUMNSSELECTOR' */
            DefaultColumnsSelector ();
            if (returnInSub) return;
         }
         AV39ColumnIndex = 1;
         // The selector's collection is 1-based, so the index runs from 1 through Count.
         while ( AV39ColumnIndex <= AV23ColumnsSelector.gxTpr_Columns.Count )
         {
            AV35ColumnsSelector_Column = AV23ColumnsSelector.gxTpr_Columns.Item(AV39ColumnIndex);
            if ( AV35ColumnsSelector_Column.gxTpr_Isvisible )
            {
               // The header text is the display name, or the column name when the display name is
               // blank, and it is passed through the message lookup. Example: if only columns 1
               // and 3 are visible, their headers land in columns 1 and 2.
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Text = context.GetMessage( ((StringUtil.StrCmp(StringUtil.RTrim( AV35ColumnsSelector_Column.gxTpr_Displayname), "")==0) ? AV35ColumnsSelector_Column.gxTpr_Columnname : AV35ColumnsSelector_Column.gxTpr_Displayname), "");
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Bold = 1;
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Color = 11;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            AV39ColumnIndex = AV39ColumnIndex+1;
         }
      }

      /// <summary>
      /// Reads the items from the "SDTUsoCorredor" session entry as JSON and writes one row per
      /// item. Each row goes below the previous one, and cells are packed left like the headers.
      /// </summary>
      protected void AddData( )
      {
         /* 'ADDDATA' Routine */
         AV22SDTUsoCorredor.FromJSonString(AV34WebSession.Get("SDTUsoCorredor"), null);
         // The collection is 1-based, so the index starts at 1. An empty collection leaves only
         // the header row.
         AV40ItemIndex = 1;
         while ( AV40ItemIndex <= AV22SDTUsoCorredor.Count )
         {
            AV17SDTUsoCorredorItem = AV22SDTUsoCorredor.Item(AV40ItemIndex);
            // The row is advanced before the cells are written, so the first item goes directly
            // under the headers.
            AV14CellRow = AV14CellRow+1;
            /* Execute user subroutine: 'PREPARECELLSVALUES' */
            PrepareCellsValues ();
            if (returnInSub) return;
            AV30VisibleColumnCount = 0;
            // Columns are matched by position, in the order DefaultColumnsSelector adds them. Item
            // 1 is the identifier, 2 the full name, 3 the last access date, 4 the access count, 5
            // the agreement and 6 its acceptance date. Text values go through
            // wwp_export_securetext before they are written.
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(1).gxTpr_Isvisible )
            {
               new wwpbaseobjects.wwp_export_securetext(context ).execute(  AV17SDTUsoCorredorItem.gxTpr_Corredorcodidentificador, out  securedText) ;
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Text = securedText;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(2).gxTpr_Isvisible )
            {
               new wwpbaseobjects.wwp_export_securetext(context ).execute(  AV17SDTUsoCorredorItem.gxTpr_Corredornombrecompleto, out  securedText) ;
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Text = securedText;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(3).gxTpr_Isvisible )
            {
               // The date format is set before each date cell is written, and the date is stored
               // as a date value, not as text.
               AV11ExcelDocument.SetDateFormat(context, 8, 5, 0, 3, "/", ":", " ");
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Date = AV17SDTUsoCorredorItem.gxTpr_Pconsultafechahora;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(4).gxTpr_Isvisible )
            {
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Number = AV17SDTUsoCorredorItem.gxTpr_Corredorcantidadacceso;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(5).gxTpr_Isvisible )
            {
               new wwpbaseobjects.wwp_export_securetext(context ).execute(  AV17SDTUsoCorredorItem.gxTpr_Corredoraceptacionconvenio, out  securedText) ;
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Text = securedText;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            if ( AV23ColumnsSelector.gxTpr_Columns.Item(6).gxTpr_Isvisible )
            {
               AV11ExcelDocument.SetDateFormat(context, 8, 5, 0, 3, "/", ":", " ");
               AV11ExcelDocument.get_Cells(AV14CellRow, (int)(AV15FirstColumn+AV30VisibleColumnCount), 1, 1).Date = AV17SDTUsoCorredorItem.gxTpr_Corredorfechaaceptacionconvenio;
               AV30VisibleColumnCount = AV30VisibleColumnCount+1;
            }
            /* Execute user subroutine: 'GRIDDETAILROWROUTINE' */
            GridDetailRowRoutine ();
            if (returnInSub) return;
            AV40ItemIndex = AV40ItemIndex+1;
         }
      }

      /// <summary>
      /// Saves the workbook and checks for a save error before closing. On an error, CheckStatus
      /// has already closed the document and cleared the file name.
      /// </summary>
      protected void CloseDocument( )
      {
         /* 'CLOSEDOCUMENT' Routine */
         AV11ExcelDocument.Save();
         /* Execute user subroutine: 'CHECKSTATUS' */
         CheckStatus ();
         if ( returnInSub )
         {
            return;
         }
         AV11ExcelDocument.Close();
      }

      /// <summary>
      /// On any nonzero document error code, it clears the file name, so callers see no file. It
      /// also copies the error description into the output, closes the document and raises
      /// returnInSub so that every later step is skipped.
      /// </summary>
      protected void CheckStatus( )
      {
         /* 'CHECKSTATUS' Routine */
         if ( AV11ExcelDocument.ErrCode != 0 )
         {
            AV12Filename = "";
            AV13ErrorMessage = AV11ExcelDocument.ErrDescription;
            AV11ExcelDocument.Close();
            returnInSub = true;
         }
      }

      /// <summary>
      /// Builds the six default columns, all visible, in the order AddData depends on. If a
      /// customized layout was saved for "EstadisticaColumnsSelector", it is loaded and its
      /// settings are merged into the defaults.
      /// </summary>
      protected void DefaultColumnsSelector( )
      {
         /* 'DEFAULTCOLUMNSSELECTOR' Routine */
         AV23ColumnsSelector = new wwpbaseobjects.SdtWWPColumnsSelector(context);
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "RUT",  true) ;
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "CORREDOR",  true) ;
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "FECHA ÚLTIMO ACCESO",  true) ;
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "CANTIDAD ACCESO",  true) ;
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "ACUERDO",  true) ;
         new wwpbaseobjects.wwp_columnsselector_add(context ).execute(ref  AV23ColumnsSelector,  "FECHA ACEPTACIÓN",  true) ;
         // A blank or whitespace-only stored value counts as no customization, and the defaults
         // are kept as they are.
         new wwpbaseobjects.loadcolumnsselectorstate(context ).execute(  "EstadisticaColumnsSelector", out  AV26UserCustomValue) ;
         if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV26UserCustomValue)) )
         {
            AV24ColumnsSelectorAux.FromXml(AV26UserCustomValue, null, "WWPColumnsSelector", "PortalCorredores");
            new wwpbaseobjects.wwp_columnselector_updatecolumns(context ).execute(ref  AV24ColumnsSelectorAux, ref  AV23ColumnsSelector) ;
         }
      }

      /// <summary>
      /// Loads the grid state from the session when it is present. Otherwise it comes from the
      /// stored "EstadisticaGridState".
      /// </summary>
      protected void LoadGridState( )
      {
         /* 'LOADGRIDSTATE' Routine */
         if ( StringUtil.StrCmp(AV18Session.Get("EstadisticaGridState"), "") == 0 )
         {
            AV20GridState.FromXml(new wwpbaseobjects.loadgridstate(context ).executeUdp(  "EstadisticaGridState"), null, "WWPGridState", "PortalCorredores");
         }
         else
         {
            AV20GridState.FromXml(AV18Session.Get("EstadisticaGridState"), null, "WWPGridState", "PortalCorredores");
         }
      }

      protected void PrepareCellsValues( )
      {
         /* 'PREPARECELLSVALUES' Routine */
      }

      protected void GridDetailRowRoutine( )
      {
         /* 'GRIDDETAILROWROUTINE' Routine */
      }

      /// <summary>
      /// Closes database connections only when this instance owns its context (IsMain), then ends
      /// the procedure.
      /// </summary>
      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Creates the document, the sessions, the collections and the selectors, and sets the
      /// program name used in the not-authorized redirect.
      /// </summary>
      public override void initialize( )
      {
         AV9WWPContext = new wwpbaseobjects.SdtWWPContext(context);
         AV11ExcelDocument = new ExcelDocumentI();
         AV18Session = context.GetSession();
         AV25ColumnsSelectorXML = "";
         AV23ColumnsSelector = new wwpbaseobjects.SdtWWPColumnsSelector(context);
         AV35ColumnsSelector_Column = new wwpbaseobjects.SdtWWPColumnsSelector_Column(context);
         AV22SDTUsoCorredor = new GXBaseCollection<SdtSDTUsoCorredor_SDTUsoCorredorItem>( context, "SDTUsoCorredorItem", "PortalCorredores");
         AV34WebSession = context.GetSession();
         AV17SDTUsoCorredorItem = new SdtSDTUsoCorredor_SDTUsoCorredorItem(context);
         AV26UserCustomValue = "";
         securedText = "";
         AV24ColumnsSelectorAux = new wwpbaseobjects.SdtWWPColumnsSelector(context);
         AV20GridState = new wwpbaseobjects.SdtWWPGridState(context);
         /* GeneXus formulas. */
         AV38Pgmname = "EstadisticaExport";
         context.Gx_err = 0;
      }

      /// <summary>
      /// Current worksheet row. It is 1 for the headers and is incremented once per data item.
      /// </summary>
      private int AV14CellRow ;
      private int AV15FirstColumn ;
      private int AV16Random ;
      private int AV39ColumnIndex ;
      private int AV40ItemIndex ;
      /// <summary>
      /// Count of visible columns placed so far in the current row. Adding it to the first column
      /// gives the next cell's column.
      /// </summary>
      private long AV30VisibleColumnCount ;
      private string AV38Pgmname ;
      private string securedText ;
      private bool AV8IsAuthorized ;
      /// <summary>
      /// Set only by CheckStatus and never reset. Once it is true, every remaining step returns
      /// early.
      /// </summary>
      private bool returnInSub ;
      private string AV25ColumnsSelectorXML ;
      private string AV26UserCustomValue ;
      private string AV13ErrorMessage ;
      private string AV12Filename ;
      private IGxSession AV18Session ;
      private IGxSession AV34WebSession ;
      private string aP1_ErrorMessage ;
      private ExcelDocumentI AV11ExcelDocument ;
      private GXBaseCollection<SdtSDTUsoCorredor_SDTUsoCorredorItem> AV22SDTUsoCorredor ;
      private wwpbaseobjects.SdtWWPContext AV9WWPContext ;
      private SdtSDTUsoCorredor_SDTUsoCorredorItem AV17SDTUsoCorredorItem ;
      private wwpbaseobjects.SdtWWPGridState AV20GridState ;
      private wwpbaseobjects.SdtWWPColumnsSelector AV23ColumnsSelector ;
      private wwpbaseobjects.SdtWWPColumnsSelector AV24ColumnsSelectorAux ;
      private wwpbaseobjects.SdtWWPColumnsSelector_Column AV35ColumnsSelector_Column ;
   }

}
