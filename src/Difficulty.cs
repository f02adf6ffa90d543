/// <summary>
/// Difficulty levels; NumDifficulties counts them and sizes the per-difficulty save arrays.
/// </summary>
public enum Difficulty
{
	Easy,
	Normal,
	Hard,
	Psycho,
	NumDifficulties
}
