using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// Reads the signed-in user from the session key WWPContext, the XML that sign-in stored. With
   /// no sign-in, the user is 0.
   /// </summary>
   public class loadwwpcontext : GXProcedure
   {
      public loadwwpcontext( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( out SdtWWPContext aP0_WWPContext )
      {
         aP0_WWPContext = new SdtWWPContext(context);
         aP0_WWPContext.FromXml(context.GetSession().Get("WWPContext"), null, "WWPContext", "PortalCorredores");
      }
   }

}
