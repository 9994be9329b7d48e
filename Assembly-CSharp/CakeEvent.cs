/// <summary>
/// A cut cake's colour, as PropPlayHelper.CakeSelector reads it from the cake's name.
/// </summary>
public class CakeEvent
{
    public string CakeColor;
}
