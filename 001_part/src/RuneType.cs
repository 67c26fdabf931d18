public enum RuneType{
	Red_Rune = 0,
	Green_Rune,
	Blue_Rune,
	Cyan_Blue_Rune,
	Yellow_Rune,
	
	Pony_roll1,
	Pony_roll2,
	Pony_roll3,
}
