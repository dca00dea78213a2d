/*
 * Returns one of two static fonts for a language type, and any other enum value falls back to
 * English. Both fonts stay null until assigned.
 */
using UnityEngine;

public class FontManager : MonoBehaviour {

    public static Font EnglishFont;
    public static Font ForeignFont;


	public enum FontType
	{
		English,
		Foreign
	}

    public static Font ReturnFontType(FontType type) {
		if(type == FontType.English) {
                return EnglishFont;
		}
		else if (type == FontType.Foreign) {
                return ForeignFont;
		}
        else {
            return EnglishFont;
        }
    }


}
