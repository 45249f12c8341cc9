/*
 * Runs one parameterized query on the context's open SQLite connection, keyed by the user id that
 * loadwwpcontext reads from the session; loadgridstate reuses it.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using Microsoft.Data.Sqlite;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Gives the signed-in user's saved value for the key, or "" when none is saved.
   /// </summary>
   public class loadcolumnsselectorstate : GXProcedure
   {
      public loadcolumnsselectorstate( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_UserCustomKey ,
                           out string aP1_UserCustomValue )
      {
         new loadwwpcontext(context ).execute( out  SdtWWPContext AV8WWPContext) ;
         using SqliteCommand command = context.Connection.CreateCommand();
         command.CommandText = "SELECT UserCustomValue FROM UserCustomizations WHERE SecUserId = @SecUserId AND UserCustomKey = @UserCustomKey";
         command.Parameters.AddWithValue("@SecUserId", AV8WWPContext.gxTpr_Userid);
         command.Parameters.AddWithValue("@UserCustomKey", aP0_UserCustomKey);
         // ExecuteScalar gives null when no row matches, and ?? turns that into ""; with several
         // matches the first row returned is used.
         aP1_UserCustomValue = (string)command.ExecuteScalar() ?? "";
      }
   }

}
