/// <summary>
/// One sound of the audio table that DictMgr keeps by name.
/// </summary>
public class AudioResourceData
{
}
