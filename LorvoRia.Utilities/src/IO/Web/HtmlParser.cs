/*
 * Pulls chosen cells out of repeated rows in an HTML page using regular expressions supplied by
 * the caller. The constructor reads the whole stream and keeps every row match found after
 * startIndicator. Each ReadFields call then takes the next row and splits it with the field
 * pattern. GetInnerText is a separate static helper for the first element with a given tag.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace LorvoRia.Utilities.IO.Web
{
    public class HtmlParser
    {
        private string _htmlString;
        private int _intFieldCount;
        private int[] _fieldIndexes;
        private int intLastMatchIndex = -1;

        private MatchCollection _RowRegexMatches;
        private Regex _FieldRegex;

        public HtmlParser(Stream htmlStream, int[] fieldIndexes, string startIndicator, string rowMatchRegex, string fieldMatchRegex)
        {
            // The field count is the length of fieldIndexes, and duplicates count twice, so {1,1}
            // can never fill both slots and every row returns null.
            _intFieldCount = fieldIndexes.Length;
            _fieldIndexes = fieldIndexes;
            using (StreamReader iStream = new StreamReader(htmlStream))
            {
                _htmlString = iStream.ReadToEnd();
            }

            Regex rowRegex = new Regex(rowMatchRegex, RegexOptions.IgnoreCase);
            // A page without startIndicator has no rows after it, so the search starts at its end.
            int intStartIndex = _htmlString.IndexOf(startIndicator);
            _RowRegexMatches = rowRegex.Matches(_htmlString, intStartIndex == -1 ? _htmlString.Length : intStartIndex + startIndicator.Length);
            _FieldRegex = new Regex(fieldMatchRegex, RegexOptions.IgnoreCase);
        }

        public string[] ReadFields()
        {
            string[] fields = new string[_intFieldCount];
            int intTdCount = 0;
            int intIndex = 0;

            // Stop if we're at the end
            if (intLastMatchIndex + 1 >= _RowRegexMatches.Count)
                return null;

            Match RowRegexMatch = _RowRegexMatches[intLastMatchIndex + 1];
            MatchCollection fieldMatches = _FieldRegex.Matches(RowRegexMatch.Value);
            // A row with no field matches is consumed and returns null, so the next call sees the
            // next row.
            if (fieldMatches.Count == 0)
            {
                intLastMatchIndex++;
                return null;
            }

            foreach (Match FieldMatch in fieldMatches)
            {
                // If this field is something we want to keep
                if (Array.IndexOf<int>(_fieldIndexes, intTdCount) != -1)
                {
                    // Cells are stored in page order, not in fieldIndexes order, and group 1 of
                    // the field pattern supplies the text: indexes {3,1} on a row yield cell 1,
                    // then cell 3.
                    fields[intIndex] = FieldMatch.Groups[1].Value;
                    intIndex++;
                }
                intTdCount++;
            }

            // The row is consumed even when the check below returns null for a row with too few
            // wanted cells.
            intLastMatchIndex++;

            for (int i = 0; i < _intFieldCount; i++)
            {
                if (fields[i] == null)
                    return null;
            }

            return fields;
        }

        public static string GetInnerText(string htmlText, string outerHtmlTag)
        {
            if (htmlText == null)
                throw new ArgumentNullException("htmlText", "htmlText argument cannot be null.");
            if (outerHtmlTag == null)
                throw new ArgumentNullException("outerHtmlTag", "outerHtmlTag argument cannot be null.");

            Regex innerTextRegex = new Regex("<" + outerHtmlTag + @"[^>]*>(.*?)</" + outerHtmlTag + ">", RegexOptions.IgnoreCase);
            Match innerTextMatch = innerTextRegex.Match(htmlText);
            // A failed match gives an empty string, and without Singleline, content that spans
            // line breaks does not match.
            return innerTextMatch.Groups[1].Value;
        }
    }
}
