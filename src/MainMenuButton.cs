/// <summary>
/// Six button identifiers, numbered 0 to 5 in declaration order; none of them is Play.
/// </summary>
public enum MainMenuButton {
	Credits,
	Exit,
	UserSelection,
	Sound,
	Options,
	Achievements
}
