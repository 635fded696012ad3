/// <summary>
/// Global quest winner modes: Invalid (0), First or Participants.
/// </summary>
public enum GlobalQuestWinner
{
	Invalid,
	First,
	Participants
}
