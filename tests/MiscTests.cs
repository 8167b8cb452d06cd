/*
 * Tests for small components: a wrapping ScrollPanel, MovingObject strips that scroll and wrap, a
 * draggable object's start threshold, a loading camera that renders to a texture with a sorted
 * trail, and MyRaycastType.Contains. Dragged exposes the protected dragState and counts OnDragEnd
 * calls, so the drag test can watch both.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class MiscTests : SceneTest
{
    private class Dragged : DragableGameObject
    {
        public int ends;
        public DragState State { get { return dragState; } }
        public override void OnDragEnd() { ends++; }
    }

    [Fact]
    public void ScrollPanelSpinsToItemsAndWrapsTheEnds()
    {
        Host.NewPrefab("UI/Cell");
        ScrollPanel panel = new GameObject("Panel").AddComponent<ScrollPanel>();
        Transform strip = new GameObject("Strip").transform;
        strip.SetParent(panel.transform, false);
        panel.containerRT = (RectTransform)strip;
        panel.itemPrefabPath = "UI/Cell";
        panel.itemSpacing = 100;
        panel.scale = Vector3.one;
        panel.scrollTime = 1f;
        panel.scrollRange = 2;
        panel.itemShow = 5;
        // Init(8) creates eight strip children with indexes 0 to 7, placed 100 apart from x 0.
        panel.Init(8);
        Transform[] cells = Enumerable.Range(0, 8).Select(i => strip.GetChild(i)).ToArray();
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(i, cells[i].GetComponent<ScrollPanelItem>().Index);
            Assert.Equal(i * 100f, cells[i].localPosition.x);
        }

        int landed = -1;
        // With scrollTime 1, the callback has not fired at 0.5 s. A SetPosition(6) in the middle
        // of the scroll does not cut it short, and by 1.1 s the scroll lands on 3 with cell 3
        // centred at world x 0.
        panel.DoScroll(i => landed = i, Direction.Left, 3);
        Run(0.5f);
        panel.SetPosition(6);
        Assert.Equal(-1, landed);
        Assert.Equal(0, panel.selectItemIndex);
        Run(0.6f);
        Assert.Equal(3, landed);
        Assert.Equal(3, panel.selectItemIndex);
        Assert.Equal(0f, cells[3].position.x, 3);

        panel.DoScroll(i => landed = i, Direction.Right, 1);
        Run(1.1f);
        Assert.Equal(1, landed);
        Assert.Equal(0f, cells[1].position.x, 3);
        // A null callback is allowed. The scroll still updates selectItemIndex and centres cell 6.
        panel.DoScroll(null, Direction.Left, 6);
        Run(1.1f);
        Assert.Equal(6, panel.selectItemIndex);
        Assert.Equal(0f, cells[6].position.x, 3);

        // Without a direction and count, the landing index is not fixed by the test, so it only
        // checks that the callback gets selectItemIndex and that this cell is centred.
        panel.DoScroll(i => landed = i);
        Run(1.1f);
        Assert.Equal(panel.selectItemIndex, landed);
        Assert.Equal(0f, cells[landed].position.x, 3);

        // With cell 0 selected, cells 7 and 6 wrap to the left at -100 and -200.
        panel.SetPosition(0);
        Assert.Equal(0f, strip.localPosition.x);
        Assert.Equal(-100f, cells[7].localPosition.x);
        Assert.Equal(-200f, cells[6].localPosition.x);
        // With cell 7 selected, cells 0 and 1 wrap to its right at 800 and 900, after cell 7's
        // 700, while cell 2 stays at 200.
        panel.SetPosition(7);
        Assert.Equal(0f, cells[7].position.x);
        Assert.Equal(800f, cells[0].localPosition.x);
        Assert.Equal(900f, cells[1].localPosition.x);
        Assert.Equal(200f, cells[2].localPosition.x);
    }

    [Fact]
    public void MovingObjectWrapsInEveryDirection()
    {
        GameObject prefab = Host.NewPrefab("Bg/Tree");
        Direction[] directions = { Direction.Left, Direction.Right, Direction.Up, Direction.Down, Direction.Left };
        // A fixed seed keeps the random choices repeatable from run to run.
        Random.InitState(1);
        for (int n = 0; n < directions.Length; n++)
        {
            // The last strip has an empty slot, so Init makes fewer items than count.
            Direction d = directions[n];
            bool gaps = n == directions.Length - 1;
            MovingObject strip = new MovingObject { prefabArray = gaps ? new[] { prefab, null } : new[] { prefab }, distance = 2f, count = 5, moveVelocityFractor = 3f, moveDirection = d, parent = new GameObject(d.ToString()).transform };
            strip.Init();
            bool vertical = d == Direction.Up || d == Direction.Down;
            float[] start = strip.TransformList.Select(t => t.localPosition.x).ToArray();
            for (int f = 0; f < 300; f++)
            {
                Host.RunFrame(0.02f);
                strip.Update();
                // Positions are read along the axis of motion and sorted. For 300 frames they stay
                // within ±6.01, and with no gaps neighbours stay exactly 2 (distance) apart
                // through every wrap.
                float[] at = strip.TransformList.Select(t => vertical ? t.localPosition.y : t.localPosition.x).OrderBy(v => v).ToArray();
                Assert.All(at, v => Assert.InRange(v, -6.01f, 6.01f));
                for (int i = 1; i < at.Length && !gaps; i++)
                    Assert.Equal(2f, at[i] - at[i - 1], 3);
            }
            if (gaps)
            {
                // The gap strip makes between one and four of its five items, and moves left, so
                // its x positions change.
                Assert.InRange(start.Length, 1, 4);
                Assert.NotEqual(start, strip.TransformList.Select(t => t.localPosition.x));
            }
        }
    }

    [Fact]
    public void DragableGameObjectFollowsAfterThreshold()
    {
        // The camera gives ScreenToWorldPoint its reference for the position check below.
        Camera cam = new GameObject("Main").AddComponent<Camera>();
        Dragged drag = new GameObject("Card").AddComponent<Dragged>();
        Host.RunFrame(0.02f);
        Host.MousePosition = new Vector3(100, 100, 0);
        drag.OnPointerDown(new PointerEventData());
        Host.RunFrame(0.02f);
        // A 40-pixel move is under the threshold: the object stays put and remains in START.
        Host.MousePosition = new Vector3(140, 100, 0);
        drag.OnDrag(new PointerEventData());
        Assert.Equal(Vector3.zero, drag.transform.position);
        Assert.Equal(DragState.START, drag.State);

        // A 60-pixel move starts the drag, so the threshold lies between 40 and 60 pixels.
        Host.MousePosition = new Vector3(160, 100, 0);
        drag.OnDrag(new PointerEventData());
        Assert.Equal(DragState.DRAGGING, drag.State);
        Host.MousePosition = new Vector3(600, 300, 0);
        drag.OnDrag(new PointerEventData());
        Vector3 world = cam.ScreenToWorldPoint(Host.MousePosition);
        // While dragging, the object takes the pointer's world x and y, with z set to 100.
        Assert.Equal(new Vector3(world.x, world.y, 100), drag.transform.position);

        // Release calls OnDragEnd once and leaves the state at RELEASE.
        drag.OnPointerUp(new PointerEventData());
        Assert.Equal(1, drag.ends);
        Assert.Equal(DragState.RELEASE, drag.State);
    }

    [Fact]
    public void CameraRendersToTextureAndTrailIsSorted()
    {
        GameObject root = new GameObject("Loading");
        GameObject child = new GameObject("Camera");
        child.transform.SetParent(root.transform, false);
        Camera cam = child.AddComponent<Camera>();
        DontDestory loading = root.AddComponent<DontDestory>();
        TrailRenderer trail = new GameObject("Blade").AddComponent<TrailRenderer>();
        trail.gameObject.AddComponent<TrailRenderSort>();
        // One frame lets the components set themselves up before the checks.
        Host.RunFrame(0.02f);
        Assert.Same(loading, DontDestory.Instance);
        // The child camera renders into the loader's 512×512 texture with a 24-bit depth buffer.
        Assert.Same(loading.rt, cam.targetTexture);
        Assert.Equal(new[] { 512, 512, 24 }, new[] { cam.targetTexture.width, cam.targetTexture.height, cam.targetTexture.depth });
        Assert.Equal("particle", trail.sortingLayerName);
        Assert.Equal(1, trail.sortingOrder);
    }

    [Fact]
    public void RaycastTypeContainsEveryBit()
    {
        // Contains is true only when every bit of its argument is set. FOOT | SIDE_RIGHT fails
        // because SIDE_RIGHT is missing.
        MyRaycastType feetAndLeft = MyRaycastType.FOOT | MyRaycastType.SIDE_LEFT;
        Assert.True(feetAndLeft.Contains(MyRaycastType.FOOT));
        Assert.True(feetAndLeft.Contains(feetAndLeft));
        Assert.False(feetAndLeft.Contains(MyRaycastType.FOOT | MyRaycastType.SIDE_RIGHT));
        Assert.False(MyRaycastType.SIDE_LEFT.Contains(MyRaycastType.SIDE_RIGHT));
    }
}
