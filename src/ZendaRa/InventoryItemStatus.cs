namespace ZendaRa
{
    /// <summary>
    /// Where an inventory item is: in the list, carried out of it, in a slot, carried out of a slot,
    /// or greyed out in the list because it sits in a slot.
    /// </summary>
    public enum InventoryItemStatus
    {
        IN_INVENTORY,
        OUT_INVENTORY,
        IN_TARGET_GROUP,
        OUT_TARGET_GROUP,
        DISABLE
    }
}
