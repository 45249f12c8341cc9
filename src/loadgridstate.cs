using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Gives the signed-in user's saved grid state for the key, or "" when none is saved.
   /// </summary>
   public class loadgridstate : GXProcedure
   {
      public loadgridstate( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public string executeUdp( string aP0_UserCustomKey )
      {
         new loadcolumnsselectorstate(context ).execute(  aP0_UserCustomKey, out  string AV9GridStateXML) ;
         return AV9GridStateXML ;
      }
   }

}
