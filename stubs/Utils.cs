// Stand-in for the runtime that src/ is written against: its string, number and web helpers, its
// collection and the base of its data types, written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Xml.Serialization;
using GeneXus.Application;

namespace GeneXus.Utils
{
   public static class StringUtil
   {
      public static string RTrim( string text )
      {
         return text.TrimEnd(' ');
      }

      public static string Trim( string text )
      {
         return text.Trim(' ');
      }

      public static string Str( decimal value, int length, int decimals )
      {
         return Math.Round(value, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
      }

      public static int StrCmp( string left, string right )
      {
         return string.CompareOrdinal(left, right);
      }
   }

   public static class NumberUtil
   {
      public static double Random( )
      {
         return System.Random.Shared.NextDouble();
      }
   }

   public static class GXUtil
   {
      public static void SaveToEventLog( string source, Exception exception )
      {
         Console.Error.WriteLine(source + ": " + exception);
      }

      public static string UrlEncode( string text )
      {
         return Uri.EscapeDataString(text);
      }
   }

   public class GXBaseCollection<T> : List<T>
   {
      public GXBaseCollection( )
      {
      }

      public GXBaseCollection( IGxContext context, string type, string nameSpace )
      {
      }

      public void FromJSonString( string json, object messages )
      {
         Clear();
         if ( ! String.IsNullOrEmpty(json) )
         {
            AddRange(JsonSerializer.Deserialize<List<T>>(json));
         }
      }

      // 1-based.
      public T Item( int index )
      {
         return this[index - 1];
      }
   }

   public class GxUserType
   {
      public void FromXml( string xml, object messages, string name, string nameSpace )
      {
         if ( String.IsNullOrEmpty(xml) )
         {
            return;
         }
         XmlSerializer serializer = new XmlSerializer(GetType(), null, null, new XmlRootAttribute(name) { Namespace = nameSpace }, nameSpace);
         object read = serializer.Deserialize(new StringReader(xml));
         foreach ( PropertyInfo property in GetType().GetProperties() )
         {
            property.SetValue(this, property.GetValue(read));
         }
      }
   }
}
