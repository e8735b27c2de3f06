/// <summary>
/// The pool of instances that a PoolTable row describes.
/// </summary>
public class PrefabPool
{
}
