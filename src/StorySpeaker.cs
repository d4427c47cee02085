/// <summary>
/// Enumerates story speakers, among them several Axel variants, each tied to a mood.
/// </summary>
public enum StorySpeaker
{
	Bob,
	AxelSerious,
	AxelWTF,		
	AxelSad,
	AxelHardcore,
	AxelSurprised,
	AxelInterested,
	theAI,
	ceresEvil,
	Alien,
	Boss,
}
