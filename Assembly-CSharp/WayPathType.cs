/// <summary>
/// The name of each type plus "Path" is the mover component GoPathAction drives.
/// </summary>
public enum WayPathType
{
	Run,
	Jump,
	Climb
}
