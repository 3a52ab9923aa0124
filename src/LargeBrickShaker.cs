/// <summary>
/// The shake while a large brick comes down; it runs until a stop or the next shake replaces it.
/// </summary>
public class LargeBrickShaker : Shaker
{
}
