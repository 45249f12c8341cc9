using System;
using System.IO;
using System.Linq;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
   /// <summary>
   /// The start. It does the grid page's part: dotnet run -- USERID ROWS.json [LAYOUT.xml] [--submit]
   /// </summary>
   public static class Program
   {
      public static void Main( string[] args )
      {
         IGxContext context = SignIn(args[0], File.ReadAllText(args[1]), (args.Length > 2 && args[2] != "--submit") ? File.ReadAllText(args[2]) : "");
         string filename, errorMessage;
         if ( args.Contains("--submit") )
         {
            DateTime started = DateTime.UtcNow;
            new estadisticaexport(context ).executeSubmit( out filename, out errorMessage) ;
            filename = WaitForExport(started);
         }
         else
         {
            new estadisticaexport(context ).execute( out filename, out errorMessage) ;
         }
         Console.WriteLine("Filename: " + filename);
         Console.WriteLine("ErrorMessage: " + errorMessage);
         if ( context.RedirectUrl != "" )
         {
            Console.WriteLine("Redirect: " + context.RedirectUrl);
         }
         context.CloseConnections();
      }

      // A context whose session holds the signed-in user, the rows and, when not "", the layout.
      public static IGxContext SignIn( string userId, string rows, string layout )
      {
         IGxContext context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         context.GetSession().Set("WWPContext", "<WWPContext xmlns=\"PortalCorredores\"><UserId>" + userId + "</UserId></WWPContext>");
         context.GetSession().Set("SDTUsoCorredor", rows);
         if ( layout != "" )
         {
            context.GetSession().Set("EstadisticaColumnsSelector", layout);
         }
         return context;
      }

      // Waits 30 seconds at most for a queued export to write its file, and gives its name, or "".
      public static string WaitForExport( DateTime since )
      {
         for ( int attempt = 0; attempt < 300; attempt++ )
         {
            Thread.Sleep(100);
            foreach ( FileInfo file in new DirectoryInfo(".").GetFiles("EstadisticaExport-*.xlsx").Where(file => file.LastWriteTimeUtc >= since) )
            {
               try
               {
                  // The export holds the file open until it is written.
                  using ( file.Open(FileMode.Open, FileAccess.Read, FileShare.None) )
                  {
                     return file.Name;
                  }
               }
               catch ( IOException )
               {
               }
            }
         }
         return "";
      }
   }

}
