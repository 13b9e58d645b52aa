/// <summary>
/// Lists the supported languages; Simplified_Chinese is the zero default.
/// </summary>
public enum SupportedLanguage
{
	Simplified_Chinese,
	Traditional_Chinese,
	English,
	Japanese,
	Korean,
	Russian,
	French,
	German,
	Spanish,
	Portuguese,
	Italian,
	Chinese
}
