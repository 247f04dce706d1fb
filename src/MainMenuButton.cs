/// <summary>
/// The menu's buttons besides Play, in the order that the pyramid's and the sidebar's button arrays follow.
/// </summary>
public enum MainMenuButton {
	Credits,
	Exit,
	UserSelection,
	Sound,
	Options,
	Achievements
}
