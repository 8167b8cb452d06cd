/*
 * Drives an InventoryManager with four target slots over a LoopScrollRect of six cells, using
 * simulated touches to pick up, carry and drop items. Build wires the prefab, list, slot frames
 * and highlight children while the root is inactive, calls Init, activates the root, optionally
 * seeds the slots, then toggles the list so its cells are laid out. Finger maps world x,y to a
 * screen point and runs one frame with a single touch. Hold presses an item and waits long enough
 * to pick it up, and Drag chains Hold, a move and a release. AssertSlots checks each slot's item,
 * index and position, and that nothing is left carried.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZendaRa;

public class InventoryTests : SceneTest
{
    public class Item : InventoryPickupItem
    {
        /// <summary>
        /// Counts OnClick calls, so a tap can be told apart from a hold.
        /// </summary>
        public int clicks;

        public override void OnClick()
        {
            clicks++;
        }
    }

    private const string ItemPath = "UI/InventoryItem";
    private InventoryManager manager;
    private LoopScrollRect list;

    private void Build(int[] startIds)
    {
        // ITEM_MOVEING is static, so each build starts it at false no matter what ran before.
        InventoryManager.ITEM_MOVEING = false;
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        GameObject prefab = Host.NewPrefab(ItemPath);
        prefab.AddComponent<Item>();
        list = new GameObject("List").AddComponent<LoopScrollRect>();
        list.cellPrefab = prefab;
        list.content = (RectTransform)new GameObject("Content").transform;
        list.content.SetParent(list.transform, false);
        // The content sits at y -3, below the slot frames at y 3, so a drop near y 0 lands away
        // from every slot.
        list.content.position = new Vector3(0f, -3f, 0f);
        GameObject root = new GameObject("Inventory");
        // The root stays inactive until every field is assigned and Init has run.
        root.SetActive(false);
        manager = root.AddComponent<InventoryManager>();
        manager.itemPrefabPath = ItemPath;
        manager.totalCount = 6;
        manager.scrollRect = list;
        manager.selectedFrameArray = new Transform[4];
        manager.highLightFrameArray = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            Transform frame = new GameObject("Slot" + i).transform;
            frame.SetParent(root.transform, false);
            // Slot frames sit at x 0, 2, 4, 6 and y 3. A drop at (2.4, 2.5) is nearest slot 1, and
            // one at (4.2, 3) is nearest slot 2.
            frame.localPosition = new Vector3(2f * i, 3f, 0f);
            Transform light = new GameObject("Light" + i).transform;
            light.SetParent(frame, false);
            manager.selectedFrameArray[i] = frame;
            manager.highLightFrameArray[i] = light;
        }
        manager.Init();
        root.SetActive(true);
        if (startIds != null)
            manager.InitStartSelectItem(startIds);
        // The list is disabled and re-enabled after any start items are placed, so Cell can read
        // laid-out cells.
        list.enabled = false;
        list.enabled = true;
    }

    private Item Cell(int index)
    {
        return list.GetCellTransform(index).GetComponent<Item>();
    }

    private static void Finger(TouchPhase phase, float x, float y)
    {
        // The screen point is the centre (960, 540) plus 108 pixels per world unit. x 2.4 gives
        // 960 + 259.2 = 1219.2, and the carried copy then sits at world x 2.4.
        Host.MousePosition = new Vector3(960f + 108f * x, 540f + 108f * y, 0f);
        Host.Touches.Add(new Touch { phase = phase, position = Host.MousePosition });
        Host.RunFrame(0.02f);
        // The touch lives for one frame only, so later frames see no finger unless Finger is
        // called again.
        Host.Touches.Clear();
    }

    private static void Hold(InventoryPickupItem item)
    {
        item.OnPointerDown(new PointerEventData());
        // A 0.3 s press picks an item up, while a 0.1 s press followed by a click counts as a tap,
        // so the hold time falls between the two.
        Run(0.3f);
    }

    private static void Drag(InventoryPickupItem item, float x, float y)
    {
        Hold(item);
        Finger(TouchPhase.Moved, x, y);
        Finger(TouchPhase.Ended, x, y);
    }

    private bool[] Lit()
    {
        return manager.highLightFrameArray.Select(h => h.gameObject.activeSelf).ToArray();
    }

    private int[] Ids()
    {
        return manager.SelectedItemIDSet.OrderBy(i => i).ToArray();
    }

    private void AssertSlots(params InventoryPickupItem[] expected)
    {
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.Same(expected[i], manager.selectedItemArray[i]);
            if (expected[i] != null)
            {
                Assert.Equal(i, expected[i].IndexAtTargetGroup);
                Assert.Equal(manager.selectedFrameArray[i].position, expected[i].transform.position);
            }
        }
        Assert.Null(manager.CurrentPickupItem);
        Assert.False(InventoryManager.ITEM_MOVEING);
        Assert.True(list.enabled);
    }

    [Fact]
    public void HoldPicksUpACopyTapClicksAndDropOnEmptySlotPlacesIt()
    {
        Build(null);
        Item tapped = Cell(1);
        // A short press then a click only raises OnClick: nothing is carried and the cell stays in
        // the inventory.
        tapped.OnPointerDown(new PointerEventData());
        Run(0.1f);
        tapped.OnPointerClick(new PointerEventData());
        Run(0.3f);
        Assert.Equal(1, tapped.clicks);
        Assert.Null(manager.CurrentPickupItem);
        Assert.Equal(InventoryItemStatus.IN_INVENTORY, tapped.ItemStatus);

        Item cell = Cell(0);
        // Holding spawns a separate copy at the cell's position with the cell's index. The source
        // cell is disabled, and the list stops scrolling while the copy is carried.
        Hold(cell);
        InventoryPickupItem copy = manager.CurrentPickupItem;
        Assert.NotNull(copy);
        Assert.NotSame(cell, copy);
        Assert.Equal(0, copy.Index);
        Assert.Equal(InventoryItemStatus.OUT_INVENTORY, copy.ItemStatus);
        Assert.Equal(InventoryItemStatus.DISABLE, cell.ItemStatus);
        Assert.Equal(cell.transform.position, copy.transform.position);
        Assert.False(list.enabled);

        // Near slot 0 only that slot's highlight is lit. Moving to (2.4, 2.5) carries the copy
        // there and moves the highlight to slot 1.
        Finger(TouchPhase.Moved, 0.3f, 3.2f);
        Assert.Equal(new[] { true, false, false, false }, Lit());
        Finger(TouchPhase.Moved, 2.4f, 2.5f);
        Assert.True(Vector3.Distance(new Vector3(2.4f, 2.5f, 0f), copy.transform.position) < 1e-3f);
        Assert.Equal(new[] { false, true, false, false }, Lit());
        // On release, the copy takes slot 1 at full scale, its id 0 joins the selected set, and
        // all highlights go off.
        Finger(TouchPhase.Ended, 2.4f, 2.5f);
        AssertSlots(null, copy, null, null);
        Assert.Equal(InventoryItemStatus.IN_TARGET_GROUP, copy.ItemStatus);
        Assert.Equal(Vector3.one, copy.transform.localScale);
        Assert.Equal(new[] { 0 }, Ids());
        Assert.Equal(new bool[4], Lit());
    }

    [Fact]
    public void ListDropOnTakenSlotSwapsAndDropAwayFliesHome()
    {
        // Ids 2 and 3 start in slots 0 and 2, and cell 2 is disabled because its item is already
        // slotted.
        Build(new[] { 2, -1, 3, -1 });
        InventoryPickupItem old = manager.selectedItemArray[0];
        Assert.Equal(InventoryItemStatus.DISABLE, Cell(2).ItemStatus);

        Hold(Cell(0));
        InventoryPickupItem copy = manager.CurrentPickupItem;
        // Dropping the cell 0 copy on slot 0, which holds item 2, replaces it.
        Finger(TouchPhase.Moved, 0.2f, 3f);
        Finger(TouchPhase.Ended, 0.2f, 3f);
        Finger(TouchPhase.Ended, 0.2f, 3f);
        Assert.Same(copy, manager.selectedItemArray[0]);
        // The displaced item stays visible while it flies home. After 0.1 s it is hidden at cell
        // 2's position, cell 2 is usable again, and the ids become 0 and 3.
        Assert.True(old.gameObject.activeSelf);
        Run(0.1f);
        Assert.False(old.gameObject.activeSelf);
        Assert.Equal(Cell(2).transform.position, old.transform.position);
        Assert.Equal(InventoryItemStatus.IN_INVENTORY, Cell(2).ItemStatus);
        Assert.Equal(new[] { 0, 3 }, Ids());
        AssertSlots(copy, null, manager.selectedItemArray[2], null);

        Item home = Cell(2);
        Hold(home);
        InventoryPickupItem carried = manager.CurrentPickupItem;
        // Dropping at (3, 0), far from the slots at y 3, sends the carried copy back. After 0.3 s
        // it is hidden at its cell, and the slots and ids are unchanged.
        Finger(TouchPhase.Moved, 3f, 0f);
        Finger(TouchPhase.Ended, 3f, 0f);
        Finger(TouchPhase.Ended, 3f, 0f);
        Assert.True(carried.gameObject.activeSelf);
        Run(0.3f);
        Assert.False(carried.gameObject.activeSelf);
        Assert.Equal(home.transform.position, carried.transform.position);
        Assert.Equal(InventoryItemStatus.IN_INVENTORY, home.ItemStatus);
        Assert.Equal(InventoryItemStatus.DISABLE, Cell(0).ItemStatus);
        Assert.Equal(new[] { 0, 3 }, Ids());
        AssertSlots(copy, null, manager.selectedItemArray[2], null);
    }

    [Fact]
    public void StartItemsFillSlotsAndShiftRightThenLeftUntilClear()
    {
        // Start ids fill slots from the left in order, and the -1 leaves slot 3 empty.
        Build(new[] { 0, 1, 2, -1 });
        InventoryPickupItem a = manager.selectedItemArray[0], b = manager.selectedItemArray[1], c = manager.selectedItemArray[2];
        AssertSlots(a, b, c, null);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { a.Index, b.Index, c.Index });
        Assert.Equal(InventoryItemStatus.IN_TARGET_GROUP, b.ItemStatus);
        Assert.Equal(new[] { 0, 1, 2 }, Ids());
        // A second call leaves the already seeded slots as they are, including the empty slot 3.
        manager.InitStartSelectItem(new[] { 5, 5, 5, 5 });
        AssertSlots(a, b, c, null);

        // Dropping a on slot 2, which holds c, pushes c right into the free slot 3 and empties
        // slot 0.
        Drag(a, 4.2f, 3f);
        AssertSlots(null, b, a, c);
        // Dropping b on the last slot, which holds c, shifts c and a one place left: b goes to
        // slot 3, c to slot 2, a to slot 1. The ids are unchanged.
        Drag(b, 6f, 3.3f);
        AssertSlots(null, a, c, b);
        Assert.Equal(new[] { 0, 1, 2 }, Ids());

        // Clear empties every slot and the id set, and hides the slotted items.
        manager.Clear();
        Assert.All(manager.selectedItemArray, item => Assert.Null(item));
        Assert.Empty(manager.SelectedItemIDSet);
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf || c.gameObject.activeSelf);
    }

    [Fact]
    public void SlottedItemWithNoShownCellDroppedAwayGoesToThePoolAndFreesPresses()
    {
        // Id 9 is past the six cells, so no list cell shows it.
        Build(new[] { 9, -1, -1, -1 });
        InventoryPickupItem item = manager.selectedItemArray[0];
        // Dropped away from the slots, the item is hidden and marked as in the inventory, and its
        // id leaves the set. AssertSlots also checks that the moving flag is cleared and the list
        // is enabled again.
        Drag(item, 3f, 0f);
        Assert.False(item.gameObject.activeSelf);
        Assert.Equal(InventoryItemStatus.IN_INVENTORY, item.ItemStatus);
        Assert.Empty(manager.SelectedItemIDSet);
        AssertSlots(null, null, null, null);
    }
}
