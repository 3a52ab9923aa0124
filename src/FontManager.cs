using System.Collections.Generic;

/// <summary>
/// Replacement fonts by original font name and language id.
/// </summary>
public class FontManager : Singleton<FontManager>
{
	private Dictionary<string, FontDataStruct> _fonts = new Dictionary<string, FontDataStruct>();

	public void RegisterFont(string fontName, string languageId, FontDataStruct fontData)
	{
		_fonts[fontName + "/" + languageId] = fontData;
	}

	public bool TryGetFont(string fontName, string languageId, out FontDataStruct fontData)
	{
		return _fonts.TryGetValue(fontName + "/" + languageId, out fontData);
	}
}
