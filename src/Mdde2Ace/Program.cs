/*
 * Command-line tool that checks an Excel workbook for old DDE and RTD expressions and macros, and
 * can convert it to Ace formulas. Main parses the options, picks a convertor by file extension
 * through Create, and runs CheckFile, which fills the file properties. Without -do it stops after
 * printing the check results. With -do it sets up logging next to the output file and calls
 * ConvertToAce, which can be limited to one sheet and one cell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Aoc;
using Solvelin.Ace.Excel;

namespace Mdde2Ace  {
internal class Program {
static string Usage = @"Usage: [options] src_file_name (xlsx,xlsm) 
Check and convert Excel file with old Megama dde and formulas to Ace formulas 
If no options specified, perform a simple check for old megama dde and formulas 
Options:
 -do : run the converting process. 
 -out [FileNam]: output file name . if not specified use src_file_name with '-ToAce' postfix
 -sheet [Name]: do only the given sheet name. 
 -cell [cell reference]: do only the given cell reference eg B3.
 -debug: show debug logs messages 
";
static void Main(string[] args) {
	// The option spec marks -out, -sheet and -cell as taking a string value, and exactly one
	// positional argument, the source file, is required.
	Args.ProcessOptions( args, "-?; -do ; -out :s; -debug; -sheet :s ; -cell :s; ");
	if( Args.bopt("-?") || Args.List.Count != 1 ) {
		Console.WriteLine( Usage );
		return;
	}
	string fileName = Args.List[0];
	if( !File.Exists(fileName) ) {
		Console.WriteLine( "Bad or missing file: [{0}]", fileName);
		return;
	}
	bool check = !Args.bopt("-do");
	if(check)
		Console.WriteLine("Start check excel file {0} for M2k experssions.", fileName);
	IAceExcelConvertor convertor = Create(fileName);
	if( convertor == null ) {
		Console.WriteLine("Invaild file extension: must be xlsx, xlsm or xls(-check only) : {0}", fileName);
		return;
	}
	ExcelFileProps props;
	string err = convertor.CheckFile( fileName, out props);
	// In check mode a CheckFile error ends the run here; in convert mode it is only logged after
	// the logger is initialised, so it reaches the log file.
	if( err != null && check ) {
		Console.WriteLine( err );
		return;
	}
	// At most one of these three type lines reports a match, since props.Type holds a single
	// value.
	Console.WriteLine("The file {0}contains M2k DDE expersion!", props.Type == ExcelFileType.MegamaDDE ? "" : "does not ");
	Console.WriteLine("The file {0}contains Trade1 DDE expersion!", props.Type == ExcelFileType.Trade1DDE ? "" : "does not ");
	Console.WriteLine("The file {0}contains Trade1 RTD expersion!", props.Type == ExcelFileType.Trade1RTD ? "" : "does not ");
	Console.WriteLine("The file {0}contains Macros!", props.Macro ? "" : "does not ");
	if( check ) return;

	string outputFileName = null;
	if(Args.Opt.ContainsKey("-out"))
		outputFileName = Args.Opt["-out"];
	else outputFileName = Sys.GetNewFileName( fileName, "-ToAce");
	SourceLevels level = SourceLevels.Information;
	if(Args.bopt("-debug"))
		level = SourceLevels.Verbose;
	Logger.ScreenVerbosity = level; 
	Logger.FileVerbosity = level;
	// The log file is placed in the output file's directory and named after it.
	String dir = Path.GetDirectoryName( outputFileName );
	string prefix = Path.GetFileNameWithoutExtension( outputFileName );
	Logger.Init( Logger.RenameType.Sec, dir, prefix, false );
	Logger.WriteInfo( "Start to convert {0}. out put file {1}.Log file: {2} ", fileName, outputFileName, Logger.LogFileName );
	if(err != null) {
		Logger.WriteError( err );
		return;
	}
	string shName = null;
	if(Args.bopt("-sheet"))
		shName = Args.Opt["-sheet"];
	string cellRef = null;
	if(Args.bopt("-cell"))
		cellRef = Args.Opt["-cell"];
	err = convertor.ConvertToAce( fileName, outputFileName, shName, cellRef);
	if(err != null)
		Logger.WriteError( "Failed to convert file: {0}", err);
	else Logger.WriteInfo( "Finish successfully. output file {0}.", outputFileName); 
}

public static IAceExcelConvertor Create( string fileName ) {
	string ext = Path.GetExtension(fileName);
	IAceExcelConvertor convertor = null; 
	// Only the exact extension .xls, in any case, selects the xls convertor, while .xlsx and .xlsm
	// in any case select the other one; for example Book.XLSM gets AceXlsXConvertor.
	if( string.Compare( ext, ".xls", true) == 0){
		convertor = new AceXlsConvertor();
	} else if( Regex.IsMatch( ext,@"\.xls[xm]$", RegexOptions.IgnoreCase)) {
		convertor = new AceXlsXConvertor();
	} else { 
		Logger.WriteError( "file extenstion not supported" );
		return null;
	}
	return convertor;
}

}
} // ns Mdde2Ace
