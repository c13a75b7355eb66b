/// <summary>
/// Column of a localized string row in Data.h_data (Constant.LANGUAGE).
/// </summary>
public enum LanguageCode
{
	EN = 0,
	KO = 1,
	FR = 2,
	DE = 3,
	EN2 = 4,
	ES = 5,
	TH = 6,
}
