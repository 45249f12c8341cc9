using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Merges a saved layout over the selector: a column whose name stands in the saved layout takes
   /// its visibility and display name. The selector keeps its columns and their order.
   /// </summary>
   public class wwp_columnselector_updatecolumns : GXProcedure
   {
      public wwp_columnselector_updatecolumns( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( ref SdtWWPColumnsSelector aP0_SavedColumnsSelector ,
                           ref SdtWWPColumnsSelector aP1_ColumnsSelector )
      {
         foreach ( SdtWWPColumnsSelector_Column AV8Column in aP1_ColumnsSelector.gxTpr_Columns )
         {
            SdtWWPColumnsSelector_Column AV9SavedColumn = aP0_SavedColumnsSelector.gxTpr_Columns.Find(column => column.gxTpr_Columnname == AV8Column.gxTpr_Columnname);
            if ( AV9SavedColumn != null )
            {
               AV8Column.gxTpr_Isvisible = AV9SavedColumn.gxTpr_Isvisible;
               AV8Column.gxTpr_Displayname = AV9SavedColumn.gxTpr_Displayname;
            }
         }
      }
   }

}
