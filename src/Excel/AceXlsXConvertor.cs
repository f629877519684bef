/*
 * Handles OpenXML workbooks. Cells lists formula cells, optionally narrowed to one sheet and one
 * cell, and refreshes the links table from the workbook's DDE external links. Map then rewrites
 * link references in each formula. For checking, it turns links into service| text for the
 * base-class patterns. ConvertToAce instead rewrites M2K links into Ace RTD calls in a copy of the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aoc;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solvelin.Ace.Excel {
public class AceXlsXConvertor : AceXlsConvertor {
	/// <summary>
	/// Holds one entry per external reference in workbook order: service and topic for DDE links,
	/// null otherwise. Map indexes into it, so Cells must run first.
	/// </summary>
	List<string[]> links;
	protected override string Read( string fileName, ExcelFileProps props ) {
		using( var doc = SpreadsheetDocument.Open( fileName, false ) ) {
			props.Macro = doc.WorkbookPart.VbaProjectPart != null;
			return string.Join( "\n", Cells( doc.WorkbookPart, null, null ).Select( sc => Map( sc.Item2.CellFormula.Text, false ) ) );
		}
	}
	public override string ConvertToAce( string fileName, string outputFileName, string sheetName, string cellRef ) {
		try {
			File.Copy( fileName, outputFileName, true );
			using( var doc = SpreadsheetDocument.Open( outputFileName, true ) )
				foreach( var (sheet, c) in Cells( doc.WorkbookPart, sheetName, cellRef ).ToList() ) {
					string f = c.CellFormula.Text, ace = Map( f, true );
					if( ace == f ) continue;
					Logger.WriteDebug( "{0}!{1}: {2} => {3}", sheet, c.CellReference, f, ace );
					c.CellFormula.Text = ace;
					// Clearing the cached value leaves no stale result behind the rewritten
					// formula.
					c.CellValue = null;
				}
		} catch( Exception e ) {
			return e.Message;
		}
		return null;
	}
	IEnumerable<(string, Cell)> Cells( WorkbookPart wp, string sheetName, string cellRef ) {
		links = wp.Workbook.Descendants<ExternalReference>().Select( r => ( (ExternalWorkbookPart)wp.GetPartById( r.Id ) ).ExternalLink.GetFirstChild<DdeLink>() )
			.Select( d => d == null ? null : new[] { d.DdeService.Value, d.DdeTopic.Value } ).ToList();
		return from s in wp.Workbook.Descendants<Sheet>() where sheetName == null || s.Name.Value == sheetName
			from c in ( (WorksheetPart)wp.GetPartById( s.Id ) ).Worksheet.Descendants<Cell>()
			where c.CellFormula != null && ( cellRef == null || string.Compare( c.CellReference, cellRef, true ) == 0 )
			select ( s.Name.Value, c );
	}
	string Map( string formula, bool ace ) {
		// Matches either a numbered link, [n]!item, or an inline service|topic!item, where topic
		// and item may be single-quoted.
		return Regex.Replace( formula, @"(?:\[(\d+)\]|\b(\w+)\|('[^']*'|[\w.]+))!('[^']*'|[\w.]+)", m => {
			// Link numbers start at 1, so [1] reads links[0].
			string[] l = m.Groups[1].Success ? links[int.Parse( m.Groups[1].Value ) - 1] : new[] { m.Groups[2].Value, m.Groups[3].Value };
			// Non-DDE links, and any service other than M2K when converting, leave the text
			// unchanged.
			if( l == null || ace && string.Compare( l[0], "M2K", true ) != 0 )
				return m.Value;
			if( ace )
				return String.Format( "RTD(\"Ace\",,\"{0}\",\"{1}\")", l[1].Trim( '\'' ), m.Groups[4].Value.Trim( '\'' ) );
			// When checking, only the service survives: [2]!x, with link 2 served by Trade1,
			// becomes Trade1|.
			return l[0] + "|";
		} );
	}
}
}
