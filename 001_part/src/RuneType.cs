/// <summary>
/// Rune and currency kinds; values run from 0 to 15 without gaps.
/// </summary>
public enum RuneType{
	Red_Rune = 0,
	Green_Rune,
	Blue_Rune,
	Cyan_Blue_Rune,
	Yellow_Rune,
	
	Pony_roll1,
	Pony_roll2,
	Pony_roll3,
	GOLD = 8,
	DIAMOND = 9,
	ENERGY = 10,
	BIGTORTOISE_CURRENCY = 11,
	BONFIRE_TICKET = 12,
	HEATER_CURRENCY = 13,
	GRMail_CURRENCY = 14,
	Tormenex_CURRENCY = 15,
}
