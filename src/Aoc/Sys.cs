/*
 * Builds a sibling path with a suffix before the extension: "dir\book.xlsx" plus "_ace" gives
 * "dir\book_ace.xlsx".
 */
using System.IO;

namespace Aoc {
public static class Sys {
	public static string GetNewFileName( string file, string postfix ) {
		return Path.Combine( Path.GetDirectoryName( file ), Path.GetFileNameWithoutExtension( file ) + postfix + Path.GetExtension( file ) );
	}
}
}
