/*
 * Declares the converter contract, whose methods return an error message or null, together with
 * detected file properties.
 */
namespace Solvelin.Ace.Excel {
/// <summary>
/// The value order matches the Kinds pattern indexes used for detection.
/// </summary>
public enum ExcelFileType { None, Trade1RTD, Trade1DDE, MegamaDDE }
public class ExcelFileProps {
	public ExcelFileType Type;
	public bool Macro;
}
public interface IAceExcelConvertor {
	string CheckFile( string fileName, out ExcelFileProps props );
	string ConvertToAce( string fileName, string outputFileName, string sheetName, string cellRef );
}
}
