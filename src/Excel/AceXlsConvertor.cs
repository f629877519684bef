/*
 * Classifies a binary workbook by matching its formulas and external-link URLs against regex
 * patterns, and records whether it holds a VBA project. CheckFile calls the virtual Read, which
 * subclasses override for other formats. Errors come back as message strings, and null means
 * success.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Solvelin.Ace.Excel {
public class AceXlsConvertor : IAceExcelConvertor {
	/// <summary>
	/// Each index k equals the ExcelFileType value it assigns; slot 0 stays null because None is
	/// never matched.
	/// </summary>
	static string[] Kinds = { null, @"\bRTD\(\s*""Trade1", @"\bTrade1\|", @"\bM2K\|" };
	public string CheckFile( string fileName, out ExcelFileProps props ) {
		props = new ExcelFileProps();
		try {
			string formulas = Read( fileName, props );
			// Later patterns overwrite earlier ones, so a file with both Trade1 RTD and M2K links
			// ends up as MegamaDDE.
			for( int k = 1; k < Kinds.Length; k++ )
				if( Regex.IsMatch( formulas, Kinds[k], RegexOptions.IgnoreCase ) )
					props.Type = (ExcelFileType)k;
		} catch( Exception e ) {
			return e.Message;
		}
		return null;
	}
	protected virtual string Read( string fileName, ExcelFileProps props ) {
		using( var stream = File.OpenRead( fileName ) ) {
			var wb = new HSSFWorkbook( stream );
			props.Macro = wb.Directory.HasEntry( "_VBA_PROJECT_CUR" );
			// Each \x03 in a link URL becomes '|' so external references can match the Trade1| and
			// M2K| patterns.
			var formulas = wb.InternalWorkbook.Records.OfType<SupBookRecord>().Where( r => r.IsExternalReferences ).Select( r => r.URL.Replace( '\x03', '|' ) ).ToList();
			foreach( ISheet sheet in wb )
				foreach( IRow row in sheet )
					formulas.AddRange( row.Where( c => c.CellType == CellType.Formula ).Select( c => c.CellFormula ) );
			return string.Join( "\n", formulas );
		}
	}
	public virtual string ConvertToAce( string fileName, string outputFileName, string sheetName, string cellRef ) {
		return "xls files can only be checked";
	}
}
}
