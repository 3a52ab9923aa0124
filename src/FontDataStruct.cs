/// <summary>
/// A replacement font for one language and the scale its labels get.
/// </summary>
public struct FontDataStruct
{
	public UIFont font;
	public float scale;

	public FontDataStruct(UIFont fontIn, float scaleIn)
	{
		font = fontIn;
		scale = scaleIn;
	}
}
