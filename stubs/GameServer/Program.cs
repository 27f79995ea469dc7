// Stand-in for the game's server: runs it alone, `GameServer <port> [data folder]`, until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			int port;
			if( args.Length < 1 || !int.TryParse( args[0], out port ) || port <= 0 || port > 65535 )
			{
				Console.Error.WriteLine( "usage: GameServer <port> [data folder]" );
				return 2;
			}

			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += ( sender, e ) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += ( sender, e ) => stop.Set();

			using( var server = new Server( port, args.Length > 1 ? args[1] : null ) )
			{
				server.Log = Console.Out;
				server.Start();
				Console.WriteLine( "[GameServer] listening on " + server.Url + " (the game's API under " + server.Url.TrimEnd( '/' ) + Server.ApiPrefix + "/), Ctrl+C stops it" );
				stop.Wait();
			}
			return 0;
		}
	}
}
