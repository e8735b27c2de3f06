/// <summary>
/// One localization entry pairing a word id with English and Chinese text.
/// </summary>
public  class LanguageDefine 
{
	public int wordid;
	public string English;
	public string Chinese;
}
