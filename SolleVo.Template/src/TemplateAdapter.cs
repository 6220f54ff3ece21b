/*
 * Renders rows of a DataTable, or a single DataRow, into text through an XML template whose first
 * datarow element lists the output pieces in order. The ApplyTemplate overloads load the template
 * from a path and the ApplyTemplateFromXml string overloads parse it from text. All of them hand
 * the parsed document to the ApplyTemplateFromXml overload that takes an XmlDocument, which
 * chooses the rows, applies any maxrows limit and calls ApplyTemplateWork once per row.
 * ApplyTemplateWork builds the floating-field arrays first, then emits datafield, floatfield,
 * floatfielddown, formatter, content and variable pieces. Each piece is wrapped by ApplyPreFormats
 * prefixes and ApplyFormats suffixes, and OverlayResult can write a piece over the tail of the
 * output. Caught failures are collected in the ref strError string, one message per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;

namespace SolleVo.Template
{
	/// <summary>
	/// Holds only static rendering methods; the row output is the concatenation of the pieces each
	/// template node produces, with no separators other than those the template attributes add.
	/// </summary>
	public class TemplateAdapter
	{
		public TemplateAdapter()
		{
		}

		/// <summary>
		/// Renders the rows of oDataTable with no fallback row, and shows missing fields as markers
		/// because the five-argument overload it calls passes true.
		/// </summary>
		public static string ApplyTemplate(string strTemplatePath, System.Data.DataTable oDataTable, string[,] sVarArr, ref string strError)
		{
			return ApplyTemplate(strTemplatePath, oDataTable, null, sVarArr, ref strError);
		}

		/// <summary>
		/// Renders a single row: the table argument is null, so the core method takes its DataRow
		/// branch.
		/// </summary>
		public static string ApplyTemplate(string strTemplatePath, System.Data.DataRow oDR, string[,] sVarArr, ref string strError)
		{
			return ApplyTemplate(strTemplatePath, null, oDR, sVarArr, ref strError);
		}

		/// <summary>
		/// Renders a template that needs no data row, for example one built only from content and
		/// variable nodes.
		/// </summary>
		public static string ApplyTemplate(string strTemplatePath, string[,] sVarArr, ref string strError)
		{
			// A one-column table holding a single empty-string row makes the datarow section
			// render exactly once; datafield names that match no column in it give the not-found
			// marker.
			System.Data.DataTable oDT = new System.Data.DataTable("EmptyDT");
			oDT.Columns.Add();
			oDT.Rows.Add(new object[] {""});
			return ApplyTemplate(strTemplatePath, oDT, null, sVarArr, ref strError);
		}

		/// <summary>
		/// Parses the template from a string, then renders it with the given missing-field
		/// behaviour; parse errors land in strError and the result stays empty.
		/// </summary>
		public static string ApplyTemplateFromXml(string sTemplateXml, System.Data.DataTable oDataTable, System.Data.DataRow oDR, string[,] sVarArr, bool bShowMissingField, ref string strError)
		{
			string sResultHtml = "";
			// Clearing the caller's variable first means strError afterwards holds only messages
			// from this call.
			strError = "";

			try
			{
				System.Xml.XmlDocument oXD = new System.Xml.XmlDocument();
				// With no resolver, the parser does not fetch external resources such as a DTD or
				// external entities while loading.
				oXD.XmlResolver = null;
				oXD.LoadXml(sTemplateXml);
				sResultHtml = ApplyTemplateFromXml(oXD, oDataTable, oDR, sVarArr, bShowMissingField, ref strError);
			}
			catch (Exception ex)
			{
				strError = StringListAppend(strError, "ApplyTemplate: " + ex.Message);
			}

			return (sResultHtml);
		}

		/// <summary>
		/// Same as the overload above, but always shows fields that are absent from the row as
		/// "[Not Found: name]" markers.
		/// </summary>
		public static string ApplyTemplateFromXml(string sTemplateXml, System.Data.DataTable oDataTable, System.Data.DataRow oDR, string[,] sVarArr, ref string strError)
		{
			string sResultHtml = "";
			strError = "";

			try
			{
				System.Xml.XmlDocument oXD = new System.Xml.XmlDocument();
				oXD.XmlResolver = null;
				oXD.LoadXml(sTemplateXml);
				sResultHtml = ApplyTemplateFromXml(oXD, oDataTable, oDR, sVarArr, true, ref strError);
			}
			catch (Exception ex)
			{
				strError = StringListAppend(strError, "ApplyTemplate: " + ex.Message);
			}

			return (sResultHtml);
		}
		/// <summary>
		/// Core renderer: chooses between the table rows and the single row, reads maxrows, and
		/// concatenates the ApplyTemplateWork output for each chosen row.
		/// </summary>
		public static string ApplyTemplateFromXml(System.Xml.XmlDocument oXD, System.Data.DataTable oDataTable, System.Data.DataRow oDR, string[,] sVarArr, bool bShowMissingField, ref string strError)
		{
			System.Text.StringBuilder sbTemp = new System.Text.StringBuilder("");
			strError = "";

			try
			{
				bool bWorkMaxRow = false;
				bool bWorkDataRow = false;
				int iWorkRows = 1;
				int iRowCounter = 0;
				// The table wins whenever it has at least one row, and oDR is ignored in that
				// case; the single row is used only when the table is null or empty.
				if (Microsoft.VisualBasic.Information.IsNothing(oDataTable) || oDataTable.Rows.Count < 1)
				{
					if (!Microsoft.VisualBasic.Information.IsNothing(oDR))
					{
						bWorkDataRow = true;
					}
					else
					{
						strError = "DataTable and DataRow do not exist";
					}
				}
				// Takes the first datarow element anywhere in the document. If the template has
				// none, the attribute access below fails, the catch records the message and the
				// result is empty.
				System.Xml.XmlNode oDRNode = oXD.SelectSingleNode("//datarow");
				// Attribute names are compared in lower case, so MaxRows and maxrows are the same.
				// A non-numeric value still turns the limit on, with the default of one row:
				// maxrows="abc" renders one row.
				foreach (System.Xml.XmlAttribute oAttrNode in oDRNode.Attributes)
				{
					string sAttrName = oAttrNode.Name.ToLower();
					if (sAttrName == "maxrows")
					{
						bWorkMaxRow = true;
						if (Microsoft.VisualBasic.Information.IsNumeric(oAttrNode.InnerText))
						{
							iWorkRows = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oAttrNode.InnerText);
						}
					}

				}
				if (!bWorkDataRow)
				{
					foreach (System.Data.DataRow oDRow in oDataTable.Rows)
					{
						// The limit is checked before each row is rendered. With maxrows="2" and
						// five rows, rows 0 and 1 render and the loop stops when the counter
						// reaches 2. maxrows="0" renders nothing. A negative value never equals
						// the counter, so every row renders.
						if (bWorkMaxRow == true && iRowCounter == iWorkRows)
						{
							break;
						}
						else
						{
							// strError is passed by ref, so messages from every row accumulate in
							// the same string.
							sbTemp.Append(ApplyTemplateWork(oDRNode, oDRow, sVarArr, bShowMissingField, ref strError));
							iRowCounter += 1;
						}
					}
				}
				else
				{
					// The single-row path ignores maxrows and renders oDR once.
					sbTemp.Append(ApplyTemplateWork(oDRNode, oDR, sVarArr, bShowMissingField, ref strError));
				}
			}
			catch (Exception ex)
			{
				strError = StringListAppend(strError, "ApplyTemplate: " + ex.Message);
			}

			return sbTemp.ToString();
		}
		/// <summary>
		/// Loads the template from a file path and renders it with an explicit missing-field
		/// setting; load and parse failures are reported through strError.
		/// </summary>
		public static string ApplyTemplate(string strTemplatePath, System.Data.DataTable oDataTable, System.Data.DataRow oDR, string[,] sVarArr, bool bShowMissingField, ref string strError)
		{
			string sResultHtml = "";
			strError = "";

			try
			{
				System.Xml.XmlDocument oXD = new System.Xml.XmlDocument();
				oXD.XmlResolver = null;
				oXD.Load(strTemplatePath);
				sResultHtml = ApplyTemplateFromXml(oXD, oDataTable, oDR, sVarArr, bShowMissingField, ref strError);
			}
			catch (Exception ex)
			{
				strError = StringListAppend(strError, "ApplyTemplate: " + ex.Message);
			}

			return (sResultHtml);
		}

		/// <summary>
		/// Path-based overload that always shows missing fields as markers.
		/// </summary>
		public static string ApplyTemplate(string strTemplatePath, System.Data.DataTable oDataTable, System.Data.DataRow oDR, string[,] sVarArr, ref string strError)
		{
			string sResultHtml = "";
			strError = "";

			try
			{
				System.Xml.XmlDocument oXD = new System.Xml.XmlDocument();
				oXD.XmlResolver = null;
				oXD.Load(strTemplatePath);
				sResultHtml = ApplyTemplateFromXml(oXD, oDataTable, oDR, sVarArr, true, ref strError);
			}
			catch (Exception ex)
			{
				strError = StringListAppend(strError, "ApplyTemplate: " + ex.Message);
			}

			return (sResultHtml);
		}

		/// <summary>
		/// Renders one row in two passes over the datarow children. Because the float arrays are
		/// filled in the first pass, a floatfieldsup or floatfieldsdown node may come after the
		/// floatfield nodes that read it. If several such nodes are present, the last one fills the
		/// array.
		/// </summary>
		private static string ApplyTemplateWork(System.Xml.XmlNode oDRNode, System.Data.DataRow oDR, string[,] sVarArr, bool bShowMissingField, ref string strError)
		{
			System.Text.StringBuilder sbResultTemp =new System.Text.StringBuilder("");
			string[] sFArr = null;
			string[] sFArrD = null;
			bool bUseVarArr = false;
			// Variable nodes produce output only when this holds; otherwise every variable node is
			// treated as empty.
			if (!Microsoft.VisualBasic.Information.IsNothing(sVarArr) && (sVarArr.Length >= 2) && (sVarArr.Rank == 2))
			{
				bUseVarArr = true;
			}

			foreach (System.Xml.XmlNode oXN in oDRNode.ChildNodes)
			{
				string sNodeName = oXN.Name.ToLower();
				if (sNodeName == "floatfieldsup")
				{
					foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
					{
						string sAttrName = oXA.Name.ToLower();
						if (sAttrName == "fieldlist" && oXA.InnerText.Length > 0)
						{
							// Names are split on commas and trimmed when they are used. "a,,b"
							// yields an empty middle name, which matches no column and gives an
							// empty string or a not-found marker.
							string[] sbFieldList = oXA.InnerText.Split(",".ToCharArray());
							if (sbFieldList.Length > 0)
							{
								// One slot per listed field. Items outside the array range are
								// caught below and become "[???]".
								sFArr = new string[sbFieldList.Length];
								for (int j = 0; j <= sbFieldList.Length - 1; j++)
								{
									// The value is kept in the slot matching its position in the
									// list, so the item attributes of the floatfield nodes index
									// this list, counted from 0.
									if (oDR.Table.Columns.Contains(sbFieldList[j].Trim()))
									{
										if (Microsoft.VisualBasic.Information.IsDBNull(oDR[sbFieldList[j].Trim()]))
										{
											sFArr[j] = "";
										}
										else
										{
											sFArr[j] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(oDR[sbFieldList[j].Trim()]);
										}
									}
									else if (bShowMissingField)
									{
										sFArr[j] = "[Not Found:" + sbFieldList[j].Trim() + "]";
									}
									else
									{
										sFArr[j] = "";
									}
								}
								// Moves values toward the front: each empty slot takes the nearest
								// later non-empty value, and that later slot is then cleared. ["",
								// "A", "", "B"] becomes ["A", "", "", "B"] at k=0 and ["A", "B",
								// "", ""] at k=1. A not-found marker counts as a value and moves
								// as well.
								for (int k = 0; k <= sbFieldList.Length - 1; k++)
								{
									if (sFArr[k].Length < 1)
									{
										for (int l = k + 1; l <= sbFieldList.Length - 1; l++)
										{
											if (sFArr[l].Length > 0)
											{
												sFArr[k] = sFArr[l];
												sFArr[l] = "";
												break;
											}
										}
									}
								}
							}
						}
					}
				}
				else if (sNodeName == "floatfieldsdown")
				{
					foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
					{
						string sAttrName = oXA.Name.ToLower();
						if (sAttrName == "fieldlist" && oXA.InnerText.Length > 0)
						{
							string[] sbFieldList = oXA.InnerText.Split(",".ToCharArray());
							if (sbFieldList.Length > 0)
							{
								// Same construction as the upward list, kept in a separate array
								// that only floatfielddown nodes read.
								sFArrD = new string[sbFieldList.Length];
								for (int j = 0; j <= sbFieldList.Length - 1; j++)
								{
									if (oDR.Table.Columns.Contains(sbFieldList[j].Trim()))
									{
										if (Microsoft.VisualBasic.Information.IsDBNull(oDR[sbFieldList[j].Trim()]))
										{
											sFArrD[j] = "";
										}
										else
										{
											sFArrD[j] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(oDR[sbFieldList[j].Trim()]);
										}
									}
									else if (bShowMissingField)
									{
										sFArrD[j] = "[Not Found:" + sbFieldList[j].Trim() + "]";
									}
									else
									{
										sFArrD[j] = "";
									}
								}
								// Mirror of the upward pass, working from the end: each empty slot
								// takes the nearest earlier value. ["A", "", "B", ""] becomes
								// ["A", "", "", "B"] at k=3 and then ["", "", "A", "B"] at k=2.
								for (int k = sbFieldList.Length - 1; k >= 0; k--)
								{
									if (sFArrD[k].Length < 1)
									{
										for (int l = k - 1; l >= 0; l--)
										{
											if (sFArrD[l].Length > 0)
											{
												sFArrD[k] = sFArrD[l];
												sFArrD[l] = "";
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Second pass: emits pieces in document order. Node names that are not handled here,
			// including floatfieldsup and floatfieldsdown, add nothing.
			foreach (System.Xml.XmlNode oXN in oDRNode.ChildNodes)
			{
				string sNodeName = oXN.Name.ToLower();
				if (sNodeName == "datafield")
				{
					// Unlike the float and variable nodes, a datafield defaults to applying its
					// prefix, width and suffix rules even when the value is empty;
					// applyformatsifempty="false" turns this off.
					bool bAllowEmpty = true;
					bool bIn_Date = false;
					bool bIn_Enum = false;
					bool bLeftPadding = false;
					bool bOverlay = false;
					int iOverlayTrack = 0;
					// -1 means no limit for both widths.
					int iMaxW = -1;
					int iMinW = -1;
					string sField = "";
					string sEnum = "";
					char cPChar = System.Convert.ToChar(" ");
					foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
					{
						string sAttrName = oXA.Name.ToLower();
						if (sAttrName == "field")
						{
							sField = oXA.InnerText;
						}
						else if (sAttrName == "minwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMinW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "maxwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMaxW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "padleft")
						{
							// Only a value that Convert.ToBoolean reads as false turns left
							// padding off; padleft="padleft", "true" or any unparseable text such
							// as "yes" turns it on.
							if (oXA.InnerText.ToLower() == "padleft")
							{
								bLeftPadding = true;
							}
							else
							{
								try
								{
									bLeftPadding = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bLeftPadding = true;
								}
							}
						}
						else if (sAttrName == "format")
						{
							// "number" is accepted but changes nothing; any other format text is
							// ignored in the same way.
							string sFormat = oXA.InnerText.ToLower();
							if (sFormat == "datetime")
							{
								bIn_Date = true;
							}
							else if (sFormat == "number")
							{
							}
							else if (sFormat == "enum")
							{
								bIn_Enum = true;
							}
						}
						else if (sAttrName == "enumlist")
						{
							sEnum = oXA.InnerText;
						}
						else if (sAttrName == "padchar")
						{
							// A padchar value longer than one character is ignored, and the space
							// stays in effect.
							if (oXA.InnerText.Length == 1)
							{
								cPChar = System.Convert.ToChar(oXA.InnerText);
							}
						}
						else if (sAttrName == "overlay")
						{
							// Only a negative integer turns on overlay; 0 or a positive value
							// leaves the piece to be appended normally.
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iOverlayTrack = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
								if (iOverlayTrack < 0)
								{
									bOverlay = true;
								}
							}
						}
						else if (sAttrName == "applyformatsifempty")
						{
							// Parsed like padleft: only text that Convert.ToBoolean reads as false
							// disables the empty-value formatting.
							if (oXA.InnerText.ToLower() == "applyformatsifempty")
							{
								bAllowEmpty = true;
							}
							else
							{
								try
								{
									bAllowEmpty = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bAllowEmpty = true;
								}
							}
						}
					}
					string sResult = "";
					try
					{
						if (oDR.Table.Columns.Contains(sField))
						{
							// A database null is rendered as an empty string, so it then follows
							// the applyformatsifempty rules.
							if (Microsoft.VisualBasic.Information.IsDBNull(oDR[sField]))
							{
								sResult = "";
							}
							else
							{
								sResult = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(oDR[sField]);
							}
						}
						else if (bShowMissingField)
						{
							sResult = "[Not Found: " + sField + "]";
						}
						else
						{
							sResult = "";
						}
					}
					catch (Exception ex)
					{
						// Reading the field failed; the marker is non-empty, so it is still
						// emitted with its formats.
						sResult = "[???]";
						strError = StringListAppend(strError, "ApplyTemplate Datafield: " + ex.Message);
					}
					if (bIn_Date)
					{
						try
						{
							// Converts the text to a date with the Visual Basic rules and prints
							// it as month/day/two-digit year with a 12-hour time. Text that fails
							// the conversion, including a not-found marker, becomes the
							// question-mark placeholder.
							sResult = Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(sResult), "MM/dd/yy h:mm:ss tt");
						}
						catch (Exception)
						{
							sResult = "??/??/?? ?:??:?? ?";
						}
					}
					if (bIn_Enum)
					{
						string[] sbEnumList = sEnum.Split(";".ToCharArray());
						// Maps a 1-based number to an entry of the semicolon list. With
						// enumlist="Open;Closed;Hold", the value "2" becomes "Closed". The values
						// "0" and "4" and non-numeric text are left unchanged.
						if (Microsoft.VisualBasic.Information.IsNumeric(sResult) && Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) <= sbEnumList.Length & Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) > 0)
						{
							sResult = sbEnumList[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) - 1];
						}
					}
					System.Text.StringBuilder sbTemp =new System.Text.StringBuilder("");
					// Prefixes and width rules apply only to a non-empty value, or to an empty one
					// when empty values are allowed.
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						// conditional_* prefixes look at the output written so far for this row.
						sbTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
						// A maxwidth below minwidth lowers minwidth to match. With min 10 and max
						// 4, the value is cut to 4 characters and never padded past 4.
						if (iMinW > -1 & iMaxW > -1 & iMaxW < iMinW)
						{
							iMinW = iMaxW;
						}
						// Truncation keeps the leftmost characters: "ABCDEFG" with maxwidth 3
						// becomes "ABC".
						if (sResult.Length > iMaxW & iMaxW > -1)
						{
							sResult = Microsoft.VisualBasic.Strings.Left(sResult, iMaxW);
						}
						// Example: "42" with minwidth 5, padchar "0" and left padding gives
						// "00042"; without left padding it gives "42   ". An allowed empty value
						// with minwidth 3 becomes three pad characters.
						if (sResult.Length < iMinW & iMinW > -1)
						{
							if (bLeftPadding)
							{
								sResult = sResult.PadLeft(iMinW, cPChar);
							}
							else
							{
								sResult = sResult.PadRight(iMinW, cPChar);
							}
						}
					}
					if (sResult.Length > 0)
					{
						sbTemp.Append(sResult);
					}
					// Suffix characters follow the same empty-value rule as the prefixes, so a
					// skipped empty field leaves no separator behind.
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyFormats(oXN));
					}
					// A piece that produced no text at all changes nothing, not even through
					// overlay.
					if (sbTemp.Length > 0)
					{
						if (bOverlay && iOverlayTrack < 0)
						{
							OverlayResult(ref sbResultTemp, sbTemp.ToString(), iOverlayTrack);
						}
						else
						{
							sbResultTemp.Append(sbTemp.ToString());
						}
					}
					continue;
				}
				else if (sNodeName == "floatfield")
				{
					// Float slots are often empty after compaction, so by default an empty float
					// piece writes nothing, not even its prefix or suffix characters.
					bool bAllowEmpty = false;
					bool bIn_Date = false;
					bool bIn_Enum = false;
					bool bLeftPadding = false;
					bool bOverlay = false;
					int iOverlayTrack = 0;
					int iFldIndex = -1;
					int iMaxW = -1;
					int iMinW = -1;
					string sEnum = "";
					char cPChar = System.Convert.ToChar(" ");
					foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
					{
						string sAttrName = oXA.Name.ToLower();
						if (sAttrName == "item")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iFldIndex = System.Convert.ToInt32(oXA.InnerText);
							}
						}
						else if (sAttrName == "minwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMinW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "maxwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMaxW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "padleft")
						{
							if (oXA.InnerText.ToLower() == "padleft")
							{
								bLeftPadding = true;
							}
							else
							{
								try
								{
									bLeftPadding = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bLeftPadding = true;
								}
							}
						}
						else if (sAttrName == "format")
						{
							string sFormat = oXA.InnerText.ToLower();
							if (sFormat == "datetime")
							{
								bIn_Date = true;
							}
							else if (sFormat == "number")
							{
							}
							else if (sFormat == "enum")
							{
								bIn_Enum = true;
							}
						}
						else if (sAttrName == "enumlist")
						{
							sEnum = oXA.InnerText;
						}
						else if (sAttrName == "padchar")
						{
							if (oXA.InnerText.Length == 1)
							{
								cPChar = System.Convert.ToChar(oXA.InnerText);
							}
						}
						else if (sAttrName == "overlay")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iOverlayTrack = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
								if (iOverlayTrack < 0)
								{
									bOverlay = true;
								}
							}
						}
						else if (sAttrName == "applyformatsifempty")
						{
							if (oXA.InnerText.ToLower() == "applyformatsifempty")
							{
								bAllowEmpty = true;
							}
							else
							{
								try
								{
									bAllowEmpty = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bAllowEmpty = true;
								}
							}
						}
					}
					string sResult = "";
					try
					{
						// Reads slot item of the upward array. If no floatfieldsup list was built
						// for this row, the array is null and the same "[???]" fallback applies.
						sResult = sFArr[iFldIndex];
					}
					catch (Exception ex)
					{
						sResult = "[???]";
						strError = StringListAppend(strError, "ApplyTemplate Floatfield: " + ex.Message);
					}
					if (bIn_Date)
					{
						try
						{
							sResult = Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(sResult), "MM/dd/yy h:mm:ss tt");
						}
						catch (Exception)
						{
							sResult = "??/??/?? ?:??:?? ?";
						}
					}
					if (bIn_Enum)
					{
						string[] sbEnumList = sEnum.Split(";".ToCharArray());
						if (Microsoft.VisualBasic.Information.IsNumeric(sResult) && Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) <= sbEnumList.Length & Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) > 0)
						{
							sResult = sbEnumList[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) - 1];
						}
					}
					System.Text.StringBuilder sbTemp =new System.Text.StringBuilder("");
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
						if (iMinW > -1 & iMaxW > -1 & iMaxW < iMinW)
						{
							iMinW = iMaxW;
						}
						if (sResult.Length > iMaxW & iMaxW > -1)
						{
							sResult = Microsoft.VisualBasic.Strings.Left(sResult, iMaxW);
						}
						if (sResult.Length < iMinW & iMinW > -1)
						{
							if (bLeftPadding)
							{
								sResult = sResult.PadLeft(iMinW, cPChar);
							}
							else
							{
								sResult = sResult.PadRight(iMinW, cPChar);
							}
						}
					}
					if (sResult.Length > 0)
					{
						sbTemp.Append(sResult);
					}
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyFormats(oXN));
					}
					if (sbTemp.Length > 0)
					{
						if (bOverlay && iOverlayTrack < 0)
						{
							OverlayResult(ref sbResultTemp, sbTemp.ToString(), iOverlayTrack);
						}
						else
						{
							sbResultTemp.Append(sbTemp.ToString());
						}
					}
					continue;
				}
				else if (sNodeName == "floatfielddown")
				{
					// Processed exactly like floatfield except that the value comes from the
					// downward array built from floatfieldsdown.
					bool bAllowEmpty = false;
					bool bIn_Date = false;
					bool bIn_Enum = false;
					bool bLeftPadding = false;
					bool bOverlay = false;
					int iOverlayTrack = 0;
					int iFldIndex = -1;
					int iMaxW = -1;
					int iMinW = -1;
					string sEnum = "";
					char cPChar = System.Convert.ToChar(" ");
					foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
					{
						string sAttrName = oXA.Name.ToLower();
						if (sAttrName == "item")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iFldIndex = System.Convert.ToInt32(oXA.InnerText);
							}
						}
						else if (sAttrName == "minwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMinW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "maxwidth")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iMaxW = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
							}
						}
						else if (sAttrName == "padleft")
						{
							if (oXA.InnerText.ToLower() == "padleft")
							{
								bLeftPadding = true;
							}
							else
							{
								try
								{
									bLeftPadding = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bLeftPadding = true;
								}
							}
						}
						else if (sAttrName == "format")
						{
							string sFormat = oXA.InnerText.ToLower();
							if (sFormat == "datetime")
							{
								bIn_Date = true;
							}
							else if (sFormat == "number")
							{
							}
							else if (sFormat == "enum")
							{
								bIn_Enum = true;
							}
						}
						else if (sAttrName == "enumlist")
						{
							sEnum = oXA.InnerText;
						}
						else if (sAttrName == "padchar")
						{
							if (oXA.InnerText.Length == 1)
							{
								cPChar = System.Convert.ToChar(oXA.InnerText);
							}
						}
						else if (sAttrName == "overlay")
						{
							if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
							{
								iOverlayTrack = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
								if (iOverlayTrack < 0)
								{
									bOverlay = true;
								}
							}
						}
						else if (sAttrName == "applyformatsifempty")
						{
							if (oXA.InnerText.ToLower() == "applyformatsifempty")
							{
								bAllowEmpty = true;
							}
							else
							{
								try
								{
									bAllowEmpty = System.Convert.ToBoolean(oXA.InnerText);
								}
								catch
								{
									bAllowEmpty = true;
								}
							}
						}
					}
					string sResult = "";
					try
					{
						// Reads slot item of the downward array. A missing list, a missing item
						// attribute (index -1) or an index past the end all end in "[???]".
						sResult = sFArrD[iFldIndex];
					}
					catch (Exception ex)
					{
						sResult = "[???]";
						strError = StringListAppend(strError, "ApplyTemplate Floatfield: " + ex.Message);
					}
					if (bIn_Date)
					{
						try
						{
							sResult = Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(sResult), "MM/dd/yy h:mm:ss tt");
						}
						catch (Exception)
						{
							sResult = "??/??/?? ?:??:?? ?";
						}
					}
					if (bIn_Enum)
					{
						string[] sbEnumList = sEnum.Split(";".ToCharArray());
						if (Microsoft.VisualBasic.Information.IsNumeric(sResult) && Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) <= sbEnumList.Length & Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) > 0)
						{
							sResult = sbEnumList[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sResult) - 1];
						}
					}
					System.Text.StringBuilder sbTemp =new System.Text.StringBuilder("");
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
						if (iMinW > -1 & iMaxW > -1 & iMaxW < iMinW)
						{
							iMinW = iMaxW;
						}
						if (sResult.Length > iMaxW & iMaxW > -1)
						{
							sResult = Microsoft.VisualBasic.Strings.Left(sResult, iMaxW);
						}
						if (sResult.Length < iMinW & iMinW > -1)
						{
							if (bLeftPadding)
							{
								sResult = sResult.PadLeft(iMinW, cPChar);
							}
							else
							{
								sResult = sResult.PadRight(iMinW, cPChar);
							}
						}
					}
					if (sResult.Length > 0)
					{
						sbTemp.Append(sResult);
					}
					if (sResult.Length > 0 || (sResult.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyFormats(oXN));
					}
					if (sbTemp.Length > 0)
					{
						if (bOverlay && iOverlayTrack < 0)
						{
							OverlayResult(ref sbResultTemp, sbTemp.ToString(), iOverlayTrack);
						}
						else
						{
							sbResultTemp.Append(sbTemp.ToString());
						}
					}
					continue;
				}
				else if (sNodeName == "formatter")
				{
					// A formatter writes only its prefix and suffix characters, always, and
					// ignores applyformatsifempty and overlay.
					sbResultTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
					sbResultTemp.Append(ApplyFormats(oXN));
					continue;
				}
				else if (sNodeName == "content")
				{
					// Writes the element's literal inner text between its prefix and suffix
					// characters, with no width, format or overlay handling.
					sbResultTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
					sbResultTemp.Append(oXN.InnerText);
					sbResultTemp.Append(ApplyFormats(oXN));
					continue;
				}
				else if (sNodeName == "variable")
				{
					// Without a usable variable array none of the attributes are read, so the
					// value stays empty, empty values are not allowed and the node emits nothing.
					bool bAllowEmpty = false;
					bool bOverlay = false;
					int iOverlayTrack = 0;
					string sVarValue = "";
					string sAttrName;
					if (bUseVarArr)
					{
						foreach (System.Xml.XmlAttribute oXA in oXN.Attributes)
						{
							sAttrName = oXA.Name.ToLower();
							if (sAttrName == "name")
							{
								if (!Microsoft.VisualBasic.Information.IsNothing(oXA.InnerText) && oXA.InnerText.Length > 0)
								{
									// Names are matched case-insensitively against column 0 and
									// the first match wins. A matching row whose value is null
									// ends the search and leaves the variable empty instead of
									// trying later duplicates.
									for (int i = 0; i <= sVarArr.GetUpperBound(0); i++)
									{
										if (!Microsoft.VisualBasic.Information.IsNothing(sVarArr[i, 0]) && sVarArr[i, 0].ToLower() == oXA.InnerText.ToLower())
										{
											if (Microsoft.VisualBasic.Information.IsNothing(sVarArr[i, 1]))
											{
												break;
											}
											sVarValue = sVarArr[i, 1];
											break;
										}
									}
								}
							}
							else if (sAttrName == "overlay")
							{
								if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
								{
									iOverlayTrack = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText);
									if (iOverlayTrack < 0)
									{
										bOverlay = true;
									}
								}
							}
							else if (sAttrName == "applyformatsifempty")
							{
								if (oXA.InnerText.ToLower() == "applyformatsifempty")
								{
									bAllowEmpty = true;
								}
								else
								{
									try
									{
										bAllowEmpty = System.Convert.ToBoolean(oXA.InnerText);
									}
									catch
									{
										bAllowEmpty = true;
									}
								}
							}
						}
					}
					System.Text.StringBuilder sbTemp =new System.Text.StringBuilder("");
					// Variables get prefixes, suffixes and overlay, but no width, padding, date or
					// enum handling.
					if (sVarValue.Length > 0 || (sVarValue.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyPreFormats(oXN, sbResultTemp.Length));
					}
					if (sVarValue.Length > 0)
					{
						sbTemp.Append(sVarValue);
					}
					if (sVarValue.Length > 0 || (sVarValue.Length == 0 && bAllowEmpty != false))
					{
						sbTemp.Append(ApplyFormats(oXN));
					}
					if (sbTemp.Length > 0)
					{
						if (bOverlay && iOverlayTrack < 0)
						{
							OverlayResult(ref sbResultTemp, sbTemp.ToString(), iOverlayTrack);
						}
						else
						{
							sbResultTemp.Append(sbTemp.ToString());
						}
					}
					continue;
				}
			}

			return sbResultTemp.ToString();
		}

		/// <summary>
		/// Writes sOverlay over the last characters of sb when iOverlayBackTrack is negative. Each
		/// leading space of sOverlay is dropped and moves the backtrack one step toward zero. With
		/// sb "ABCDEF", "  XYZ" and -4, the piece becomes "XYZ" with -2; the last two characters
		/// are removed, giving "ABCDXYZ". If the spaces bring the count to 0, the stripped piece is
		/// simply appended. The absolute backtrack must not exceed sb.Length, or the Remove call
		/// throws.
		/// </summary>
		public static void OverlayResult(ref System.Text.StringBuilder sb, string sOverlay, int iOverlayBackTrack)
		{
			while (sOverlay.StartsWith(" ") && iOverlayBackTrack < 0)
			{
				iOverlayBackTrack++;
				sOverlay = sOverlay.Remove(0, 1);
			}
			if (iOverlayBackTrack < 0)
			{
				// When the piece covers the whole backtracked tail, the tail is cut and the piece
				// appended, which can lengthen the text.
				if (sOverlay.Length >= System.Math.Abs(iOverlayBackTrack))
				{
					sb.Remove(sb.Length + iOverlayBackTrack, System.Math.Abs(iOverlayBackTrack)).Append(sOverlay);
				}
				else
				{
					// When the piece is shorter, it replaces just its own length starting |n| back
					// and keeps the rest of the tail. "ABCDEF" with "XY" and -4 gives i=2 and
					// "ABXYEF".
					int i = sb.Length + iOverlayBackTrack;
					sb.Remove(i, sOverlay.Length).Insert(i, sOverlay);
				}
			}
			else
			{
				sb.Append(sOverlay);
			}
		}

		/// <summary>
		/// Builds the suffix text from the node's attributes in the order they appear. Each numeric
		/// attribute appends its character that many times. Non-numeric counts are ignored, and
		/// zero or negative counts add nothing to the loops.
		/// </summary>
		private static string ApplyFormats(System.Xml.XmlNode oNode, string sParent = "")
		{
			System.Text.StringBuilder sbResultTemp = new System.Text.StringBuilder("");
			foreach (System.Xml.XmlAttribute oXA in oNode.Attributes)
			{
				string sAttrName = oXA.Name.ToLower();
				if (sAttrName == "spacer")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						sbResultTemp.Append(Microsoft.VisualBasic.Strings.Space(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText)));
					}
				}
				else if (sAttrName == "comma")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append(",");
						}
					}
				}
				else if (sAttrName == "pipe")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("|");
						}
					}
				}
				else if (sAttrName == "crlf")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\r\n");
						}
					}
				}
				else if (sAttrName == "crff")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							// Each count adds a carriage return followed by a form feed, two
							// characters in all.
							sbResultTemp.Append("\r").Append("\f");
						}
					}
				}
				else if (sAttrName == "tab")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\t");
						}
					}
				}
				else if (sAttrName == "cr")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\r");
						}
					}
				}
				else if (sAttrName == "lf")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\n");
						}
					}
				}
				else if (sAttrName == "ff")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\f");
						}
					}
				}
				else if (sAttrName == "gs")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001D');
						}
					}
				}
				else if (sAttrName == "rs")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001E');
						}
					}
				}
				else if (sAttrName == "esc")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001B');
						}
					}
				}
				else if (sAttrName == "binary")
				{
					if (oXA.InnerText.Length >= 3 && oXA.InnerText.IndexOf(",") >= 0)
					{
						// The value is "code,count": the character with that code is repeated
						// count times, e.g. "9,1" writes one tab.
						string[] sbThoseTwo = oXA.InnerText.Split(",".ToCharArray(), 2);
						// The split keeps at most two parts, so "65,3,x" leaves "3,x" as the
						// count, which is not numeric, and nothing is written.
						if (sbThoseTwo.Length > 1 && Microsoft.VisualBasic.Information.IsNumeric(sbThoseTwo[0]) && Microsoft.VisualBasic.Information.IsNumeric(sbThoseTwo[1]))
						{
							for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sbThoseTwo[1]); i++)
							{
								sbResultTemp.Append(Microsoft.VisualBasic.Strings.Chr(System.Convert.ToInt32(sbThoseTwo[0])));
							}
						}
					}
				}
			}
			return sbResultTemp.ToString();
		}

		/// <summary>
		/// Builds the prefix text from the "l"-prefixed attributes in attribute order, mirroring
		/// ApplyFormats. The conditional_ variants add their characters only when iParentLength is
		/// positive. Each row starts with an empty buffer, so conditional_lcrlf="1" on the first
		/// piece of a row adds nothing, while on any later piece with output before it the same
		/// attribute adds a line break.
		/// </summary>
		private static string ApplyPreFormats(System.Xml.XmlNode oNode, int iParentLength = 0)
		{
			System.Text.StringBuilder sbResultTemp = new System.Text.StringBuilder("");
			foreach (System.Xml.XmlAttribute oXA in oNode.Attributes)
			{
				string sAttrName = oXA.Name.ToLower();
				if (sAttrName == "lspacer")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						sbResultTemp.Append(Microsoft.VisualBasic.Strings.Space(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText)));
					}
				}
				else if (sAttrName == "ltab")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\t");
						}
					}
				}
				else if (sAttrName == "lcomma")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append(",");
						}
					}
				}
				else if (sAttrName == "lpipe")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("|");
						}
					}
				}
	            else if (sAttrName == "lcrff")
	            {
		            if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
		            {
		                for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
		                {
		                    sbResultTemp.Append("\r").Append("\f");
		                }
		            }
	            }
	            else if (sAttrName == "lcrlf")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\r\n");
						}
					}
				}
				else if (sAttrName == "lcr")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\r");
						}
					}
				}
				else if (sAttrName == "llf")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\n");
						}
					}
				}
				else if (sAttrName == "lff")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\f");
						}
					}
				}
				else if (sAttrName == "lgs")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001D');
						}
					}
				}
				else if (sAttrName == "lrs")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001E');
						}
					}
				}
				else if (sAttrName == "lesc")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText))
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append('\u001B');
						}
					}
				}
				else if (sAttrName == "lbinary")
				{
					if (oXA.InnerText.Length >= 3 && oXA.InnerText.IndexOf(",") >= 0)
					{
						string[] sbThoseTwo = oXA.InnerText.Split(",".ToCharArray(), 2);
						if (sbThoseTwo.Length > 1 && Microsoft.VisualBasic.Information.IsNumeric(sbThoseTwo[0]) && Microsoft.VisualBasic.Information.IsNumeric(sbThoseTwo[1]))
						{
							for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sbThoseTwo[1]); i++)
							{
								sbResultTemp.Append(Microsoft.VisualBasic.Strings.Chr(System.Convert.ToInt32(sbThoseTwo[0])));
							}
						}
					}
				}
				else if (sAttrName == "conditional_lcrlf")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText) && iParentLength > 0)
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\r\n");
						}
					}
				}
				else if (sAttrName == "conditional_lspacer")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText) && iParentLength > 0)
					{
						sbResultTemp.Append(Microsoft.VisualBasic.Strings.Space(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText)));
					}
				}
				else if (sAttrName == "conditional_ltab")
				{
					if (Microsoft.VisualBasic.Information.IsNumeric(oXA.InnerText) && iParentLength > 0)
					{
						for (int i = 1; i <= Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oXA.InnerText); i++)
						{
							sbResultTemp.Append("\t");
						}
					}
				}
			}
			return sbResultTemp.ToString();
		}

		/// <summary>
		/// Joins messages with a line break between entries only: "" plus "A" gives "A", and "A"
		/// plus "B" gives "A", a line break, then "B". A null list is treated as empty.
		/// </summary>
		private static string StringListAppend(string strList, string strAppend)
		{
			if (Microsoft.VisualBasic.Information.IsNothing(strList))
			{
				strList = "";
			}
			if (strList.Length > 0)
			{
				strList += "\r\n";
			}
			strList += strAppend;
			return strList;
		}

	}
}
