// The languages the game ships strings for; each names its file strings/<CODE>.txt.
public enum LanguageCode
{
	ENGLISH,
	FRENCH,
	GERMAN,
	ITALIAN,
	SPANISH,
	RUSSIAN,
	PORTUGUESE_PORTUGAL
}
