using System.Xml.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs.wwpbaseobjects {
   /// <summary>
   /// A column layout: the grid's columns in their order, each shown or hidden.
   /// </summary>
   public class SdtWWPColumnsSelector : GxUserType
   {
      public SdtWWPColumnsSelector( )
      {
      }

      public SdtWWPColumnsSelector( IGxContext context )
      {
      }

      [XmlArray("Columns")]
      [XmlArrayItem("Column")]
      public GXBaseCollection<SdtWWPColumnsSelector_Column> gxTpr_Columns { get; set; } = new GXBaseCollection<SdtWWPColumnsSelector_Column>();
   }

}
