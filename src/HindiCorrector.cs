/*
 * Rewrites Devanagari text for display by replacing consonant clusters and vowel-sign combinations
 * with private-use code points, then moving the short i vowel sign (ि) in front of the character
 * before it. Correct runs every entry of the static gsub table through string.Replace in table
 * order. It then splits the result on spaces and does the ि swap inside each word. LocalizedString
 * calls it on every Hindi value as strings are loaded.
 */
using UnityEngine;

public class HindiCorrector
{
	/// <summary>
	/// One substitution rule: every ordinal occurrence of source is replaced by dest. A dest may be
	/// a single private-use code point, the base consonant followed by a private-use mark, or a
	/// reordered pair.
	/// </summary>
	public class GSUB
	{
		public string source;
		public string dest;
	}

	private static GSUB[] gsub = new GSUB[] {
		// Remove duplicate Tta, Ttha, Dda, Ddha
		new GSUB() { source="ट्ट", dest="\uF5A2\uF61F" },
		new GSUB() { source="ठ्ठ", dest="\uF5A3\uF625" },
		new GSUB() { source="ड्ड", dest="\uF5A4\uF62B" },
		new GSUB() { source="ढ्ढ", dest="\uF5A5\uF633" },

		// Remove duplicate Dda
		new GSUB() { source="द्द", dest="\uF45A" },

		// Rakar hacks
		new GSUB() { source="क्र", dest="\uF3D1" },
		new GSUB() { source="ख्र", dest="\uF364" },
		new GSUB() { source="ग्र", dest="\uF365" },
		new GSUB() { source="घ्र", dest="\uF366" },
		new GSUB() { source="च्र", dest="\uF367" },
		new GSUB() { source="ज्र", dest="\uF368" },
		new GSUB() { source="झ्र", dest="\uF369" },
		new GSUB() { source="ञ्र", dest="\uF36B" },
		new GSUB() { source="ट्र", dest="ट\uF1B0" },
		new GSUB() { source="ठ्र", dest="ठ\uF1B0" },
		new GSUB() { source="ड्र", dest="ड\uF1B0" },
		new GSUB() { source="ढ्र", dest="ढ\uF1B0" },
		new GSUB() { source="ण्र", dest="\uF36C" },
		new GSUB() { source="त्र", dest="\uF36E" },
		new GSUB() { source="थ्र", dest="\uF36F" },
		new GSUB() { source="द्र", dest="\uF370" },
		new GSUB() { source="ध्र", dest="\uF371" },
		new GSUB() { source="न्र", dest="\uF373" },
		new GSUB() { source="प्र", dest="\uF374" },
		new GSUB() { source="फ्र", dest="\uF375" },
		new GSUB() { source="ब्र", dest="\uF376" },
		new GSUB() { source="भ्र", dest="\uF377" },
		new GSUB() { source="म्र", dest="\uF379" },
		new GSUB() { source="य्र", dest="\uF37A" },
		new GSUB() { source="ल्र", dest="\uF37B" },
		new GSUB() { source="व्र", dest="\uF37C" },
		new GSUB() { source="श्र", dest="\uF37D" },
		new GSUB() { source="ष्र", dest="\uF37E" },
		new GSUB() { source="स्र", dest="\uF37F" },
		new GSUB() { source="ह्र", dest="\uF380" },

		new GSUB() { source="र्क", dest="क\uF005" },
		new GSUB() { source="र्ख", dest="ख\uF306" },
		new GSUB() { source="र्ग", dest="ग\uF306" },
		new GSUB() { source="र्घ", dest="घ\uF306" },
		new GSUB() { source="र्ङ", dest="ङ\uF003" },
		new GSUB() { source="र्च", dest="च\uF306" },
		new GSUB() { source="र्छ", dest="छ\uF001" },
		new GSUB() { source="र्ज", dest="ज\uF306" },
		new GSUB() { source="र्झ", dest="झ\uF306" },
		new GSUB() { source="र्ञ", dest="ञ\uF306" },
		new GSUB() { source="र्ट", dest="ट\uF001" },
		new GSUB() { source="र्ठ", dest="ठ\uF001" },
		new GSUB() { source="र्ड", dest="ड\uF001" },
		new GSUB() { source="र्ढ", dest="ढ\uF001" },
		new GSUB() { source="र्ण", dest="ण\uF306" },
		new GSUB() { source="र्त", dest="त\uF306" },
		new GSUB() { source="र्थ", dest="थ\uF306" },
		new GSUB() { source="र्द", dest="द\uF000" },
		new GSUB() { source="र्ध", dest="ध\uF306" },
		new GSUB() { source="र्न", dest="न\uF306" },
		new GSUB() { source="र्ऩ", dest="ऩ\uF306" },
		new GSUB() { source="र्प", dest="प\uF306" },
		new GSUB() { source="र्फ़", dest="फ़\uF306" },
		new GSUB() { source="र्ब", dest="ब\uF306" },
		new GSUB() { source="र्भ", dest="भ\uF306" },
		new GSUB() { source="र्म", dest="म\uF306" },
		new GSUB() { source="र्य", dest="य\uF306" },
		new GSUB() { source="र्र", dest="र\uF000" },
		new GSUB() { source="र्ऱ", dest="ऱ\uF000" },
		new GSUB() { source="र्ल", dest="ल\uF002" },
		new GSUB() { source="र्ळ", dest="ळ\uF002" },
		new GSUB() { source="र्ऴ", dest="ऴ\uF002" },
		new GSUB() { source="र्व", dest="व\uF306" },
		new GSUB() { source="र्श", dest="श\uF306" },
		new GSUB() { source="र्ष", dest="ष\uF306" },
		new GSUB() { source="र्स", dest="स\uF306" },
		new GSUB() { source="र्ह", dest="ह\uF306" },

		new GSUB() { source="क्ष", dest="\uF337" },
		new GSUB() { source="ज्ञ", dest="\uF339" },
		new GSUB() { source="त्न", dest="\uF4F5" },
		new GSUB() { source="द्ध", dest="\uF46A" },
		new GSUB() { source="द्भ", dest="\uF01A" },
		new GSUB() { source="द्म", dest="\uF3E3" },
		new GSUB() { source="द्य", dest="\uF3E4" },
		new GSUB() { source="द्व", dest="\uF493" },

		new GSUB() { source="ट्ठ", dest="\uF5A2\uF625" },

		new GSUB() { source="स्त", dest="\uF35Bत" },

		new GSUB() { source="क्", dest="\uF33A" },
		new GSUB() { source="ख्", dest="\uF33B" },
		new GSUB() { source="ग्", dest="\uF33C" },
		new GSUB() { source="घ्", dest="\uF33D" },
		new GSUB() { source="च्", dest="\uF33E" },
		new GSUB() { source="छ्", dest="\uF334" },
		new GSUB() { source="ज्", dest="\uF33F" },
		new GSUB() { source="झ्", dest="\uF340" },
		new GSUB() { source="ञ्", dest="\uF343" },
		new GSUB() { source="ण्", dest="\uF344" },
		new GSUB() { source="त्", dest="\uF346" },
		new GSUB() { source="थ्", dest="\uF347" },
		new GSUB() { source="ध्", dest="\uF348" },
		new GSUB() { source="न्", dest="\uF34A" },
		new GSUB() { source="प्", dest="\uF34B" },
		new GSUB() { source="फ्", dest="\uF34C" },
		new GSUB() { source="ब्", dest="\uF34D" },
		new GSUB() { source="भ्", dest="\uF34E" },
		new GSUB() { source="म्", dest="\uF350" },
		new GSUB() { source="य्", dest="\uF351" },
		new GSUB() { source="ऱ्", dest="\uF352" },
		new GSUB() { source="ल्", dest="\uF353" },
		new GSUB() { source="ळ्", dest="\uF355" },
		new GSUB() { source="व्", dest="\uF356" },
		new GSUB() { source="श्", dest="\uF357" },
		new GSUB() { source="ष्", dest="\uF35A" },
		new GSUB() { source="स्", dest="\uF35B" },
		new GSUB() { source="ह्", dest="\uF35C" },

		new GSUB() { source="कैं", dest="कै\uF01B" },
		new GSUB() { source="लं", dest="ल\uF01B" },
		new GSUB() { source="ढ़", dest="ढ़" },

		// Ukar and Uukar hacks
		new GSUB() { source="कु", dest="क\uF018" },
		new GSUB() { source="कू", dest="क\uF019" },
		new GSUB() { source="रू", dest="\uF555" },
		new GSUB() { source="हु", dest="\uF564" },
		new GSUB() { source="हू", dest="\uF565" },

		new GSUB() { source="के", dest="क\uF00D" },
		new GSUB() { source="टे", dest="ट\uF008" },
		new GSUB() { source="ट\uF1B0े", dest="ट\uF1B0\uF008" },
		new GSUB() { source="रे", dest="र\uF008" },
		new GSUB() { source="ले", dest="ल\uF00A" },
		new GSUB() { source="ळे", dest="ळ\uF00A" },
		new GSUB() { source="\uF375े", dest="\uF375\uF00D" },

		new GSUB() { source="कै", dest="क\uF015" },

		new GSUB() { source="\uF33Aलि", dest="\uF31E\uF33Aल" },
		new GSUB() { source="\uF35Bटि", dest="\uF31E\uF35Bट" },
		new GSUB() { source="\uF353कि", dest="\uF31E\uF353क" },
		new GSUB() { source="कि", dest="\uF311क" },
		new GSUB() { source="खि", dest="\uF31Eख" },
		new GSUB() { source="गि", dest="\uF30Cग" },
		new GSUB() { source="चि", dest="\uF314च" },
		new GSUB() { source="जि", dest="\uF31Eज" },
		new GSUB() { source="टि", dest="\uF310ट" },
		new GSUB() { source="ठि", dest="\uF30Fठ" },
		new GSUB() { source="डि", dest="\uF30Fड" },
		new GSUB() { source="ति", dest="\uF312त" },
		new GSUB() { source="दि", dest="\uF30Fद" },
		new GSUB() { source="धि", dest="\uF312ध" },
		new GSUB() { source="नि", dest="\uF312न" },
		new GSUB() { source="फि", dest="\uF311फ" },
		new GSUB() { source="बि", dest="\uF311ब" },
		new GSUB() { source="भि", dest="\uF314भ" },
		new GSUB() { source="मि", dest="\uF314म" },
		new GSUB() { source="रि", dest="\uF30Dर" },
		new GSUB() { source="लि", dest="\uF314ल" },
		new GSUB() { source="वि", dest="\uF311व" },
		new GSUB() { source="शि", dest="\uF317श" },
		new GSUB() { source="सि", dest="\uF319स" },
		new GSUB() { source="हि", dest="\uF311ह" },
		new GSUB() { source="\uF337ि", dest="\uF319\uF337" },
		new GSUB() { source="\uF376ि", dest="\uF311\uF376" },
		new GSUB() { source="ीँ", dest="ी\uF300" },

		new GSUB() { source="की", dest="क\uF32A" },
		new GSUB() { source="टी", dest="ट\uF323" },
		new GSUB() { source="फी", dest="फ\uF32A" },
		new GSUB() { source="री", dest="र\uF322" },
		new GSUB() { source="ली", dest="ल\uF325" },
		new GSUB() { source="\uF363ी", dest="\uF363\uF32A" },
	};

	/// <summary>
	/// Text must not be null, or the first Replace throws NullReferenceException; an empty string
	/// comes back empty. Each entry is a full ordinal string.Replace over the current text,
	/// producing a new string, so cost grows with table length times text length.
	/// </summary>
	public static string Correct(string text)
	{
		// Convert by gsub array
		for (int i = 0; i < gsub.Length; i++)
			text = text.Replace(gsub[i].source, gsub[i].dest);

		// Divide by words to safe 'Shifting I kar' algorithm
		string[] words = text.Split(new char[]{' '});
		// Only the inside of each word is scanned, so the first character of a word is never
		// swapped, and a ि right after a space stays where it is instead of jumping before the
		// space. Consecutive spaces give empty words, and Join puts those spaces back unchanged.
		for (int i = 0; i < words.Length; i++)
		{
			// Shifting I kar
			char[] word = words[i].ToCharArray();
			// Starting at 1 leaves index 0 alone. After a swap the ि sits at j-1 and j moves on,
			// so each ि moves back by exactly one character. Example: पि has no table entry and is
			// ['प','ि']; at j=1 the two are swapped, giving िप. Combinations the table already
			// rewrote no longer contain ि and are untouched here.
			for (int j = 1; j < word.Length; j++)
				if (word[j] == 'ि')
				{
					word[j] = word[j-1];
					word[j-1] = 'ि';
				}
			words[i] = new string(word);
		}

		// Unify text from words array
		text = string.Join(" ", words);

		return text;
	}
}
