/// <summary>
/// Maps three logical font names to a language-specific UIFont for jp, ru and ch. Each font is
/// loaded through ResourceManager, and one FontDataStruct per language is registered under all
/// three names.
/// </summary>
public class InitFontsCommand : AbstractCommand
{
	

	public InitFontsCommand()
	{
	}
	
	public override void Execute()
	{
		FontDataStruct fontData;
		
		// jp
		UIFont fontCJK = Singleton<ResourceManager>.Instance.GetByName("Meiryo_30_O_JP_RU").GetComponent<UIFont>();
		
		// A new FontDataStruct is built for each language, so reassigning fontData further down
		// leaves the earlier registrations with their own value.
		fontData = new FontDataStruct(fontCJK,1f);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolvetica55","jp",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntKomika64","jp",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolveticaBask","jp",fontData);
		
		// ru
		UIFont fontCyrilic = Singleton<ResourceManager>.Instance.GetByName("Meiryo_30_O_JP_RU").GetComponent<UIFont>();
		
		// jp and ru load the same resource name, so both languages get the same font.
		fontData = new FontDataStruct(fontCyrilic,1f);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolvetica55","ru",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntKomika64","ru",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolveticaBask","ru",fontData);

		// ch
		UIFont fontChinese = Singleton<ResourceManager>.Instance.GetByName("HeitiTC_30_O_CH").GetComponent<UIFont>();
		
		// ch passes 0.8f as the second argument where jp and ru pass 1f.
		fontData = new FontDataStruct(fontChinese,0.8f);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolvetica55","ch",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntKomika64","ch",fontData);
		Singleton<FontManager>.Instance.RegisterFont("FntCoolveticaBask","ch",fontData);
	}
}
