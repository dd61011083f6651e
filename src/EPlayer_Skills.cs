/// <summary>
/// Values run 0..n-1 in this order; PlayerData indexes its skill slots by them.
/// </summary>
public enum EPlayer_Skills {
	EVOKER,
	BUSINESSMAN,
	BULLSEYE,
	FORTUNE,
	INSTRUCTOR,
	DIRE_EVOKER,
	RECOVER,
	HANDLER,
	RESOURCEFUL,
	HUNTER,
	FOCUSED_EVOKER,
	REGEN,
	TRAVELER,
	BARGAINER,
	PARAMEDIC,
	MASTER_EVOKER
}
