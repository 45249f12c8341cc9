/*
 * A plain data row that System.Text.Json fills from the session's SDTUsoCorredor array. Each
 * property is matched by the exact text of its JsonPropertyName, because that matching is
 * case-sensitive by default. A name missing from the JSON leaves the property's initial value.
 */
using System;
using System.Text.Json.Serialization;
using GeneXus.Application;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// One broker's usage row, as the grid page stores it in the session's SDTUsoCorredor JSON.
   /// </summary>
   public class SdtSDTUsoCorredor_SDTUsoCorredorItem : GxUserType
   {
      public SdtSDTUsoCorredor_SDTUsoCorredorItem( )
      {
      }

      /// <summary>
      /// The context is taken and dropped, so this gives the same object as the parameterless
      /// constructor.
      /// </summary>
      public SdtSDTUsoCorredor_SDTUsoCorredorItem( IGxContext context )
      {
      }

      [JsonPropertyName("CorredorCodIdentificador")]
      public string gxTpr_Corredorcodidentificador { get; set; } = "";

      [JsonPropertyName("CorredorNombreCompleto")]
      public string gxTpr_Corredornombrecompleto { get; set; } = "";

      [JsonPropertyName("PConsultaFechaHora")]
      public DateTime gxTpr_Pconsultafechahora { get; set; }

      [JsonPropertyName("CorredorCantidadAcceso")]
      public int gxTpr_Corredorcantidadacceso { get; set; }

      [JsonPropertyName("CorredorAceptacionConvenio")]
      public string gxTpr_Corredoraceptacionconvenio { get; set; } = "";

      [JsonPropertyName("CorredorFechaAceptacionConvenio")]
      public DateTime gxTpr_Corredorfechaaceptacionconvenio { get; set; }
   }

}
