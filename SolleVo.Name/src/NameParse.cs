/*
 * Splits a free-form personal name into prefix, first name, middle part, last name and suffix, and
 * separately rewrites last-name-first strings into first-name-first order. Parse normalizes and
 * uppercases the text, tokenizes it, then passes one shared token list through findPrefix,
 * findSuffix, findLastName and findFirstName in that order. Each step removes the tokens it claims
 * and writes into the same NameParts, so later steps only see what earlier ones left. Word-list
 * matches are exact whole-token comparisons, which is why the input is uppercased first. reorder,
 * guided by GuessNameOrder when no order is given, works on the raw string and never uses the
 * token pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace SolleVo.Name
{
    /// <summary>
    /// Parse name out of text
    /// </summary>
    public class NameParse
    {
        // texts are all cased just the same
        private string[] aSimplePrefixes = {"&", "1LT", "2LT", "ADM", "ADMIRAL", "AND", "ATTN", "ATTN:", "BR", "BRG", "BRGEN", "BRO", "BROTHER", "C&O", "C/O",
            "CAPT", "CAPTAIN", "CDR", "CHAPLAIN", "CMSGT" , "COL", "COL-MRS", "COLONEL", "CPL", "CPT", "D&M", "D-M", "D/M", "DEACON", "DOCTOR", "DR", "DR-",
            "DR-MRS", "DRANDDR", "DRANDMRS", "DRANDMS", "DRMRS", "DRMS", "DRS", "EVANGELIST", "FATHER", "FR", "GEN", "GENERAL", "HON", "HONORABLE", "JUDGE",
            "LADY", "LORD", "LT", "LTC", "LTCOL", "LTG", "M&M", "M-M", "M/M", "MADAME", "MAJ", "MAJOR", "MASTER", "MESSRS", "MINISTER", "MIS", "MISS", "MISSES",
            "MISTER", "MONSIEUR", "MOTHER", "MR", "MR-", "MR-MRS", "MRANDMRS", "MRANDMS", "MRMRS", "MRMS", "MRS", "MRS-", "MS", "MS-", "MSES", "MSG", "MSGR",
            "MSGT", "MSR", "MSS", "PASTOR", "PRESIDENT", "PROF", "PROF-MRS", "PROFESOR", "PROFESSOR", "RABBI", "RCV", "REV", "REV-DR", "REVERAND", "REVEREND",
            "REVS", "SARGEANT", "SEN", "SENATOR", "SENIOR", "SENORITA", "SGM", "SGT", "SIR", "SIS", "SISTER", "SR", "SSG", "SSGT", "STR", "TSG", "TSGT"};
        /// <summary>
        /// Matched from the end of the token list by findSuffix, and by GuessNameOrder against the
        /// text after the last comma or semicolon. Several entries (SR, SENIOR, MS, REV, &amp;,
        /// AND) also appear in aSimplePrefixes, and findPrefix runs first, so such a token at the
        /// very front is taken as a prefix.
        /// </summary>
        string[] aSimpleSuffixes = { "&", "1ST", "2ND", "3D", "3RD", "4TH", "AND", "BVM", "CIC", "CLA", "CLU", "CPA", "DC", "DDS", "DJ", "DJD", "DMD", "DO",
            "DPM", "DVM", "EDD", "ESQ", "ESQUIRE", "ETAL", "FNP", "I", "II", "III", "IIII", "IV", "JD", "JR", "JUNIOR", "LPN", "MA", "MD", "MD-PA", "MS", "OD",
            "OSB", "OSBM", "OSF", "PHARMD", "PHD", "RET", "RETIRED", "REV", "RN", "SENIOR", "SJ", "SM", "SR", "THE", "TRUSTEE", "TTEE", "USA", "USAF", "USMC",
            "USN", "V", "VI" };
        /// <summary>
        /// Last-name particles joined to the chosen last name even when that leaves no token for a
        /// first name: JOHN ST CLAIR gives ST CLAIR with first name JOHN, while ST CLAIR alone
        /// gives last name ST CLAIR and no first name.
        /// </summary>
        string[] aLNamePrefixes1 = { "LA", "LE", "MC", "SAINT", "ST", "VANDER", "VANDE", "VON", "VONDER", "VONDE" };
        /// <summary>
        /// Particles joined only when at least two tokens precede the last name, so one is left for
        /// the first name: JOHN DE LEON gives DE LEON, while DE LEON alone gives last name LEON and
        /// first name DE.
        /// </summary>
        string[] aLNamePrefixes2 = { "DA", "DE", "DEL", "DES", "DI", "DU", "EL", "MAC", "VAN" };
        /// <summary>
        /// Needs three tokens before the last name, so JOHN Q O HARA gives last name O HARA, while
        /// JOHN O HARA keeps O as the middle initial.
        /// </summary>
        string[] aLNamePrefixes3 = { "O" };
        /// <summary>
        /// First-name starters that usually pull the following token into the first name (JO BETH),
        /// and that stop findLastName's three-token heuristic from moving a token into the last
        /// name.
        /// </summary>
        string[] aFNamePrefixes = { "LE", "JO" };
        /// <summary>
        /// Second halves of compound first names: when one of these is the second remaining token,
        /// findFirstName joins it to the first (MARY ANN) and findLastName's heuristic leaves the
        /// tokens alone.
        /// </summary>
        string[] aFNameAdd = { "ANN", "BETH", "CLAIRE", "CLARE", "DEE", "ELLEN", "FAYE", "JEAN", "JO", "KAY", "KAYE", "LEE", "LOU", "LOUISE", "LYN", "MAE", "MARIE", "RAE", "SUE" };
        /// <summary>
        /// Two-letter tokens accepted as whole names; any other two-letter token in a first or
        /// middle slot is read as two initials, so JK alone becomes first name J with middle
        /// initial K, while ED stays a first name.
        /// </summary>
        string[] aFNameMin = { "AI", "AJ", "AL", "AN", "BO", "CI", "CO", "CY", "DE", "DI", "DO", "DU", "EB", "ED", "EJ", "EL", "EV", "FU", "GO", "HA", "HE",
            "HI", "HO", "HU", "JO", "KA", "KI", "KO", "LA", "LE", "LI", "LO", "LU", "LY", "MA", "MI", "MO", "MU", "MY", "NI", "PA", "RE", "SO", "SU", "SY",
            "TA", "TI", "TO", "TU", "TY", "VI", "VO", "VU", "WE", "WM", "WU", "XI", "XU", "YE", "YI", "YO", "YU" };

        HashSet<string> CommonPrefix = new HashSet<string>(new string[] { "MS", "MISS", "MRS", "MR", "MASTER", "DR", "PROF", "COACH" });
        HashSet<string> CommonSuffix = new HashSet<string>(new string[] { "SR", "JR", "III", "IV", "MD", "PHD", "ESQ" });
        HashSet<string> CommonLName = new HashSet<string>(new string[] { "ACEVEDO", "ACOSTA", "ADAMS", "AGUILAR", "AGUIRRE", "ALVARADO", "ALVAREZ", "ANDERSON", "ANDRADE", "ANDREWS", "ARELLANO", "ARIAS", "ARMSTRONG", "ARROYO", "AVILA", "AYALA", "BAILEY", "BAKER", "BARAJAS", "BARNES", "BARRERA", "BARRON", "BAUTISTA", "BELL", "BELTRAN", "BENITEZ", "BENNETT", "BISHOP", "BLACK", "BONILLA", "BROOKS", "BROWN", "BURKE", "BURNS", "BUTLER", "CABRERA", "CALDERON", "CAMACHO", "CAMPBELL", "CAMPOS", "CANTU", "CARDENAS", "CARLSON", "CARPENTER", "CARR", "CARRILLO", "CARTER", "CASTANEDA", "CASTILLO", "CASTRO", "CERVANTES", "CHAN", "CHAPMAN", "CHAVEZ", "CHEN", "CHOI", "CISNEROS", "CLARK", "COLE", "COLEMAN", "COLLINS", "COLON", "CONTRERAS", "COOK", "COOPER", "CORDOVA", "COSTA", "COX", "CRAWFORD", "CRUZ", "CUEVAS", "CUNNINGHAM", "DANIELS", "DAVILA", "DAVIS", "DELACRUZ", "DELEON", "DELGADO", "DIAZ", "DIXON", "DOMINGUEZ", "DUARTE", "DUNN", "DURAN", "EDWARDS", "ESCOBAR", "ESPARZA", "ESPINOZA", "ESTRADA", "EVANS", "FERGUSON", "FERNANDEZ", "FIGUEROA", "FISHER", "FLORES", "FORD", "FOSTER", "FOX", "FRANCO", "FREEMAN", "FUENTES", "GALLEGOS", "GALVAN", "GARCIA", "GARDNER", "GARZA", "GIBSON", "GILL", "GOMEZ", "GONZALES", "GONZALEZ", "GRAHAM", "GRAY", "GREEN", "GREENE", "GRIFFIN", "GUERRA", "GUERRERO", "GUTIERREZ", "GUZMAN", "HALL", "HAMILTON", "HANSEN", "HANSON", "HARPER", "HARRIS", "HART", "HAWKINS", "HAYES", "HENDERSON", "HERNANDEZ", "HERRERA", "HICKS", "HILL", "HO", "HOFFMAN", "HOLMES", "HOWELL", "HUANG", "HUDSON", "HUERTA", "HUGHES", "HUNT", "HUYNH", "IBARRA", "JACKSON", "JACOBS", "JENKINS", "JENSEN", "JIMENEZ", "JOHNSON", "JOHNSTON", "JONES", "JUAREZ", "KENNEDY", "KHAN", "KING", "KNIGHT", "LAM", "LARSON", "LAWSON", "LE", "LEE", "LEWIS", "LIU", "LONG", "LOPEZ", "LOZANO", "LUCERO", "LUNA", "LYNCH", "MACIAS", "MALDONADO", "MARQUEZ", "MARTINEZ", "MATA", "MATTHEWS", "MAYO", "MCDONALD", "MEDINA", "MEJIA", "MELENDEZ", "MENDEZ", "MENDOZA", "MERCADO", "MEYER", "MEZA", "MILLER", "MILLS", "MITCHELL", "MOLINA", "MONTES", "MONTGOMERY", "MONTOYA", "MOON", "MOORE", "MORA", "MORALES", "MORAN", "MORENO", "MORGAN", "MORRISON", "MUNOZ", "MURILLO", "MURPHY", "MYERS", "NAVARRO", "NELSON", "NGUYEN", "NICHOLS", "NUNEZ", "OBRIEN", "OCHOA", "OLSON", "OROZCO", "ORTEGA", "ORTIZ", "OWENS", "PACHECO", "PADILLA", "PALMER", "PARK", "PARKER", "PATEL", "PATTERSON", "PAYNE", "PENA", "PEREZ", "PERKINS", "PETERS", "PETERSON", "PHAM", "PHILLIPS", "PIERCE", "PINEDA", "PONCE", "PORTER", "POWELL", "PRICE", "RAMIREZ", "RAMOS", "RANGEL", "REED", "REYES", "REYNOLDS", "RICE", "RICHARDS", "RICHARDSON", "RIOS", "RIVAS", "RIVERA", "ROBERTS", "ROBERTSON", "ROBINSON", "ROBLES", "ROCHA", "RODRIGUEZ", "ROGERS", "ROJAS", "ROMERO", "ROSALES", "RUBIO", "RUIZ", "SALAS", "SALAZAR", "SALINAS", "SANCHEZ", "SANDERS", "SANDOVAL", "SCHMIDT", "SERRANO", "SHAH", "SHAW", "SILVA", "SIMMONS", "SIMPSON", "SIMS", "SINGH", "SMITH", "SNYDER", "SOLIS", "SOSA", "SOTO", "STEPHENS", "STEVENS", "STEWART", "STONE", "SUAREZ", "SULLIVAN", "TAPIA", "TAYLOR", "THOMPSON", "TORRES", "TRAN", "TREVINO", "TRUJILLO", "TUCKER", "TURNER", "VALDEZ", "VALENZUELA", "VANG", "VARGAS", "VASQUEZ", "VAZQUEZ", "VEGA", "VELASQUEZ", "VELAZQUEZ", "VELEZ", "VILLA", "VILLANUEVA", "VILLARREAL", "VILLEGAS", "WAGNER", "WALKER", "WANG", "WARD", "WASHINGTON", "WATKINS", "WATSON", "WEAVER", "WEBB", "WEBER", "WELLS", "WEST", "WHEELER", "WHITE", "WILLIAMS", "WILLIAMSON", "WILSON", "WONG", "WOOD", "WOODS", "WRIGHT", "WU", "YANG", "YOUNG", "ZAMORA", "ZAVALA", "ZHANG", "ZUNIGA" });
        HashSet<string> CommonFName = new HashSet<string>(new string[] { "AARON", "ADAM", "ALAN", "ALBERT", "ALFRED", "ALICE", "AMANDA", "AMY", "ANDREA", "ANDREW", "ANGELA", "ANN", "ANNA", "ANNE", "ANNIE", "ANTHONY", "ANTONIO", "ARTHUR", "ASHLEY", "BARBARA", "BENJAMIN", "BETTY", "BEVERLY", "BILLY", "BOBBY", "BONNIE", "BRANDON", "BRENDA", "BRIAN", "BRUCE", "BRYAN", "CARL", "CARLOS", "CARMEN", "CAROL", "CAROLYN", "CARRIE", "CATHERINE", "CHAD", "CHARLES", "CHARLOTTE", "CHERYL", "CHRIS", "CHRISTINA", "CHRISTINE", "CHRISTOPHER", "CINDY", "CLARENCE", "CONNIE", "CRYSTAL", "CYNTHIA", "DALE", "DANIEL", "DANNY", "DAVID", "DAWN", "DEBORAH", "DEBRA", "DENISE", "DENNIS", "DIANA", "DIANE", "DONALD", "DONNA", "DORIS", "DOROTHY", "DOUGLAS", "EARL", "EDITH", "EDNA", "EDWARD", "ELAINE", "ELIZABETH", "ELLEN", "EMILY", "EMMA", "ERIC", "ERNEST", "ESTHER", "ETHEL", "EUGENE", "EVELYN", "FLORENCE", "FRANCES", "FRANK", "FRED", "GARY", "GEORGE", "GERALD", "GLADYS", "GLENN", "GLORIA", "GRACE", "GREGORY", "HAROLD", "HARRY", "HEATHER", "HELEN", "IRENE", "JACK", "JACOB", "JACQUELINE", "JAMES", "JANE", "JANET", "JANICE", "JASON", "JEAN", "JEFF", "JEFFERY", "JEFFREY", "JENNIFER", "JEREMY", "JERRY", "JESSE", "JESSICA", "JESUS", "JIMMY", "JOAN", "JOE", "JOHN", "JOHNNY", "JONATHAN", "JOSE", "JOSEPH", "JOSEPHINE", "JOSHUA", "JOYCE", "JUAN", "JUDITH", "JUDY", "JULIA", "JULIE", "JUSTIN", "KAREN", "KATHERINE", "KATHLEEN", "KATHRYN", "KATHY", "KEITH", "KENNETH", "KEVIN", "KIMBERLY", "KYLE", "LARRY", "LAURA", "LILLIAN", "LINDA", "LISA", "LOIS", "LORI", "LOUIS", "LOUISE", "LUIS", "MANUEL", "MARGARET", "MARIA", "MARIE", "MARILYN", "MARJORIE", "MARK", "MARTHA", "MARVIN", "MARY", "MATTHEW", "MELISSA", "MELVIN", "MICHAEL", "MICHELLE", "MIKE", "MILDRED", "MONICA", "NANCY", "NATHAN", "NICHOLAS", "NICOLE", "NORMA", "PAMELA", "PATRICIA", "PATRICK", "PAUL", "PAULA", "PAULINE", "PEGGY", "PETER", "PHILIP", "PHILLIP", "PHYLLIS", "RACHEL", "RALPH", "RANDY", "RAYMOND", "REBECCA", "RICHARD", "RITA", "ROBERT", "ROBIN", "RODNEY", "ROGER", "RONALD", "ROSA", "ROY", "RUBY", "RUTH", "SAMUEL", "SANDRA", "SARA", "SARAH", "SEAN", "SHANNON", "SHARON", "SHAWN", "SHEILA", "SHERRY", "SHIRLEY", "STEPHANIE", "STEPHEN", "STEVE", "STEVEN", "SUSAN", "SYLVIA", "TAMMY", "TERESA", "TERRY", "THELMA", "THERESA", "TIFFANY", "TIMOTHY", "TINA", "TONY", "TRACY", "TRAVIS", "VICTOR", "VICTORIA", "VINCENT", "VIRGINIA", "WALTER", "WANDA", "WAYNE", "WENDY", "WILLIAM", "WILLIE" });

        /// <summary>
        /// Parse a string to full structured name with prefix, lastname, firstname, etc. Better: use std Order format F,M L S
        /// </summary>
        public NameParse()
        {
            this.parseSetup();
        }

        /// <summary>
        /// Return a name parse holding the bits of an input name
        /// </summary>
        /// <param name="sName">Any order of prefix, names and suffix</param>
        /// <returns></returns>
        public NameParts Parse(string sName)
        {
            // On empty input this object is returned without any field set by this method.
            NameParts Parts = new NameParts();
            // The tokenizer splits on commas, so last-name-first input such as SMITH, JOHN reaches
            // the steps below as SMITH JOHN and is read first-name-first; reorder can convert such
            // strings beforehand.
            List<string> Tokens = prepName(ref sName, ref Parts);
            // Input made only of whitespace and junk characters leaves no tokens, and the steps
            // below are skipped.
            if (Tokens.Count < 1)
                return Parts;

            // The steps must run in this order: findLastName takes the final remaining token as
            // the surname, which works only once leading titles and trailing suffixes are already
            // removed from Tokens.
            findPrefix(ref Parts, ref Tokens);
            findSuffix(ref Parts, ref Tokens);
            // Example: DR. JOHN Q. PUBLIC JR. becomes tokens DR JOHN Q PUBLIC JR; findPrefix takes
            // DR, findSuffix takes JR, findLastName takes PUBLIC, and findFirstName gets JOHN with
            // middle initial Q.
            findLastName(ref Parts, ref Tokens);
            findFirstName(ref Parts, ref Tokens);

            Parts.Extraneous = string.Join(" ", Tokens);
            return Parts;
        }

        /// <summary>
        /// Normalize common variations
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="oParts"></param>
        private List<string> prepName(ref string sName, ref NameParts oParts)
        {
            // Uppercasing first makes every later comparison against the uppercase word lists an
            // exact match; a null sName throws here.
            sName = sName.ToUpper().Trim();
            // Slash and plus are treated as the joiner between two people, like &, so M/M becomes
            // M & M once the & is padded below.
            sName = sName.Replace("/", "&");
            sName = sName.Replace("+", "&");
            // Periods become spaces, so initials written as J.R. split into separate tokens J and
            // R.
            sName = sName.Replace(".", " ");
            // Semicolons, colons and carets are mapped to |, which trimJunk strips from the ends
            // of the string but the Tokenizer does not split on.
            sName = sName.Replace(";", "|");
            sName = sName.Replace(":", "|");
            sName = sName.Replace("^", "|");
            // Only a standalone AND or OR with spaces on both sides becomes &, so names containing
            // those letters, such as ANDERSON, are untouched.
            sName = sName.Replace(" AND ", "&");
            sName = sName.Replace(" OR ", "&");
            // Padding & with spaces makes it a token of its own, which findPrefix and the & checks
            // in findLastName rely on.
            sName = sName.Replace("&", " & ");
            sName = sName.Replace(",", ", ");
            // A single Replace pass halves runs of spaces rather than removing them all; the
            // leftover extra spaces are harmless because the Tokenizer never emits empty tokens.
            sName = sName.Replace("  ", " ");
            sName = sName.Replace(" ,", ",");

            // Trailing junk is stripped before leading junk; both passes only remove characters in
            // trimJunk's list, so a name ending in ) or - keeps it.
            trimJunk(ref sName, true);
            trimJunk(ref sName, false);

            return Tokenizer(sName);
        } // prepName


        private void parseSetup()
        {
        } // parseSetup

        /// <summary>
        /// Find prefix like DR, MRS etc
        /// </summary>
        /// <param name="oParts"></param>
        private void findPrefix(ref NameParts oParts, ref List<string> oTokens)
        {
            // Only an unbroken run of prefix tokens at the start is claimed: the first token not
            // in aSimplePrefixes ends the search, so a title appearing later in the name stays for
            // the other steps.
            bool bFinding = true;
            for (int ndx = 0; ndx < oTokens.Count; ndx++)
            {
                if (!bFinding)
                    break;

                if (aSimplePrefixes.Contains(oTokens[ndx]))
                {
                    // Several prefixes are joined with single spaces in input order; Prefix must
                    // already be a non-null string because its Length is read.
                    if (oParts.Prefix.Length > 0)
                        oParts.Prefix += " " + oTokens[ndx];
                    else
                        oParts.Prefix = oTokens[ndx];
                    // Removing the current token shifts the next one into this slot, and the
                    // decrement cancels the loop's increment, so index 0 is examined each time; DR
                    // & MRS SMITH yields Prefix DR & MRS. If every token is a prefix the list ends
                    // empty, and the later steps all handle an empty list.
                    oTokens.RemoveAt(ndx);
                    ndx--;
                }
                else
                {
                    bFinding = false;
                }
            }
        } // findPrefix


        /// <summary>
        /// Suffix like JR III etc
        /// </summary>
        /// <param name="oParts"></param>
        private void findSuffix(ref NameParts oParts, ref List<string> oTokens)
        {
            bool bFinding = true;
            // Counting down and stopping above index 0 means the first remaining token is never
            // taken as a suffix, so a lone JR is kept and later becomes the last name.
            for (int ndx = oTokens.Count - 1; ndx > 0; ndx--) // never take 1st Elem
            {
                if (!bFinding)
                    break;

                if (aSimpleSuffixes.Contains(oTokens[ndx]))
                {
                    // Each new suffix lies further left, so it is prepended to keep input order:
                    // JOHN SMITH JR MD gives Suffix JR MD.
                    if (oParts.Suffix.Length > 0)
                        oParts.Suffix = oTokens[ndx] + " " + oParts.Suffix;
                    else
                        oParts.Suffix = oTokens[ndx];
                    // Removing at ndx only shifts tokens to its right, which were already visited,
                    // so unlike findPrefix no index adjustment is needed.
                    oTokens.RemoveAt(ndx);
                }
                else
                {
                    bFinding = false;
                }
            }
        } // findSuffix

        /// <summary>
        /// Lastname clues like Jr, La, Del etc
        /// </summary>
        /// <param name="oParts"></param>
        /// <param name="oTokens"></param>
        private void findLastName(ref NameParts oParts, ref List<string> oTokens)
        {
            if (oTokens.Count == 0)
                return;

            if (oTokens.Count == 1) // a single token isn't really either first or last, treat it as LastName
            {
                oParts.LastName = oTokens[0];
                oTokens.RemoveAt(0);
                return;
            }

            // The surname is anchored on the last remaining token, then extended leftwards by the
            // hyphen rule and by at most one of the particle or length rules below.
            oParts.LastName = oTokens[oTokens.Count - 1];
            oTokens.RemoveAt(oTokens.Count - 1);

            // A spaced hyphen token is glued between its neighbours without spaces, giving
            // SMITH-JONES; two tokens must remain so there is a word before the hyphen.
            if (oTokens.Count >= 2 && oTokens[oTokens.Count - 1] == "-") // JOHN SMITH - JONES
            {
                oParts.LastName = oTokens[oTokens.Count - 2] + oTokens[oTokens.Count - 1] + oParts.LastName;
                oTokens.RemoveAt(oTokens.Count - 1);
                oTokens.RemoveAt(oTokens.Count - 1);
            }
            else if (oTokens.Count >= 1) // JOHN SMITH -JONES or JOHN SMITH- JONES
            {
                // A hyphen attached to either side also joins the words without a space; this can
                // take the only remaining token, so SMITH- JONES alone yields last name
                // SMITH-JONES and no first name.
                if (oTokens[oTokens.Count - 1].EndsWith("-") || oParts.LastName.StartsWith("-"))
                {
                    oParts.LastName = oTokens[oTokens.Count - 1] + oParts.LastName;
                    oTokens.RemoveAt(oTokens.Count - 1);
                }
            }

            // A token of up to three characters ending in an apostrophe is joined with a space as
            // a particle: JOHN D' ANGELO gives last name D' ANGELO. It is checked after the hyphen
            // step, against whatever token is then last.
            if (oTokens.Count >= 1 && oTokens[oTokens.Count - 1].EndsWith("'") && oTokens[oTokens.Count - 1].Length <= 3)
            {
                oParts.LastName = oTokens[oTokens.Count - 1] + " " + oParts.LastName;
                oTokens.RemoveAt(oTokens.Count - 1);
            }
            else if (oTokens.Count >= 1 && aLNamePrefixes1.Contains(oTokens[oTokens.Count - 1]))
            {
                oParts.LastName = oTokens[oTokens.Count - 1] + " " + oParts.LastName;
                oTokens.RemoveAt(oTokens.Count - 1);
            }
            else if (oTokens.Count >= 2 && aLNamePrefixes2.Contains(oTokens[oTokens.Count - 1]))
            {
                oParts.LastName = oTokens[oTokens.Count - 1] + " " + oParts.LastName;
                oTokens.RemoveAt(oTokens.Count - 1);
            }
            else if (oTokens.Count >= 3 && aLNamePrefixes3.Contains(oTokens[oTokens.Count - 1]))
            {
                oParts.LastName = oTokens[oTokens.Count - 1] + " " + oParts.LastName;
                oTokens.RemoveAt(oTokens.Count - 1);
            }
            // with 3+ tokens left, a longer last token likely belongs to the LN (this method is weak)
            else if (oTokens.Count >= 3 && oTokens[oTokens.Count - 1].Length > 2)
            {
                // Runs only when three or more tokens precede the last name and the nearest is
                // longer than two characters; it moves that one token into the last name unless
                // the tokens look like an & pair or a compound first name.
                bool bCheckForLN = true;
                bool bAdjustToLN = false;

                if (bCheckForLN)
                {
                    // An & among the last three remaining tokens leaves them all alone, so in JOHN
                    // & MARY SMITH the name MARY is not moved into the surname.
                    if (oTokens[oTokens.Count - 2] == "&" || oTokens[oTokens.Count - 3] == "&") // A & B SMITH
                    {
                        bCheckForLN = false;
                    }
                }
                if (bCheckForLN)
                {
                    // With more than three tokens and no & nearby, the nearest one moves: JOHN
                    // PAUL GEORGE JONES SMITH gives last name JONES SMITH.
                    if (oTokens.Count > 3)
                    {
                        bAdjustToLN = true;
                    }
                    else if (oTokens[0].Length == 1)
                    {
                        bAdjustToLN = true;
                    }
                    else if (oTokens[1].Length == 1)
                    {
                        bAdjustToLN = true;
                    }
                    else if (bCheckForLN)
                    {
                        // Otherwise a compound first name (JO or LE first, or an aFNameAdd word
                        // second) keeps all three tokens for findFirstName, so MARY ANN ROSE SMITH
                        // keeps ROSE as the middle part; anything else moves the third, so JOHN
                        // PAUL JONES SMITH gives JONES SMITH.
                        if (aFNamePrefixes.Contains(oTokens[0]))
                        {
                            bCheckForLN = false;
                        }
                        else if (aFNameAdd.Contains(oTokens[1]))
                        {
                            bCheckForLN = false;
                        }
                        else
                        {
                            bAdjustToLN = true;
                        }
                    }
                }
                if (bAdjustToLN)
                {
                    oParts.LastName = oTokens[oTokens.Count - 1] + " " + oParts.LastName;
                    oTokens.RemoveAt(oTokens.Count - 1);
                }
            }
        } // findLastName

        /// <summary>
        /// Collect first name, optionally with middle initials
        /// </summary>
        /// <param name="oParts"></param>
        /// <param name="oTokens"></param>
        private void findFirstName(ref NameParts oParts, ref List<string> oTokens)
        {
            // Every branch consumes all remaining tokens; only how they divide between FirstName
            // and MiddleInitial depends on the count.
            if (oTokens.Count < 1)
            {
                return;
            }
            else if (oTokens.Count == 1)
            {
                if (oTokens[0].Length == 2 && !aFNameMin.Contains(oTokens[0])) // CH, instead treat as FM
                {
                    oParts.FirstName = oTokens[0].Substring(0, 1); // FN and NM are usually 1 char
                    oParts.MiddleInitial = oTokens[0].Substring(1, 1);
                    oTokens.RemoveAt(0);
                }
                else
                {
                    oParts.FirstName = oTokens[0];
                    oTokens.RemoveAt(0);
                }
            }
            else if (oTokens.Count == 2)
            {
                // Two tokens: a one-letter second token is a middle initial, as in JOHN Q.
                if (oTokens[1].Length == 1)
                {
                    oParts.FirstName = oTokens[0];
                    oParts.MiddleInitial = oTokens[1];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else if (oTokens[0].Length == 1)
                {
                    // A one-letter first token is kept together with the next word as the first
                    // name, for example J ROBERT.
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else if (aFNamePrefixes.Contains(oTokens[0]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else if (aFNameAdd.Contains(oTokens[1]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else
                {
                    // Otherwise the second token becomes the middle part: a listed two-letter name
                    // or a longer word is kept whole (JOHN ROBERT), while an unlisted pair such as
                    // JK is split into J K.
                    oParts.FirstName = oTokens[0];
                    if (oTokens[1].Length == 2 && !aFNameMin.Contains(oTokens[1])) // CH, instead treat as MM
                        oParts.MiddleInitial = oTokens[1].Substring(0, 1) + " " + oTokens[1].Substring(1, 1);
                    else
                        oParts.MiddleInitial = oTokens[1];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
            }
            else if (oTokens.Count == 3)
            {
                // Three tokens: a compound first name takes two of them and the third becomes the
                // middle part, split into two letters if it is an unlisted pair; otherwise the
                // first is the first name and the other two form the middle, so JOHN PAUL GEORGE
                // gives middle PAUL GEORGE.
                if (aFNamePrefixes.Contains(oTokens[0]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    if (oTokens[2].Length == 2 && !aFNameMin.Contains(oTokens[2])) // CH, instead treat as MM
                        oParts.MiddleInitial = oTokens[2].Substring(0, 1) + " " + oTokens[2].Substring(1, 1);
                    else
                        oParts.MiddleInitial = oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else if (aFNameAdd.Contains(oTokens[1]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    if (oTokens[2].Length == 2 && !aFNameMin.Contains(oTokens[2])) // CH, instead treat as MM
                        oParts.MiddleInitial = oTokens[2].Substring(0, 1) + " " + oTokens[2].Substring(1, 1);
                    else
                        oParts.MiddleInitial = oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else
                {
                    oParts.FirstName = oTokens[0];
                    oParts.MiddleInitial = oTokens[1] + " " + oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                } // else
            }
            else
            {
                // Four or more tokens are split as for three, and then every token left is
                // appended to MiddleInitial with a space, emptying the list.
                if (aFNamePrefixes.Contains(oTokens[0]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    if (oTokens[2].Length == 2 && !aFNameMin.Contains(oTokens[2])) // CH, instead treat as MM
                        oParts.MiddleInitial = oTokens[2].Substring(0, 1) + " " + oTokens[2].Substring(1, 1);
                    else
                        oParts.MiddleInitial = oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else if (aFNameAdd.Contains(oTokens[1]))
                {
                    oParts.FirstName = oTokens[0] + " " + oTokens[1];
                    if (oTokens[2].Length == 2 && !aFNameMin.Contains(oTokens[2])) // CH, instead treat as MM
                        oParts.MiddleInitial = oTokens[2].Substring(0, 1) + " " + oTokens[2].Substring(1, 1);
                    else
                        oParts.MiddleInitial = oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                }
                else
                {
                    oParts.FirstName = oTokens[0];
                    oParts.MiddleInitial = oTokens[1] + " " + oTokens[2];
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                    oTokens.RemoveAt(0);
                } // else
                while (oTokens.Count > 0)
                {
                    oParts.MiddleInitial += " " + oTokens[0];
                    oTokens.RemoveAt(0);
                }
            } // else
        } // findFirstName


        /// <summary>
        /// Remove junk from front or end
        /// </summary>
        /// <param name="s"></param>
        /// <param name="bRight"></param>
        private void trimJunk(ref string s, bool bRight)
        {
            // Loops until the string is empty or its chosen end holds a character outside the case
            // list; each removal also trims whitespace on that side, so JOHN SMITH followed by a
            // comma and a space becomes JOHN SMITH in one call with bRight true.
            while (s.Length > 0)
            {
                string c = (bRight) ? s.Substring(s.Length - 1, 1) : s.Substring(0, 1);
                switch (c)
                {
                    case " ":
                    case "!":
                    case "$":
                    case "%":
                    case "&":
                    case "'":
                    case "(":
                    case "*":
                    case ",":
                    case ".":
                    case "/":
                    case ":":
                    case ";":
                    case "@":
                    case "\\":
                    case "^":
                    case "`":
                    case "|":
                    case "~":
                        if (bRight)
                            s = s.Substring(0, s.Length - 1).TrimEnd();
                        else
                            s = s.Substring(1).TrimStart();
                        break;
                    default:
                        return; // don't trim regular.
                } // switch
            } // while
        } // trimJunk()


        /// <summary>
        /// Tokenize in to string array
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns>List of tokenized strings</returns>
        private List<string> Tokenizer(string strInput)
        {
            List<string> tokens = new List<string>();
            StringBuilder sSoFar = new StringBuilder();

            // Characters not listed, including &, -, ' and |, stay inside tokens, which lets
            // findLastName see hyphens and apostrophes; SMITH,JOHN(JR) gives SMITH, JOHN and JR.
            foreach (char ch in strInput.ToCharArray())
            {
                switch (ch)
                {
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                    case '%':
                    case '(':
                    case ')':
                    case '*':
                    case ',':
                    case '.':
                    case '/':
                    case ':':
                    case ';':
                    case '\\':
                        // The length check means consecutive separators never produce empty
                        // tokens; the separator itself is discarded.
                        if (sSoFar.Length > 0)
                            tokens.Add(sSoFar.ToString());
                        sSoFar.Clear();
                        break;
                    default:
                        sSoFar.Append(ch.ToString());
                        break;
                }
            }
            // Flushes the final word, which has no trailing separator to trigger the add above.
            if (sSoFar.Length > 0)
                tokens.Add(sSoFar.ToString());

            return tokens;
        } // Tokenizer

        #region Helpers to handle identity management

        /// <summary>
        /// Ensure a name is in first name first format, if not reverse
        /// </summary>
        /// <returns></returns>
        public string reorder(string sName, string sNameOrder)
        {
            // When no order is given it is guessed from the text; a blank name guesses an empty
            // order, and that, like any unrecognised order, falls to the default case and returns
            // the name unchanged. The order is compared case-insensitively through ToUpper.
            if (String.IsNullOrEmpty(sNameOrder)) // try to figure out name order
                sNameOrder = GuessNameOrder(sName);
            switch (sNameOrder.ToUpper())
            {
                case "F,L":
                    // Flattens a first-name-first string that still holds commas: spaces around
                    // commas and doubled commas are collapsed, then each comma becomes a space, so
                    // JOHN , Q gives JOHN Q. The L,F and L,F,S cases call this on their first-name
                    // part.
                    if (sName.IndexOf(',') < 0)
                        return sName; // already in F L format, else flip it!
                    while (sName.IndexOf(", ") > 0)
                        sName = sName.Replace(", ", ",");
                    while (sName.IndexOf(" ,") > 0)
                        sName = sName.Replace(" ,", ",");
                    while (sName.IndexOf(",,") > 0)
                        sName = sName.Replace(",,", ",");
                    return (sName.Replace(',', ' ')).Trim();
                case "L,F":
                    if (sName.IndexOf(',') < 0)
                        return sName;
                    // Text before the first comma is the last name and everything after it is the
                    // first-name part, which may itself contain commas: SMITH, JOHN, Q gives JOHN
                    // Q SMITH.
                    string sL = (sName.Substring(0, sName.IndexOf(","))).Trim();
                    string sF = ((sName + " ").Substring(sName.IndexOf(",") + 1)).Trim();
                    sF = reorder(sF, "F,L");
                    return (sF + " " + sL).Trim();
                case "L,F,S":
                    if (sName.IndexOf(',') < 0)
                        return sName;
                    // Like L,F, but text after the last comma is kept as a suffix and placed at
                    // the end: SMITH, JOHN, JR gives JOHN SMITH JR; with a single comma it gives
                    // the L,F result.
                    string saL = (sName.Substring(0, sName.IndexOf(","))).Trim();
                    sName = ((sName + " ").Substring(sName.IndexOf(",") + 1)).Trim();
                    if (sName.IndexOf(',') < 0)
                        return (sName + " " + saL).Trim();
                    // Everything between the first and last comma is the first-name part, so
                    // SMITH, JOHN, Q, JR gives JOHN Q SMITH JR.
                    string saF = (sName.Substring(0, sName.LastIndexOf(","))).Trim();
                    string saS = ((sName + " ").Substring(sName.LastIndexOf(",") + 1)).Trim();
                    saF = reorder(saF, "F,L");
                    return ((saF + " " + saL).Trim() + " " + saS).Trim();
                // The semicolon cases mirror the comma cases above, with ; as the delimiter.
                case "F;L":
                    if (sName.IndexOf(';') < 0)
                        return sName; // already in F L format, else flip it!
                    while (sName.IndexOf("; ") > 0)
                        sName = sName.Replace("; ", ";");
                    while (sName.IndexOf(" ;") > 0)
                        sName = sName.Replace(" ;", ";");
                    while (sName.IndexOf(";;") > 0)
                        sName = sName.Replace(";;", ";");
                    return (sName.Replace(';', ' ')).Trim();
                case "L;F":
                    if (sName.IndexOf(';') < 0)
                        return sName;
                    string sL2 = (sName.Substring(0, sName.IndexOf(";"))).Trim();
                    string sF2 = ((sName + " ").Substring(sName.IndexOf(";") + 1)).Trim();
                    sF2 = reorder(sF2, "F;L");
                    return (sF2 + " " + sL2).Trim();
                case "L;F;S":
                    if (sName.IndexOf(';') < 0)
                        return sName;
                    string saL2 = (sName.Substring(0, sName.IndexOf(";"))).Trim();
                    sName = ((sName + " ").Substring(sName.IndexOf(";") + 1)).Trim();
                    if (sName.IndexOf(';') < 0)
                        return (sName + " " + saL2).Trim();
                    string saF2 = (sName.Substring(0, sName.LastIndexOf(";"))).Trim();
                    string saS2 = ((sName + " ").Substring(sName.LastIndexOf(";") + 1)).Trim();
                    saF2 = reorder(saF2, "F;L");
                    return ((saF2 + " " + saL2).Trim() + " " + saS2).Trim();
                case "LF":
                    // With no delimiter the first space splits the last name from the rest: SMITH
                    // JOHN Q gives JOHN Q SMITH, and a single word is returned trimmed.
                    if (sName.Trim().IndexOf(' ') < 0)
                        return sName.Trim();
                    string sL3 = (sName.Substring(0, sName.IndexOf(" "))).Trim();
                    string sF3 = (sName.Substring(sName.IndexOf(" ") + 1)).Trim();
                    while (sF3.IndexOf("  ") > 0)
                        sF3 = sF3.Replace("  ", " ");
                    return (sF3 + " " + sL3).Trim();
                case "LFS":
                    // The first word is the last name and the word after the last space is the
                    // suffix: SMITH JOHN Q JR gives JOHN Q SMITH JR, and SMITH JOHN gives JOHN
                    // SMITH.
                    if (sName.Trim().IndexOf(' ') < 0)
                        return sName.Trim();
                    string sL4 = sName.Substring(0, sName.IndexOf(" "));
                    sName = sName.Substring(sName.IndexOf(" ") + 1);
                    if (sName.IndexOf(' ') < 0)
                        return (sName.Trim() + " " + sL4).Trim();
                    string sF4 = sName.Substring(0, sName.LastIndexOf(" "));
                    string sS4 = ((sName + " ").Substring(sName.LastIndexOf(" ") + 1)).TrimEnd();
                    return ((sF4 + " " + sL4).Trim() + " " + sS4).Trim();
                case "FL":
                default:
                    return sName; // already in F L format
            } // switch
        } // reorder

        /// <summary>
        /// Scary it has to guess
        /// </summary>
        /// <param name="sInputName"></param>
        /// <returns>Returns: L,F, L,F,S, L;F, L;F;S, FL or empty</returns>
        public string GuessNameOrder(string sInputName)
        {
            if (String.IsNullOrWhiteSpace(sInputName))
                return "";
            if (!sInputName.Contains(',') && !sInputName.Contains(';'))
                return "FL"; // there are no LN delimiters, it could only be F L
            sInputName.Trim();
            string S;
            // Only the first space, comma and semicolon positions are compared; a delimiter
            // appearing before the first space is read as ending a leading last name.
            int SpacePos = sInputName.IndexOf(' ');
            int CommaPos = sInputName.IndexOf(',');
            int SemiPos = sInputName.IndexOf(';');

            // Semicolons are tested before commas, so text holding both is classed by its
            // semicolon when that comes before the first space. The text after the last semicolon,
            // with periods turned to spaces, decides the suffix form: SMITH;JOHN;JR. gives L;F;S
            // and SMITH;JOHN gives L;F.
            if (0 <= SemiPos && (SpacePos < 0 || SemiPos < SpacePos))
            { // ; exists and is before any f:l space
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(';') + 1).Replace('.', ' ').Trim().ToUpper();
                if (aSimpleSuffixes.Contains(S))
                    return "L;F;S"; // found L;F;suffix
                else
                    return "L;F";
            }
            else if (0 <= CommaPos && (SpacePos < 0 || CommaPos < SpacePos))
            { // , exists and is before any f:l space
                // SMITH, JOHN gives L,F because the comma precedes the first space; SMITH, JOHN,
                // JR. gives L,F,S.
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(',') + 1).Replace('.', ' ').Trim().ToUpper();
                if (aSimpleSuffixes.Contains(S))
                    return "L,F,S"; // found L,F,suffix
                else
                    return "L,F";
            }
            else if (sInputName.LastIndexOf(';') > SemiPos)
            { // a ; is on the end
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(';') + 1).Replace('.', ' ').Trim().ToUpper();
                if (aSimpleSuffixes.Contains(S))
                    return "L;F;S"; // found L;F;suffix
                else
                    return "L;F";
            }
            else if (sInputName.LastIndexOf(',') > CommaPos)
            { // a , is on the end
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(',') + 1).Replace('.', ' ').Trim().ToUpper();
                if (aSimpleSuffixes.Contains(S))
                    return "L,F,S"; // found L,F,suffix
                else
                    return "L,F";
            }
            else if (SemiPos >= 0)
            { // There are semicolons in here
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(';') + 1).Replace('.', ' ').Trim().ToUpper();
                return aSimpleSuffixes.Contains(S) ? "FL" : "L;F";
            }
            else if (CommaPos >= 0)
            { // There are comma's in here
                S = (sInputName + " ").Substring(sInputName.LastIndexOf(',') + 1).Replace('.', ' ').Trim().ToUpper();
                return aSimpleSuffixes.Contains(S) ? "FL" : "L,F";
            }
            else
            {
                // no commas or semicolons
                return "FL";
            }
        }

        /// <summary>
        /// Try to find Name Order for a collection of names.
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="sColumn"></param>
        /// <returns>Returns: empty</returns>
        private string GuessNameOrder(DataRow[] rows, string sColumn)
        {
            foreach (DataRow row in rows)
            {
                if (row.IsNull(sColumn))
                    row[sColumn].ToString().ToUpper();
            }
            return "";
        }

        #endregion
    } // NameParse
} // ns
