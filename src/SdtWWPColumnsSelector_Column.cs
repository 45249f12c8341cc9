using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// One column of a layout. An empty display name shows the column name instead.
   /// </summary>
   public class SdtWWPColumnsSelector_Column : GxUserType
   {
      public SdtWWPColumnsSelector_Column( )
      {
      }

      public SdtWWPColumnsSelector_Column( IGxContext context )
      {
      }

      [XmlElement("ColumnName")]
      public string gxTpr_Columnname { get; set; } = "";

      [XmlElement("DisplayName")]
      public string gxTpr_Displayname { get; set; } = "";

      [XmlElement("IsVisible")]
      public bool gxTpr_Isvisible { get; set; }
   }

}
