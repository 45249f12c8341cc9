using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Keeps a spreadsheet from taking a text as a formula: a text that starts with =, +, - or @
   /// gets a leading '. Any other text stays as it is.
   /// </summary>
   public class wwp_export_securetext : GXProcedure
   {
      public wwp_export_securetext( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_Text ,
                           out string aP1_SecureText )
      {
         aP1_SecureText = ( aP0_Text.Length > 0 && "=+-@".Contains(aP0_Text[0]) ) ? "'" + aP0_Text : aP0_Text;
      }
   }

}
