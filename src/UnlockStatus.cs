/// <summary>
/// Three unlock states for shop items; Util refreshes only LOCKED buttons.
/// </summary>
public enum UnlockStatus {
	LOCKED = 0,
	UNLOCKED = 1,
	SELECTED = 2,
}
