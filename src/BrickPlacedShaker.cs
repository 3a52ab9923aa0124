/// <summary>
/// The short shake of a brick landing on the tower.
/// </summary>
public class BrickPlacedShaker : Shaker
{
}
