// Stand-in for the runtime that src/ is written against: a small working replacement of its
// procedure base, context, web session and data store loading, written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Http;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data { }

namespace GeneXus.WebServices { }

namespace GeneXus.Http
{
   public interface IGxSession
   {
      string Get( string key );
      void Set( string key, string value );
   }

   // The web session, in memory.
   public class GxWebSession : IGxSession
   {
      private readonly Dictionary<string, string> values = new Dictionary<string, string>();

      public string Get( string key )
      {
         return values.TryGetValue(key, out string value) ? value : "";
      }

      public void Set( string key, string value )
      {
         values[key] = value;
      }
   }
}

namespace GeneXus.Application
{
   public interface IGxContext
   {
      int wjLocDisableFrm { get; set; }
      short Gx_err { get; set; }
      // The redirect that the web application must follow, or "", and the Default data store.
      string RedirectUrl { get; set; }
      string DataStore { get; set; }
      SqliteConnection Connection { get; set; }
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext context );
      string GetMessage( string id, string language );
      IGxSession GetSession( );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      private IGxSession session = new GxWebSession();
      private string theme = "";

      public int wjLocDisableFrm { get; set; }
      public short Gx_err { get; set; }
      public string RedirectUrl { get; set; } = "";
      public string DataStore { get; set; }
      public SqliteConnection Connection { get; set; }

      public void SetDefaultTheme( string theme )
      {
         this.theme = theme;
      }

      // A queued worker takes the caller's session and data store.
      public void SetSubmitInitialConfig( IGxContext context )
      {
         session = context.GetSession();
         DataStore = context.DataStore;
         CloseConnections();
         DataStoreUtil.LoadDataStores(this);
      }

      public string GetMessage( string id, string language )
      {
         return id;
      }

      public IGxSession GetSession( )
      {
         return session;
      }

      public void CloseConnections( )
      {
         Connection?.Dispose();
         Connection = null;
      }
   }
}

namespace GeneXus.Data.NTier
{
   public static class DataStoreUtil
   {
      // Opens the context's file, else DEFAULT_DATASTORE's, else default.db; creates missing tables.
      public static void LoadDataStores( IGxContext context )
      {
         context.DataStore ??= Environment.GetEnvironmentVariable("DEFAULT_DATASTORE") ?? "default.db";
         context.Connection = new SqliteConnection("Data Source=" + context.DataStore);
         context.Connection.Open();
         using SqliteCommand command = context.Connection.CreateCommand();
         using StreamReader schema = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("schema.sql"));
         command.CommandText = schema.ReadToEnd();
         command.ExecuteNonQuery();
      }
   }
}

namespace GeneXus.Procedure
{
   public class GXProcedure
   {
      protected IGxContext context;
      protected bool IsMain;

      public virtual void initialize( )
      {
      }

      public virtual void cleanup( )
      {
      }

      protected void CallWebObject( string url )
      {
         context.RedirectUrl = url;
      }

      // The web application goes on after a procedure, so there is nothing to end.
      protected void exitApplication( )
      {
      }

      public static WaitCallback PropagateCulture( WaitCallback callback )
      {
         CultureInfo culture = CultureInfo.CurrentCulture;
         CultureInfo uiCulture = CultureInfo.CurrentUICulture;
         return state =>
         {
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            callback(state);
         };
      }
   }
}
