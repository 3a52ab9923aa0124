/// <summary>
/// Menu data entry pairing a var name prefix with an unlocked flag.
/// </summary>
public class WorldUnlockItem : MenuDataItem
{
    public string varName;
    
    public bool unlocked;

    public WorldUnlockItem(string varNameIn, string idIn) : base(idIn) {
        varName = varNameIn;
    }
}
