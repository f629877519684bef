/*
 * Writes formatted messages to the console and, once Init has opened a timestamped, auto-flushing
 * log file, to that file as well. Each destination filters messages through its own verbosity
 * mask.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Aoc {
public static class Logger {
	public enum RenameType { Sec }
	/// <summary>
	/// FileVerbosity starts at zero, so nothing reaches the file until it is set.
	/// </summary>
	public static SourceLevels ScreenVerbosity = SourceLevels.Information, FileVerbosity;
	public static string LogFileName;
	static StreamWriter file;
	public static void Init( RenameType rename, string dir, string prefix, bool append ) {
		LogFileName = Path.Combine( dir, prefix + DateTime.Now.ToString( "_yyyyMMdd_HHmmss" ) + ".log" );
		file = new StreamWriter( LogFileName, append ) { AutoFlush = true };
	}
	static void Write( TraceEventType type, string fmt, object[] args ) {
		string line = String.Format( fmt, args );
		// Each TraceEventType is a single bit inside SourceLevels: with Information (15),
		// Information events (8) print but Verbose ones (16) do not.
		if( ( ScreenVerbosity & (SourceLevels)type ) != 0 )
			Console.WriteLine( line );
		if( file != null && ( FileVerbosity & (SourceLevels)type ) != 0 )
			file.WriteLine( line );
	}
	public static void WriteInfo( string fmt, params object[] args ) { Write( TraceEventType.Information, fmt, args ); }
	public static void WriteError( string fmt, params object[] args ) { Write( TraceEventType.Error, fmt, args ); }
	public static void WriteDebug( string fmt, params object[] args ) { Write( TraceEventType.Verbose, fmt, args ); }
}
}
