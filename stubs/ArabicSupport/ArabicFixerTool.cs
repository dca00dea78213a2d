// Replacement for the ArabicSupport library's ArabicFixerTool, written from its caller
// (src/ArabicSupport/ArabicFixer.cs): FixLine turns one line of logical-order Arabic into what a
// left-to-right text renderer shows correctly. Letters take their joined presentation forms
// (Unicode Arabic Presentation Forms-B: isolated, final, initial, medial, and the lam-alef ligatures),
// the line is reversed for display (runs of Latin letters and digits keep their own order), digits
// become Hindu (Arabic-Indic) numerals when asked, and tashkeel is kept or dropped as the options say.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public class ArabicFixerTool
	{
		public static bool showTashkeel = true;
		public static bool useHinduNumbers = false;
		// With showTashkeel, a shadda next to another haraka becomes one shadda ligature (U+FC5E..U+FC63).
		public static bool combineTashkeel = true;

		// Letter -> its isolated form; dual-joining letters have 4 forms from there (isolated, final,
		// initial, medial), right-joining letters 2 (isolated, final).
		static readonly Dictionary<char, char> isolated = new Dictionary<char, char>();
		static readonly HashSet<char> dualJoining = new HashSet<char>();

		const char Tatweel = '\u0640';
		const char Lam = '\u0644';
		const char Shadda = '\u0651';

		static ArabicFixerTool()
		{
			// Right-joining letters.
			Add('\u0622', '\uFE81', false); // alef with madda
			Add('\u0623', '\uFE83', false); // alef with hamza above
			Add('\u0624', '\uFE85', false); // waw with hamza
			Add('\u0625', '\uFE87', false); // alef with hamza below
			Add('\u0627', '\uFE8D', false); // alef
			Add('\u0629', '\uFE93', false); // teh marbuta
			Add('\u062F', '\uFEA9', false); // dal
			Add('\u0630', '\uFEAB', false); // thal
			Add('\u0631', '\uFEAD', false); // reh
			Add('\u0632', '\uFEAF', false); // zain
			Add('\u0648', '\uFEED', false); // waw
			Add('\u0649', '\uFEEF', false); // alef maksura
			// Dual-joining letters.
			Add('\u0626', '\uFE89', true); // yeh with hamza
			Add('\u0628', '\uFE8F', true); // beh
			Add('\u062A', '\uFE95', true); // teh
			Add('\u062B', '\uFE99', true); // theh
			Add('\u062C', '\uFE9D', true); // jeem
			Add('\u062D', '\uFEA1', true); // hah
			Add('\u062E', '\uFEA5', true); // khah
			Add('\u0633', '\uFEB1', true); // seen
			Add('\u0634', '\uFEB5', true); // sheen
			Add('\u0635', '\uFEB9', true); // sad
			Add('\u0636', '\uFEBD', true); // dad
			Add('\u0637', '\uFEC1', true); // tah
			Add('\u0638', '\uFEC5', true); // zah
			Add('\u0639', '\uFEC9', true); // ain
			Add('\u063A', '\uFECD', true); // ghain
			Add('\u0641', '\uFED1', true); // feh
			Add('\u0642', '\uFED5', true); // qaf
			Add('\u0643', '\uFED9', true); // kaf
			Add('\u0644', '\uFEDD', true); // lam
			Add('\u0645', '\uFEE1', true); // meem
			Add('\u0646', '\uFEE5', true); // noon
			Add('\u0647', '\uFEE9', true); // heh
			Add('\u064A', '\uFEF1', true); // yeh
			// Hamza joins nothing and has only its isolated form.
			isolated['\u0621'] = '\uFE80';
		}

		static void Add(char letter, char isolatedForm, bool dual)
		{
			isolated[letter] = isolatedForm;
			if (dual)
				dualJoining.Add(letter);
		}

		// Lam followed by one of these alefs becomes a ligature (isolated form; +1 is the final form).
		static char LamAlef(char alef)
		{
			switch (alef)
			{
				case '\u0622': return '\uFEF5';
				case '\u0623': return '\uFEF7';
				case '\u0625': return '\uFEF9';
				case '\u0627': return '\uFEFB';
				default: return '\0';
			}
		}

		static bool IsTashkeel(char c)
		{
			return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
		}

		// Joins on both sides: dual-joining letters and tatweel.
		static bool JoinsNext(char c)
		{
			return c == Tatweel || dualJoining.Contains(c);
		}

		static bool JoinsPrevious(char c)
		{
			return c == Tatweel || (isolated.ContainsKey(c) && c != '\u0621');
		}

		static bool IsArabic(char c)
		{
			return (c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		static bool IsLeftToRight(char c)
		{
			return char.IsDigit(c) || (!IsArabic(c) && char.IsLetter(c));
		}

		public static string FixLine(string str)
		{
			if (string.IsNullOrEmpty(str))
				return str ?? "";
			List<char> chars = new List<char>(str.Length);
			foreach (char c in str)
			{
				if (IsTashkeel(c) && !showTashkeel)
					continue;
				if (useHinduNumbers && c >= '0' && c <= '9')
					chars.Add((char)('\u0660' + (c - '0')));
				else
					chars.Add(c);
			}
			List<string> clusters = Shape(chars);
			return Reorder(clusters);
		}

		// Shapes letters in logical order and groups each base character with the tashkeel that follows it.
		static List<string> Shape(List<char> chars)
		{
			int n = chars.Count;
			// Neighbouring base characters, skipping tashkeel.
			int[] prev = new int[n];
			int[] next = new int[n];
			int last = -1;
			for (int i = 0; i < n; i++)
			{
				prev[i] = last;
				if (!IsTashkeel(chars[i]))
					last = i;
			}
			last = -1;
			for (int i = n - 1; i >= 0; i--)
			{
				next[i] = last;
				if (!IsTashkeel(chars[i]))
					last = i;
			}

			List<string> clusters = new List<string>();
			StringBuilder cluster = null;
			for (int i = 0; i < n; i++)
			{
				char c = chars[i];
				if (IsTashkeel(c) && cluster != null)
				{
					cluster.Append(c);
					continue;
				}
				if (cluster != null)
					clusters.Add(cluster.ToString());
				cluster = new StringBuilder();

				bool joinsBefore = prev[i] >= 0 && JoinsNext(chars[prev[i]]) && JoinsPrevious(c);
				char ligature = c == Lam && next[i] >= 0 ? LamAlef(chars[next[i]]) : '\0';
				if (ligature != '\0')
				{
					// Lam-alef: keep the lam's tashkeel, take the alef's, and skip the alef.
					cluster.Append(joinsBefore ? (char)(ligature + 1) : ligature);
					int alef = next[i];
					for (int k = i + 1; k < n; k++)
					{
						if (k != alef)
							cluster.Append(chars[k]);
						if (k >= alef && (k + 1 >= n || !IsTashkeel(chars[k + 1])))
						{
							i = k;
							break;
						}
					}
					continue;
				}
				if (!isolated.ContainsKey(c))
				{
					cluster.Append(c);
					continue;
				}
				bool joinsAfter = next[i] >= 0 && JoinsNext(c) && JoinsPrevious(chars[next[i]]);
				int form = joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
				cluster.Append((char)(isolated[c] + form));
			}
			if (cluster != null)
				clusters.Add(cluster.ToString());
			if (showTashkeel && combineTashkeel)
				for (int i = 0; i < clusters.Count; i++)
					clusters[i] = CombineShadda(clusters[i]);
			return clusters;
		}

		// Shadda with dammatan, kasratan, fatha, damma, kasra or superscript alef -> one ligature.
		static string CombineShadda(string cluster)
		{
			int s = cluster.IndexOf(Shadda);
			if (s < 0)
				return cluster;
			for (int k = 1; k < cluster.Length; k++)
			{
				if (k == s)
					continue;
				char c = cluster[k];
				char combined = c == '\u064C' ? '\uFC5E' : c == '\u064D' ? '\uFC5F' : c == '\u064E' ? '\uFC60'
					: c == '\u064F' ? '\uFC61' : c == '\u0650' ? '\uFC62' : c == '\u0670' ? '\uFC63' : '\0';
				if (combined == '\0')
					continue;
				StringBuilder sb = new StringBuilder(cluster);
				sb[s] = combined;
				sb.Remove(k, 1);
				return sb.ToString();
			}
			return cluster;
		}

		// Reverses the line by cluster; a run of Latin letters and digits (with the spaces and signs
		// between them) keeps its own order, and brackets are mirrored.
		static string Reorder(List<string> clusters)
		{
			List<string> output = new List<string>();
			int i = 0;
			while (i < clusters.Count)
			{
				if (!IsLeftToRight(clusters[i][0]))
				{
					output.Add(Mirror(clusters[i]));
					i++;
					continue;
				}
				int end = i;
				for (int k = i + 1; k < clusters.Count; k++)
				{
					char c = clusters[k][0];
					if (IsLeftToRight(c))
						end = k;
					else if (IsArabic(c))
						break;
				}
				StringBuilder run = new StringBuilder();
				for (int k = i; k <= end; k++)
					run.Append(clusters[k]);
				output.Add(run.ToString());
				i = end + 1;
			}
			output.Reverse();
			return string.Concat(output);
		}

		static string Mirror(string cluster)
		{
			switch (cluster)
			{
				case "(": return ")";
				case ")": return "(";
				case "[": return "]";
				case "]": return "[";
				case "{": return "}";
				case "}": return "{";
				case "<": return ">";
				case ">": return "<";
				default: return cluster;
			}
		}
	}
}
