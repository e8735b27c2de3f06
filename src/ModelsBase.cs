/// <summary>
/// Class ModelsBase.
/// </summary>
public class ModelsBase
{
}
