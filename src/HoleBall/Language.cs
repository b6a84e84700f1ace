/*
 * Declares the supported languages and a flags enum that gives each language the bit at its
 * Language index, so CHS is 1, ENU is 8 and POR is 128.
 */
namespace HoleBall
{
	public enum Language
	{
		CHS,
		CHT,
		JPN,
		ENU,
		FRA,
		DEU,
		SPA,
		POR,
	}

	[System.Flags]
	public enum LanguageFlag
	{
		CHS = 1 << (int)Language.CHS,
		CHT = 1 << (int)Language.CHT,
		JPN = 1 << (int)Language.JPN,
		ENU = 1 << (int)Language.ENU,
		FRA = 1 << (int)Language.FRA,
		DEU = 1 << (int)Language.DEU,
		SPA = 1 << (int)Language.SPA,
		POR = 1 << (int)Language.POR,
	}
}
