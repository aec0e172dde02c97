/// <summary>
/// Display languages, numbered 0 to 2 in declaration order.
/// </summary>
public enum CountryLanguage
{
	English, Burmese, Thai
}
