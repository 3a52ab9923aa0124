/// <summary>
/// Base of the effects that effect data set up and a manager runs.
/// </summary>
public class Effect
{
}
