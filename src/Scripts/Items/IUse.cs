/// <summary>
/// Inventory calls Use on the hand item's IUse at a Mouse0 press.
/// </summary>
public interface IUse
{
    void Use();
}
