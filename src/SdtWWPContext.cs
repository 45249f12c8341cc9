/*
 * Holds the signed-in user's id, filled from the UserId element of the session's WWPContext XML.
 */
using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// The signed-in user. User 0 is nobody.
   /// </summary>
   public class SdtWWPContext : GxUserType
   {
      public SdtWWPContext( )
      {
      }

      public SdtWWPContext( IGxContext context )
      {
      }

      /// <summary>
      /// Starts at 0, the nobody user, until a UserId value is read.
      /// </summary>
      [XmlElement("UserId")]
      public int gxTpr_Userid { get; set; }
   }

}
