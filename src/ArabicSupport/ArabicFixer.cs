/*
 * Prepares Arabic text for display by passing each line to ArabicFixerTool.FixLine after setting
 * that tool's static options. The simplest overload hides tashkeel and uses Hindu numerals. The
 * rtl overload instead shapes runs of non-Latin words and passes Latin words through unchanged.
 */
using System;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            return Fix(str, false, true);
        }

        public static string Fix(string str, bool rtl)
        {
            if (rtl)
                return Fix(str);

            string[] linesToCheck = str.Split(' ');
            string outStr = string.Empty;
            string arabicPart = string.Empty;
            foreach (string strLine in linesToCheck)
            {
                // A word counts as Latin when its middle character, once lowercased, is a
                // lowercase letter; Arabic letters and digits have no case and fail this test. For
                // two Arabic words followed by "hello", the two Arabic words collect in arabicPart
                // and are shaped as one run, and "hello" follows unchanged.
                if (strLine.Length > 0 && Char.IsLower(strLine.ToLower()[strLine.Length / 2]))
                {
                    outStr += Fix(arabicPart) + (strLine) + " ";
                    arabicPart = string.Empty;
                }
                else
                {
                    arabicPart += strLine + " ";
                }
            }

            if (arabicPart != string.Empty)
            {
                outStr += Fix(arabicPart);
            }
            return outStr;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            // These options are static, so they stay set for every later call, including a
            // combineTashkeel value left by the four-argument overload.
            ArabicFixerTool.showTashkeel = showTashkeel;
            ArabicFixerTool.useHinduNumbers = useHinduNumbers;
            if (str.Contains("\n"))
                str = str.Replace("\n", Environment.NewLine);

            if (str.Contains(Environment.NewLine))
            {
                string[] separateOn = { Environment.NewLine };
                // Each row is shaped on its own and rejoined with Environment.NewLine, so shaping
                // never spans a line break.
                string[] rows = str.Split(separateOn, StringSplitOptions.None);
                if (rows.Length == 0)
                    return ArabicFixerTool.FixLine(str);
                else if (rows.Length == 1)
                    return ArabicFixerTool.FixLine(str);
                else
                {
                    string text = ArabicFixerTool.FixLine(rows[0]);
                    int i = 1;
                    if (rows.Length > 1)
                        for (; i < rows.Length; i++)
                        {
                            text += Environment.NewLine + ArabicFixerTool.FixLine(rows[i]);
                        }
                    return text;
                }
            }
            return ArabicFixerTool.FixLine(str);
        }

        public static string Fix(string str, bool showTashkeel, bool combineTashkeel, bool useHinduNumbers)
        {
            ArabicFixerTool.combineTashkeel = combineTashkeel;
            return Fix(str, showTashkeel, useHinduNumbers);
        }
    }
}
