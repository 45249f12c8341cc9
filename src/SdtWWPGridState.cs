using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// A grid's saved state. The export reads it but uses none of its values.
   /// </summary>
   public class SdtWWPGridState : GxUserType
   {
      public SdtWWPGridState( )
      {
      }

      public SdtWWPGridState( IGxContext context )
      {
      }
   }

}
