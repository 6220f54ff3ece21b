/*
 * Shows login messages in a read-only RichTextBox, turning percent-sign markup into RTF formatting
 * and link placeholders into clickable links. The three-argument constructor reads optional XML
 * message data for the text, hide-box caption and links, then runs PlaceLinks, FormatForRTF and
 * SetClickArea in that order, since link positions are counted in markup-free text and click
 * rectangles need the rendered layout. MessageLinks is the shared state: mouse handlers hit-test
 * its rectangles to set the cursor, open http or https links and turn them purple, and resizing
 * rebuilds the rectangles. OK returns No when the visible hide box is ticked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using SolleVo.Utility.Xml;

namespace SolleVo.AQua.Remote
{

    /// <summary>
    /// Displays login messages with simple formatting and clickable links.
    /// </summary>
    internal class LoginMessages : Form
    {

        #region CLASS_MEMBERS_AND_CONSTANTS

        private Button btOK;
        private CheckBox chkHide;
        private Panel pnlRTBHolder;
        /// <summary>
        /// Holds the message; its Text, Rtf, selection and character positions are read and
        /// rewritten by the formatting and hit-test methods.
        /// </summary>
        private RichTextBox txtMessages;
        /// <summary>
        /// Matches a color attribute whose quoted value is a letters-only name, rgb(r, g, b) with
        /// one to three digits each, or # followed by six hex digits.
        /// </summary>
        private const string csRxFontColor = "(color\\s*=\\s*\"([a-zA-Z]+|rgb\\(\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*\\)|#[0-9a-fA-F]{6})\")";
        /// <summary>
        /// Matches a size attribute with a whole-number quoted value; FormatFontTags reads only the
        /// digits between the quotes.
        /// </summary>
        private const string csRxFontSize = "(size\\s*=\\s*\"\\d+\")";
        /// <summary>
        /// Matches a whole opening font tag such as %font size="12" color="red"%: color alone, size
        /// alone, or both in either order separated by whitespace, closed by %.
        /// </summary>
        private const string csRxFullFontTag = "%font\\s+((color\\s*=\\s*\"([a-zA-Z]+|rgb\\(\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*\\)|#[0-9a-fA-F]{6})\")|" +
                                                    "(size\\s*=\\s*\"\\d+\")|((size\\s*=\\s*\"\\d+\")\\s+" +
                                                    "(color\\s*=\\s*\"([a-zA-Z]+|rgb\\(\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*\\)|#[0-9a-fA-F]{6})\"))|((color\\s*=\\s*\"([a-zA-Z]+|rgb\\(\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*,\\s*\\d{1,3}\\s*\\)|#[0-9a-fA-F]{6})\")\\s+" +
                                                    "(size\\s*=\\s*\"\\d+\")))\\s*%";
        /// <summary>
        /// Matches an RTF color table holding at least one \red\green\blue entry; a table with no
        /// entries does not match.
        /// </summary>
        private const string csRxColorTable = "{\\\\colortbl\\s?;(\\s?\\\\red\\d+\\\\green\\d+\\\\blue\\d+;\\s?)+}";
        /// <summary>
        /// Matches the RTF font table, after which InsertColorTable places a new color table.
        /// </summary>
        private const string csRxFontTbl = "{\\\\fonttbl({[\\\\\\w\\d\\s]+;})+}";
        /// <summary>
        /// Matches a link placeholder like %#LinkID:12#%; PlaceLinks takes the ID from character 9
        /// up to the closing #%, giving 12.
        /// </summary>
        private const string csLinkPlaceholder = "%#LinkID:\\d+#%";
        private System.ComponentModel.Container components;
        /// <summary>
        /// Links parsed from the message data; PlaceLinks fills each StartPosition and SetClickArea
        /// each LinkArea, which the mouse handlers then hit-test.
        /// </summary>
        private List<Link> MessageLinks = new List<Link>();
        #endregion //CLASS_MEMBERS_AND_CONSTANTS

        #region CONSTRUCTOR_METHODS
        /// <summary>
        /// Shows the text as given: no links are parsed and the percent markup is not converted to
        /// RTF.
        /// </summary>
        public LoginMessages(string sMessages)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            if (Icon != null)
                ShowIcon = true;

            txtMessages.Text = sMessages;
            ResetSelection();
        }

        /// <summary>
        /// Starts from sMessages, then lets optional XML message data replace the text, caption the
        /// hide checkbox and supply links before the markup is converted.
        /// </summary>
        public LoginMessages(string sMessages, string sMessageType, string sMessageData)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            if (Icon != null)
                ShowIcon = true;

            txtMessages.Text = sMessages;
            ResetSelection();

            string sHideText = null;
            if (!string.IsNullOrWhiteSpace(sMessageData))
            {
                string sLinkMessage = null;
                // LinkMessage takes precedence over Message; either replaces sMessages only when
                // it is not blank.
                if (XmlUtil.IsNode(sMessageData, "/MessageData/LinkMessage"))
                    sLinkMessage = XmlUtil.NodeStringVal(sMessageData, "/MessageData/LinkMessage");
                else if (XmlUtil.IsNode(sMessageData, "/MessageData/Message"))
                    sLinkMessage = XmlUtil.NodeStringVal(sMessageData, "/MessageData/Message");

                if (XmlUtil.IsNode(sMessageData, "/MessageData/HideText"))
                    sHideText = XmlUtil.NodeStringVal(sMessageData, "/MessageData/HideText");

                if (XmlUtil.IsNode(sMessageData, "/MessageData/Snooze"))
                    XmlUtil.NodeIntVal(sMessageData, "/MessageData/Snooze");

                // GetLinks builds a new list, so links exist only when the data has a Links node;
                // otherwise MessageLinks stays empty and PlaceLinks does nothing.
                if (XmlUtil.IsNodeList(sMessageData, "/MessageData/Links"))
                    MessageLinks = GetLinks(sMessageData);

                if (!string.IsNullOrWhiteSpace(sLinkMessage))
                    txtMessages.Text = sLinkMessage;
            }

            switch (sMessageType)
            {
                case "I":
                    if (string.IsNullOrWhiteSpace(sHideText))
                        chkHide.Text = "Do not show this message again";
                    else
                        chkHide.Text = sHideText;
                    chkHide.Visible = true;
                    break;
                case "S":
                    if (string.IsNullOrWhiteSpace(sHideText))
                        chkHide.Text = "Dismiss this message for now";
                    else
                        chkHide.Text = sHideText;
                    chkHide.Visible = true;
                    break;
                default:
                    break;
            }

            // Order matters: PlaceLinks must see the raw markup to count positions, FormatForRTF
            // then turns markup into control words so the visible text matches those positions,
            // and SetClickArea measures the rendered layout.
            PlaceLinks();
            FormatForRTF();
            SetClickArea();
        }
        #endregion //CONSTRUCTOR_METHODS

        /// <summary>
        /// Returns a new list with one Link per child of the first Links node, reading LinkID, URL
        /// and LinkText from each child as a Link element; the local list hides the field of the
        /// same name, which this method leaves untouched.
        /// </summary>
        public List<Link> GetLinks(string sXML)
        {
            List<Link> MessageLinks = new List<Link>();

            if (XmlUtil.IsNodeList(sXML, "/MessageData/Links"))
            {
                foreach (XmlNode Node in XmlUtil.NodeLists(sXML, "/MessageData/Links")[0].ChildNodes)
                {
                    Link CurrentLink = new Link();
                    CurrentLink.ID = XmlUtil.NodeStringVal(Node.OuterXml, "/Link/LinkID");
                    CurrentLink.URL = XmlUtil.NodeStringVal(Node.OuterXml, "/Link/URL");
                    CurrentLink.LinkText = XmlUtil.NodeStringVal(Node.OuterXml, "/Link/LinkText");

                    MessageLinks.Add(CurrentLink);
                }
            }

            return MessageLinks;
        }

        #region TEXT_MANIPULATION/DISPLAY

        /// <summary>
        /// Replaces each link placeholder with %a%LinkText%/a% and records where the link text
        /// starts in the text as it will appear once markup is gone.
        /// </summary>
        public void PlaceLinks()
        {
            if (MessageLinks.Count == 0)
                return;

            // Removes bold, italic, underline, font and anchor tags so match indexes count only
            // characters that stay visible after FormatForRTF.
            Regex RxExclusions = new Regex(string.Format("%/?b%|%/?i%|%/?u%|{0}|%/font%|%/?a%", csRxFullFontTag));
            string sTmpLinkText = RxExclusions.Replace(txtMessages.Text, "");

            Regex RxLinkID = new Regex(csLinkPlaceholder);
            Match LinkID = RxLinkID.Match(sTmpLinkText);
            int iPlacedLinks = 0;
            while (LinkID.Success)
            {
                // The ID is the text between the nine-character prefix %#LinkID: and #%; First
                // throws if no parsed link has that ID.
                Link LinkInfo = MessageLinks.Where(w => w.ID == LinkID.Value.Substring(9, LinkID.Value.IndexOf("#%") - 9)).First();
                // Earlier links left seven marker characters each (%a% plus %/a%) in the working
                // copy, so they are subtracted. Example: in "See %#LinkID:1#% and %#LinkID:2#%"
                // with texts here and there, the second placeholder sits at 20 after the first is
                // placed, and 20 - 7 = 13, where there starts in "See here and there".
                LinkInfo.StartPosition = LinkID.Index - (iPlacedLinks * "%a%%/a%".Length);

                // Both copies are updated: the working copy so the next search moves on, the box
                // text so FormatLinks later finds the %a% markers. Replace swaps every identical
                // placeholder, but only this link's start is recorded.
                sTmpLinkText = sTmpLinkText.Replace(LinkID.Value, string.Format("%a%{0}%/a%", LinkInfo.LinkText));
                txtMessages.Text = txtMessages.Text.Replace(LinkID.Value, string.Format("%a%{0}%/a%", LinkInfo.LinkText));
                iPlacedLinks++;

                // Searching again from the start finds the next remaining placeholder because
                // placed ones are gone.
                LinkID = RxLinkID.Match(sTmpLinkText);
            }
        }

        /// <summary>
        /// Processes the text to determine the position and size of the clickable
        ///     area of the links on the screen.
        /// </summary>
        public void SetClickArea()
        {
            // Appends rectangles to each LinkArea, so callers must clear them first when
            // recomputing, as LoginMessages_ResizeEnd does.
            foreach (Link CurrentLink in MessageLinks)
            {
                List<Tuple<string, int, int>> WordLocations = new List<Tuple<string, int, int>>();
                // Words are located one by one so a link that wraps gets one rectangle per line it
                // spans.
                string[] sLinkWords = CurrentLink.LinkText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int iNextWordPos = 0;
                for (int i = 0; i < sLinkWords.Length; i++)
                {
                    // Each word is found in LinkText from the previous word's offset, then shifted
                    // by StartPosition into a box character index; its line comes from the box's
                    // current wrapping.
                    int iWordPos = CurrentLink.StartPosition + CurrentLink.LinkText.IndexOf(sLinkWords[i], iNextWordPos);

                    WordLocations.Add(new Tuple<string, int, int>(sLinkWords[i], iWordPos, txtMessages.GetLineFromCharIndex(iWordPos)));
                    iNextWordPos = iWordPos - CurrentLink.StartPosition;
                }

                // For each line from the first to the last the link touches, the rectangle runs
                // from the first word on that line to the end of the last.
                for (int iLine = WordLocations.Min(m => m.Item3);
                    iLine <= WordLocations.Max(m => m.Item3);
                    iLine++)
                {
                    var FirstInLine = WordLocations.Where(w => w.Item3 == iLine).First();
                    var LastInLine = WordLocations.Where(w => w.Item3 == iLine).Last();

                    // Width and height come from measuring that substring in the box's base font,
                    // not in any per-character RTF formatting.
                    Size LinkDimensions = TextRenderer.MeasureText(txtMessages.Text.Substring(FirstInLine.Item2, LastInLine.Item2 + LastInLine.Item1.Length - FirstInLine.Item2), txtMessages.Font);
                    Point LinkTopLeft = txtMessages.GetPositionFromCharIndex(FirstInLine.Item2);

                    // SizeInPoints * 96 / 72 assumes 96 pixels per inch; e.g. a 12-point line in
                    // the 8.5-point box gives 16 - 11.33, so the top moves down 4 pixels.
                    float fLargestFont = GetLargestFontOnLine(iLine).SizeInPoints * 96 / 72;       //get the font pixel size (in points, converted to pixels),
                    float fRTBFont = txtMessages.Font.SizeInPoints * 96 / 72;                       //  for the largest font on the Y line as well as the font of the RTB,
                    LinkTopLeft.Y += (int)(fLargestFont - fRTBFont);                                //  then offset the clickable area by the difference

                    CurrentLink.LinkArea.Add(new Rectangle(LinkTopLeft, LinkDimensions));
                }
            }

            ResetSelection();
        }

        /// <summary>
        /// Returns the first link, in MessageLinks order, with a rectangle containing the point, or
        /// null when none does; coordinates are relative to the box.
        /// </summary>
        public Link GetLinkFromCoordinates(int xPos, int yPos)
        {
            foreach (var aLink in MessageLinks)
            {
                if (aLink.LinkArea.Any(a => a.Contains(xPos, yPos)))
                    return aLink;
            }

            return null;
        }

        /// <summary>
        /// Ensures pure blue is in the color table, then replaces %a% with that color plus
        /// underline and %/a% with default color and no underline; the trailing space ends each
        /// control word and is not shown. If no table could be made, the index is 0, the default
        /// color.
        /// </summary>
        public string FormatLinks(string sRTFText)
        {
            sRTFText = InsertColor(sRTFText, Color.Blue);
            int iCFBlue = GetColorIndex(sRTFText, Color.Blue);
            return sRTFText.Replace("%a%", string.Format("\\cf{0}\\ul ", iCFBlue)).Replace("%/a%", "\\cf0\\ul0 ");
        }

        /// <summary>
        /// Recolors the clicked link by position: links sorted by their first rectangle's top, then
        /// left, are taken to appear in the same order as their color codes in the RTF.
        /// </summary>
        public void TurnLinkPurple(int x, int y)
        {
            List<Link> MessageLinksYX = MessageLinks.OrderBy(o => o.LinkArea[0].Y).ThenBy(t => t.LinkArea[0].X).ToList();
            int LinkNum = -1;
            for (int i = 0; i < MessageLinksYX.Count; i++)
            {
                if (MessageLinksYX[i].LinkArea.Any(a => a.Contains(x, y)))
                {
                    LinkNum = i;
                    break;
                }
            }
            //at this point, LinkNum should refer to the RitchTextBox index of the link on the Y,X line clicked
            string sRTFText = txtMessages.Rtf;
            // Purple is added if absent, which appends to the table and leaves existing indexes,
            // so the blue index stays valid.
            sRTFText = InsertColor(sRTFText, Color.Purple);
            int iCFBlue = GetColorIndex(sRTFText, Color.Blue);                  //Finds the positions and associated numbers of changes in color to %a%..%/a% text
            int iCFPurple = GetColorIndex(sRTFText, Color.Purple);

            Regex RxFindBlue = new Regex(string.Format("\\\\cf[{0}{1}]\\\\ul ", (iCFBlue != 0) ? iCFBlue.ToString() : "", (iCFPurple != 0) ? iCFPurple.ToString() : ""));
            MatchCollection BlueMatches = RxFindBlue.Matches(sRTFText);
            // LinkNum is -1 when no link contains the point; txtMessages_MouseClick calls this
            // only after GetLinkFromCoordinates found a link there.
            int iBlueStartOfMatch = BlueMatches[LinkNum].Index;
            sRTFText = sRTFText.Remove(iBlueStartOfMatch, BlueMatches[LinkNum].Length);
            // Only the color code is swapped; the underline stays.
            sRTFText = sRTFText.Insert(iBlueStartOfMatch, string.Format("\\cf{0}\\ul ", iCFPurple));
            txtMessages.Rtf = sRTFText;

        }

        private string InsertColorTable(string sRTF, Color color)
        {
            return InsertColorTable(sRTF, color.R, color.G, color.B);
        }

        /// <summary>
        /// With an existing table, appends the color through InsertColor; otherwise builds a table
        /// whose leading semicolon is the default entry 0, so the new color gets index 1, and
        /// inserts it right after the font table. Without a font table the text comes back
        /// unchanged.
        /// </summary>
        private string InsertColorTable(string sRTF, byte byRed, byte byGreen, byte byBlue)
        {
            if (Regex.IsMatch(sRTF, csRxColorTable))
            {
                return InsertColor(sRTF, byRed, byGreen, byBlue);
            }
            else
            {
                string sColorTable = string.Format("{{\\colortbl;\\red{0}\\green{1}\\blue{2};}}", byRed, byGreen, byBlue);
                return Regex.Replace(sRTF, csRxFontTbl, m => { return m.Value + sColorTable; });
            }
        }

        public int GetColorIndex(string sRTF, Color color)
        {
            return GetColorIndex(sRTF, color.R, color.G, color.B);
        }

        /// <summary>
        /// Returns the 1-based position of the exact \redR\greenG\blueB entry, matching what \cfN
        /// expects since entry 0 is the default; returns 0 when there is no table or no match.
        /// Example: in {\colortbl ;\red0\green0\blue255;\red128\green0\blue128;}, purple gives 2.
        /// </summary>
        public int GetColorIndex(string sRTF, byte byRed, byte byGreen, byte byBlue)
        {
            Regex RxColorTable = new Regex(csRxColorTable);
            Match ColorTable = RxColorTable.Match(sRTF);
            if (!ColorTable.Success)
                return 0;

            Regex RxColorString = new Regex(@"\\red\d+\\green\d+\\blue\d+");
            MatchCollection Colors = RxColorString.Matches(ColorTable.Value);
            for (int i = 0; i < Colors.Count; i++)
            {
                if (Colors[i].Value.Equals(string.Format("\\red{0}\\green{1}\\blue{2}", byRed, byGreen, byBlue)))
                    return i + 1;
            }
            return 0;
        }

        public string InsertColor(string sRTF, Color color)
        {
            return InsertColor(sRTF, color.R, color.G, color.B);
        }
        /// <summary>
        /// Returns the text unchanged when the color is already in the table, creates a table when
        /// there is none, and otherwise adds the entry before the table's closing brace, so it
        /// takes the next index.
        /// </summary>
        public string InsertColor(string sRTF, byte byRed, byte byGreen, byte byBlue)
        {
            Regex myRegex = new Regex(csRxColorTable);
            Match colorTable = myRegex.Match(sRTF);
            // With no table, colorTable.Value is empty and this test fails, leading to the next
            // branch.
            if (Regex.IsMatch(colorTable.Value, string.Format("\\\\red{0}\\\\green{1}\\\\blue{2}", byRed, byGreen, byBlue)))
                return sRTF;
            else if (!Regex.IsMatch(sRTF, csRxColorTable))
                return InsertColorTable(sRTF, byRed, byGreen, byBlue); ;
            string sColorString = string.Format("\\red{0}\\green{1}\\blue{2};", byRed, byGreen, byBlue);
            // Length - 1 points at the closing brace; e.g. {\colortbl ;\red0\green0\blue255;}
            // becomes {\colortbl ;\red0\green0\blue255;\red128\green0\blue128;}.
            return sRTF.Insert(colorTable.Index + (colorTable.Value.Length - 1), sColorString);
        }

        /// <summary>
        /// Reads the RTF the box generated from the plain text, where the percent markup is still
        /// literal, converts it in three passes and writes it back.
        /// </summary>
        public void FormatForRTF()
        {
            string sRTFText = txtMessages.Rtf;
            sRTFText = FormatBasic(sRTFText);
            sRTFText = FormatLinks(sRTFText);
            sRTFText = FormatFontTags(sRTFText);
            txtMessages.Rtf = sRTFText;
        }

        /// <summary>
        /// Each tag becomes an RTF toggle; the trailing space ends the control word and is not
        /// displayed.
        /// </summary>
        public string FormatBasic(string sRTFText)
        {
            return sRTFText.Replace("%b%", "\\b ").Replace("%/b%", "\\b0 ").Replace("%i%", "\\i ")
                .Replace("%/i%", "\\i0 ").Replace("%u%", "\\ul ").Replace("%/u%", "\\ul0 ");
        }

        /// <summary>
        /// Turns each opening font tag into \fs and optional \cf codes, adding colors to the table
        /// as needed, and each %/font% back to the box's base size and default color, so tags do
        /// not nest.
        /// </summary>
        public string FormatFontTags(string sRTFText)
        {
            float baseSize = txtMessages.Font.SizeInPoints;
            string sMidBit = "";

            Regex RxFontTag = new Regex(csRxFullFontTag);
            // NextMatch keeps walking the input the regex first ran on while replacements build up
            // in sRTFText; Replace swaps every identical tag, so repeats of a tag find nothing
            // left.
            for (Match m = RxFontTag.Match(sRTFText); m.Success; m = m.NextMatch())
            {
                sMidBit = "";
                string size = Regex.Match(m.Value, csRxFontSize).Value;
                string color = Regex.Match(m.Value, csRxFontColor).Value;

                float fSize = baseSize;
                if (!string.IsNullOrEmpty(size))
                {
                    size = size.Substring(size.IndexOf('"') + 1, (size.LastIndexOf('"') - size.IndexOf('"') - 1));
                    if (!float.TryParse(size, out fSize))
                        fSize = baseSize;
                }
                // \fs counts half-points, rounded away from zero: size="12" gives \fs24, and no
                // size gives the base 8.5 points as \fs17.
                sMidBit += string.Format("\\fs{0}", (int)Math.Round(fSize * 2, MidpointRounding.AwayFromZero));

                byte[] Colorbyte = new byte[3];
                if (!string.IsNullOrEmpty(color))
                {
                    Color FontColor = Color.Black;
                    color = color.Substring(color.IndexOf('"') + 1, (color.LastIndexOf('"') - color.IndexOf('"')) - 1);     //gets the string wrapped in the first set of double-quotes
                    if (color.StartsWith("rgb(", StringComparison.InvariantCultureIgnoreCase))//if rgb, get values in the first set of parens
                    {
                        // Takes the first number after the opening parenthesis, the one between
                        // the commas and the one before the closing parenthesis; if any exceeds
                        // 255 the byte parse fails and the color stays black.
                        string[] sColors = new string[] {
                            Regex.Match(color, @"(?<=\(\s*)\d{1,3}").Value,
                            Regex.Match(color, @"(?<=,\s*)\d{1,3}(?=\s*,)").Value,
                            Regex.Match(color, @"\d{1,3}(?=\s*\))").Value
                        };
                        if (byte.TryParse(sColors[0], out Colorbyte[0]) && byte.TryParse(sColors[1], out Colorbyte[1]) && byte.TryParse(sColors[2], out Colorbyte[2]))
                            FontColor = Color.FromArgb(Colorbyte[0], Colorbyte[1], Colorbyte[2]);
                    }
                    else if (color[0] == '#')
                    {
                        // The tag pattern allows only # plus six hex digits here.
                        FontColor = ColorTranslator.FromHtml(color);
                    }
                    else
                    {
                        // Unknown names give a color with alpha 0, replaced by black.
                        FontColor = Color.FromName(color);
                        if (FontColor.A == 0)
                            FontColor = Color.Black;
                    }

                    // Either way, a tag's pure blue or purple gets a table entry distinct from the
                    // exact blue and purple that the link code looks up with GetColorIndex.
                    if (FontColor.R == 0 && FontColor.G == 0 && FontColor.B == 255)       //quick hack to fix fact that blue doesn't come out correctly in the RTF when using Color.FromName()
                        FontColor = Color.FromArgb(0, 0, 254);
                    if (FontColor.R == 128 && FontColor.G == 0 && FontColor.B == 128)     //quick hack to fix fact that purple doesn't come out correctly in the RTF when using Color.FromName()
                        FontColor = Color.FromArgb(127, 0, 127);

                    // Index 0 means absent, so the color is added before its index is read again.
                    if (GetColorIndex(sRTFText, FontColor) < 1)
                        sRTFText = InsertColor(sRTFText, FontColor);

                    sMidBit += string.Format("\\cf{0}", GetColorIndex(sRTFText, FontColor));

                }

                sRTFText = sRTFText.Replace(m.Value, string.Format("{0} ", sMidBit));
            }

            return sRTFText.Replace("%/font%", string.Format("\\fs{0}\\cf0 ", (int)Math.Round(baseSize * 2, MidpointRounding.AwayFromZero)));
        }

        /// <summary>
        /// Iterates through every character on a certain line within the text in the 
        /// text box of the form to find the largest font on that line.
        /// This is used primarily to determine the height of the links for the clickable area.
        /// </summary>
        /// <param name="iLineNum">integer representing the line number</param>
        /// <returns>The largest font found on the selected line</returns>
        public Font GetLargestFontOnLine(int iLineNum)
        {
            // Starts at 1 point so any real character font on the line is larger; a line with no
            // characters returns this 1-point font.
            Font LargestFont = new Font(txtMessages.Font.FontFamily, 1F);
            // Scans from the first character, selecting each one on the line, and stops at the
            // first character past it.
            for (int i = 0; i < txtMessages.Text.Length; i++)
            {
                if (txtMessages.GetLineFromCharIndex(i) == iLineNum)
                {
                    txtMessages.Select(i, 1);
                    if (txtMessages.SelectionFont.SizeInPoints > LargestFont.SizeInPoints)
                        LargestFont = txtMessages.SelectionFont;
                }
                else if (txtMessages.GetLineFromCharIndex(i) > iLineNum)
                    break;
            }
            // Selecting characters moved the caret, so it is put back at the start.
            ResetSelection();
            return LargestFont;
        }

        /// <summary>
        /// Resets selection back to the beginning of the text in the RichTextBox.
        /// </summary>
        public void ResetSelection()
        {
            txtMessages.SelectionStart = 0;
            txtMessages.SelectionLength = 0;
        }
        #endregion //TEXT_MANIPULATION/DISPLAY

        #region FORM_CODE
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btOK = new System.Windows.Forms.Button();
            this.chkHide = new System.Windows.Forms.CheckBox();
            this.pnlRTBHolder = new System.Windows.Forms.Panel();
            this.txtMessages = new System.Windows.Forms.RichTextBox();
            this.pnlRTBHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btOK.Location = new System.Drawing.Point(509, 117);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // chkHide
            // 
            this.chkHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkHide.AutoSize = true;
            this.chkHide.Location = new System.Drawing.Point(12, 121);
            this.chkHide.Name = "chkHide";
            this.chkHide.Size = new System.Drawing.Size(48, 17);
            this.chkHide.TabIndex = 101;
            this.chkHide.Text = "Hide";
            this.chkHide.UseVisualStyleBackColor = true;
            this.chkHide.Visible = false;
            // 
            // pnlRTBHolder
            // 
            this.pnlRTBHolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRTBHolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRTBHolder.Controls.Add(this.txtMessages);
            this.pnlRTBHolder.Location = new System.Drawing.Point(12, 12);
            this.pnlRTBHolder.Name = "pnlRTBHolder";
            this.pnlRTBHolder.Size = new System.Drawing.Size(572, 87);
            this.pnlRTBHolder.TabIndex = 100;
            // 
            // txtMessages
            // 
            this.txtMessages.BackColor = System.Drawing.SystemColors.Control;
            this.txtMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.txtMessages.Location = new System.Drawing.Point(0, 0);
            this.txtMessages.Margin = new System.Windows.Forms.Padding(0);
            this.txtMessages.Name = "txtMessages";
            this.txtMessages.ReadOnly = true;
            this.txtMessages.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtMessages.Size = new System.Drawing.Size(570, 85);
            this.txtMessages.TabIndex = 0;
            this.txtMessages.Text = "";
            this.txtMessages.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtMessages_MouseClick);
            this.txtMessages.MouseLeave += new System.EventHandler(this.txtMessages_MouseLeave);
            this.txtMessages.MouseMove += new System.Windows.Forms.MouseEventHandler(this.txtMessages_MouseMove);
            // 
            // LoginMessages
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btOK;
            this.ClientSize = new System.Drawing.Size(596, 152);
            this.Controls.Add(this.pnlRTBHolder);
            this.Controls.Add(this.chkHide);
            this.Controls.Add(this.btOK);
            this.MinimumSize = new System.Drawing.Size(240, 130);
            this.Name = "LoginMessages";
            this.ShowIcon = false;
            this.Text = "Messages";
            this.ResizeEnd += new System.EventHandler(this.LoginMessages_ResizeEnd);
            this.pnlRTBHolder.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion //FORM_CODE

        #region EVENT_HANDLERS

        private void btOK_Click(object sender, EventArgs e)
        {
            // Ticking the box counts only while it is shown; Escape also runs this handler, as
            // btOK is the cancel button.
            if (chkHide.Checked && chkHide.Visible)
                this.DialogResult = DialogResult.No;
            else
                this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens only absolute http or https URLs; any other URL, or any exception in the try
        /// block, leads to the offer to copy the URL.
        /// </summary>
        private void txtMessages_MouseClick(object sender, MouseEventArgs e)
        {
            Link LinkClicked = GetLinkFromCoordinates(e.X, e.Y);
            if (LinkClicked == null)
                return;

            try
            {
                Uri LinkUri;
                if (!Uri.TryCreate(LinkClicked.URL, UriKind.Absolute, out LinkUri) ||
                    (LinkUri.Scheme != Uri.UriSchemeHttp && LinkUri.Scheme != Uri.UriSchemeHttps))
                    throw new UriFormatException();

                Process.Start(LinkUri.AbsoluteUri);
                // The link turns purple only after the browser start returned.
                TurnLinkPurple(e.X, e.Y);
            }
            catch (Exception)
            {
                if (MessageBox.Show("Could not follow the link.\r\nWould you like to copy the URL to the clipboard?",
                                    "Link Error",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Clipboard.SetText(LinkClicked.URL);
                }
            }
        }

        private void txtMessages_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void txtMessages_MouseMove(object sender, MouseEventArgs e)
        {
            // Switches the form cursor to a hand over any link rectangle.
            if (MessageLinks.Any(a => a.LinkArea.Any(a2 => a2.Contains(e.Location))))
                this.Cursor = Cursors.Hand;
            else
                this.Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// Resizing can rewrap the text, so rectangles are cleared first because SetClickArea
        /// appends rather than replaces.
        /// </summary>
        private void LoginMessages_ResizeEnd(object sender, EventArgs e)
        {
            foreach (Link CurrentLink in MessageLinks)
            {
                CurrentLink.LinkArea.Clear();
            }
            SetClickArea();
        }
        #endregion //EVENT_HANDLERS
    }
}
