using ZenmeNia;

/// <summary>
/// A salon tool that is dragged from the panel onto the customer.
/// </summary>
public class HairSalonBaseItem : TallenorUIDragButton
{
    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    public bool enableDrag = true;
}
