/*
 * Splits command-line arguments into declared options, which go into Opt, and everything else,
 * which goes into List; both are static and keep growing across calls.
 */
using System.Collections.Generic;

namespace Aoc {
public static class Args {
	public static List<string> List = new List<string>();
	public static Dictionary<string, string> Opt = new Dictionary<string, string>();
	public static void ProcessOptions( string[] args, string spec ) {
		// Wrapping the spec in semicolons makes each lookup match a whole entry: "-o:s; -v"
		// becomes ";-o:s;-v;", and ":s" marks an option that takes a value.
		spec = ";" + spec.Replace( " ", "" ) + ";";
		for( int i = 0; i < args.Length; i++ ) {
			// A value option given as the last argument has no value to take, so unless it is also
			// declared as a flag it lands in List.
			if( spec.Contains( ";" + args[i] + ":s;" ) && i + 1 < args.Length )
				Opt[args[i]] = args[++i];
			else if( spec.Contains( ";" + args[i] + ";" ) )
				Opt[args[i]] = "";
			else List.Add( args[i] );
		}
	}
	public static bool bopt( string name ) {
		return Opt.ContainsKey( name );
	}
}
}
