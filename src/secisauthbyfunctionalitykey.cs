/*
 * Joins the user's roles to the roles granted the key, on the context's open SQLite connection,
 * and counts the matches. The user id comes from the session through loadwwpcontext, so it is 0
 * without sign-in.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using Microsoft.Data.Sqlite;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Tells whether one of the signed-in user's roles holds the functionality key.
   /// </summary>
   public class secisauthbyfunctionalitykey : GXProcedure
   {
      public secisauthbyfunctionalitykey( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_FunctionalityKey ,
                           out bool aP1_IsAuthorized )
      {
         new loadwwpcontext(context ).execute( out  SdtWWPContext AV8WWPContext) ;
         using SqliteCommand command = context.Connection.CreateCommand();
         command.CommandText = "SELECT COUNT(*) FROM SecUserRole JOIN SecFunctionalityRole ON SecFunctionalityRole.SecRoleId = SecUserRole.SecRoleId WHERE SecUserRole.SecUserId = @SecUserId AND SecFunctionalityRole.SecFunctionalityKey = @SecFunctionalityKey";
         command.Parameters.AddWithValue("@SecUserId", AV8WWPContext.gxTpr_Userid);
         command.Parameters.AddWithValue("@SecFunctionalityKey", aP0_FunctionalityKey);
         // SQLite's COUNT arrives as a long; any count above zero authorizes, so a key granted
         // through two roles counts 2 and still gives true.
         aP1_IsAuthorized = (long)command.ExecuteScalar() > 0;
      }
   }

}
