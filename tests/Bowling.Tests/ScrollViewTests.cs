/*
 * Tests the UI scroll views on objects built in code the way a scene holds them. It covers
 * UIDynamicScrollView and UIDynamicGridView drawing cells taken from a scene pool, dragging with
 * edge limits, inertia and page snapping, and ChallengeRewardsWindow filling its list from pooled
 * cells. View builds a view with its viewport, content and drag area and sets its serialized
 * fields by reflection. Pooled seeds the pool with inactive cells named the way the pool names its
 * instances, and Drag feeds pointer events to the drag area. Rows serves as both data source and
 * delegate, recording which index each cell shows, every index filled and every index hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bowling.GUI;
using Models;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ScrollViewTests : GameTest
{
    /// <summary>
    /// The same backslash path is used as the view's prefab path and inside the pooled cells'
    /// names, so the two must match exactly.
    /// </summary>
    const string RowPath = "Assets\\Resources\\UI\\Row.prefab";

    static RectTransform Rect(string name, Transform parent, Vector2 size)
    {
        var rt = new GameObject(name).AddComponent<RectTransform>();
        // With worldPositionStays set to false, the child keeps the size and position given
        // locally.
        if (parent != null) rt.SetParent(parent, false);
        rt.sizeDelta = size;
        return rt;
    }

    /// <summary>A scroll view as the scene holds it: viewport (also the mask), content and drag area, its
    /// serialized settings given; inactive until the caller enables it.</summary>
    static T View<T>(Vector2 viewport, UIScrollView.VerticalDirection vertical, UIScrollView.HorizontalDirection horizontal, string path) where T : UIDynamicScrollView
    {
        var go = Rect("Scroll", null, viewport).gameObject;
        // Inactive before AddComponent, so the view's Awake and OnEnable wait until every field
        // below is set and the caller activates it.
        go.SetActive(false);
        var view = go.AddComponent<T>();
        var vp = Rect("Viewport", go.transform, viewport);
        SetField(view, "_viewport", vp);
        // The viewport is also the mask, so the visibility checks measure cells against the
        // viewport's rectangle.
        SetField(view, "_mask", vp);
        SetField(view, "_content", Rect("Content", vp, Vector2.zero));
        SetField(view, "_dragArea", Rect("DragArea", go.transform, viewport).gameObject.AddComponent<UIDragAreaView>());
        SetField(view, "_scrollVerticalDirection", vertical);
        SetField(view, "_scrollHorizontalDirection", horizontal);
        // A single prefab, keyed "row", for every cell.
        SetField(view, "_cellPrefabs", new[] { new UIScrollCellPrefab { key = "row", prefabPath = path } });
        return view;
    }

    /// <summary>Puts instances of the cell prefab into the scene's pool, as an earlier use of the views leaves them
    /// (the pool names each instance after its path).</summary>
    static List<T> Pooled<T>(IScrollViewPool pool, string path, int count, Vector2 size, Action<T> build = null) where T : UIScrollViewCell
    {
        var cells = new List<T>();
        for (int i = 0; i < count; i++)
        {
            // Instances are named "Row(Clone)[path]" whatever the prefab, so only the bracketed
            // path ties a cell to its prefab.
            var rt = Rect($"Row(Clone)[{path}]", null, size);
            // The cell stays inactive while build sets its fields, and Despawn then places it in
            // the pool.
            rt.gameObject.SetActive(false);
            var cell = rt.gameObject.AddComponent<T>();
            build?.Invoke(cell);
            pool.Despawn(rt.gameObject);
            cells.Add(cell);
        }
        return cells;
    }

    sealed class Rows : IScrollViewDataSource, IScrollViewDelegate
    {
        public int Count;
        /// <summary>
        /// Maps each cell to the last index it showed; CellWillHide reads it to record which index
        /// went out of view.
        /// </summary>
        public readonly Dictionary<UIScrollViewCell, int> Shown = new Dictionary<UIScrollViewCell, int>();
        public readonly List<int> Hidden = new List<int>();
        public int GetCellsCount() => Count;
        /// <summary>
        /// Every index ever filled. When this holds more entries than Shown has cells, some cells
        /// were reused for other rows.
        /// </summary>
        public readonly HashSet<int> Filled = new HashSet<int>();
        public void UpdateCellAtIndex(UIScrollViewCell cell, int index) { Shown[cell] = index; Filled.Add(index); }
        /// <summary>
        /// No type key and no size per row, so the views fall back to their single prefab and the
        /// cells' own sizes, which gives rows of 100 laid 100 apart below.
        /// </summary>
        public string GetCellTypeKeyForIndex(int index) => null;
        public Vector2? GetCellSizeForIndex(UIScrollViewCell cell, int index, Vector2 parentSize) => null;
        public void CellWillDraw(UIScrollViewCell cell) { }
        public void CellWillHide(UIScrollViewCell cell) => Hidden.Add(Shown[cell]);
        public void TableReloaded() { }
        /// <summary>
        /// Live lists the indexes that currently have a cell; Visible narrows that to cells
        /// reporting IsVisible, which means over the mask.
        /// </summary>
        public int[] Live(UIDynamicScrollView v) => Enumerable.Range(0, Count).Where(i => v.GetCellForIndex(i) != null).ToArray();
        public int[] Visible(UIDynamicScrollView v) => Live(v).Where(i => v.GetCellForIndex(i).IsVisible()).ToArray();
    }

    static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

    static void Drag(UIScrollView view, Vector2 from, params Vector2[] path)
    {
        // Calls begin, each drag and end in order, with the end at the last point, so path must
        // contain at least one point or Last throws.
        var area = (UIDragAreaView)GetField(view, "_dragArea");
        ((IBeginDragHandler)area).OnBeginDrag(At(from.x, from.y));
        foreach (var p in path) ((IDragHandler)area).OnDrag(At(p.x, p.y));
        ((IEndDragHandler)area).OnEndDrag(At(path.Last().x, path.Last().y));
    }

    static Vector2 ContentPos(UIScrollView view) =>
        ((RectTransform)GetField(view, "_content")).anchoredPosition;

    static ChallengeRewardsWindow RewardsWindow(string path)
    {
        var window = new GameObject("RewardsWindow");
        window.SetActive(false);
        var rewards = window.AddComponent<ChallengeRewardsWindow>();
        var scroll = View<UIDynamicScrollView>(new Vector2(548, 400), UIScrollView.VerticalDirection.TopToBottom, UIScrollView.HorizontalDirection.None, path);
        scroll.transform.SetParent(window.transform, false);
        scroll.gameObject.SetActive(true);
        SetField(rewards, "_rewardScroll", scroll);
        // ChallengeCellVisualInfo is a private nested type, so the four entries are built by
        // reflection: titles "Place 1" to "Place 3", then "Others", each with its own frame
        // colour.
        var infoType = typeof(ChallengeRewardsWindow).GetNestedType("ChallengeCellVisualInfo", BindingFlags.NonPublic);
        var infos = Array.CreateInstance(infoType, 4);
        for (int i = 0; i < 4; i++)
        {
            object info = Activator.CreateInstance(infoType);
            infoType.GetField("Title").SetValue(info, i < 3 ? $"Place {i + 1}" : "Others");
            infoType.GetField("FrameColor").SetValue(info, new Color(i / 4f, 0, 0));
            infos.SetValue(info, i);
        }
        SetField(rewards, "_visualInfo", infos);
        return rewards;
    }

    /// <summary>
    /// A place whose only reward is the given number of coins.
    /// </summary>
    static mdl_Procotol_Challenge_Place_Reward Place(uint place, long coins) => new mdl_Procotol_Challenge_Place_Reward
    {
        place = place,
        rewards = new List<mdl_Procotol_Challenge_Reward> { new mdl_Procotol_Challenge_Reward { reward_type = ChallengeRewardType.RewardTypeCoins, reward_value = coins } }
    };

    [Fact]
    public void ChallengeRewardsWindowListsPlacesInPooledCells()
    {
        const string path = "UI/Challenge/RewardCell.prefab";
        var pool = (IScrollViewPool)ResourceSystemScrollPool.InstanceForCurrentScene();
        var cells = Pooled<ChallengeRewardCell>(pool, path, 4, new Vector2(548, 190), cell =>
        {
            SetField(cell, "_lblTitle", cell.gameObject.AddComponent<Text>());
            SetField(cell, "_frames", new[] { new GameObject("Frame").AddComponent<Image>() });
            SetField(cell, "_lblRewardMessage", new GameObject("Message").AddComponent<Text>());
            SetField(cell, "_rewards", new[] { Slot(), Slot() });
        });
        var window = RewardsWindow(path);
        window.gameObject.SetActive(true); // as ChallengeMainWindow opens it, then hands it the room's rewards
        // Five places, passed out of order, are expected to become four rows: "Place 1" to "Place
        // 3" and a single "Others" row.
        window.SetupRewards(new List<mdl_Procotol_Challenge_Place_Reward> { Place(5, 10), Place(1, 500), Place(3, 100), Place(2, 250), Place(4, 50) });

        var view = (UIDynamicScrollView)GetField(window, "_rewardScroll");
        var shown = Enumerable.Range(0, 5).Select(i => (ChallengeRewardCell)view.GetCellForIndex(i)).ToArray();
        Assert.Null(shown[4]); // only places 1-3 and one row for the rest
        string Title(ChallengeRewardCell c) => ((Text)GetField(c, "_lblTitle")).text;
        Assert.Equal(new[] { "Place 1", "Place 2", "Place 3", "Others" }, shown.Take(4).Select(Title));
        // Rows of 190 are stacked downwards from the top: 0, -190, -380, then -570 for the fourth.
        Assert.Equal(new[] { 0f, -190f, -380f, -570f }, shown.Take(4).Select(c => ((RectTransform)c.transform).anchoredPosition.y));
        // The "Others" row is sized to 124 high, not the prefab's 190.
        Assert.Equal(new Vector2(548, 124), ((RectTransform)shown[3].transform).sizeDelta);
        Assert.Equal(new Vector2(0, 294), view.ScrollableSize); // 3 x 190 + 124 - 400
        // The viewport is 400 high: rows starting at 0, 190 and 380 reach into it, while the
        // fourth starts at 570 and does not.
        Assert.Equal(new[] { true, true, true, false }, shown.Take(4).Select(c => c.IsVisible()));
        // Every shown cell is one of the seeded instances, so the window took its cells from the
        // pool.
        Assert.Subset(cells.ToHashSet(), shown.Take(4).ToHashSet());

        // Deactivating the window is expected to return every seeded cell to the pool inactive.
        window.gameObject.SetActive(false); // closing hands the cells back to the pool
        Assert.All(cells, c => Assert.False(c.gameObject.activeSelf));
        Assert.All(cells, c => Assert.NotSame(view.transform, c.transform.parent.parent));
        // Reopened with other places, the reused cells show the new rewards: place 1 now also gives chips.
        window.gameObject.SetActive(true);
        var first = Place(1, 500);
        first.rewards.Add(new mdl_Procotol_Challenge_Reward { reward_type = ChallengeRewardType.RewardTypeChips, reward_value = 30 });
        // With two places there are only two rows, so index 2 has no cell.
        window.SetupRewards(new List<mdl_Procotol_Challenge_Place_Reward> { first, Place(2, 250) });
        Assert.Equal("Place 2", Title((ChallengeRewardCell)view.GetCellForIndex(1)));
        Assert.Null(view.GetCellForIndex(2));
        var slots = (PackPrefabManager[])GetField(view.GetCellForIndex(0), "_rewards");
        Assert.True(slots[1].gameObject.activeSelf);
        // The reused first cell now has its second reward slot active, with the labels "Coins" and
        // "Chips".
        Assert.Equal(("Coins", "Chips"), (slots[0].label.text, slots[1].label.text));
    }

    /// <summary>A reward slot of the cell prefab, its coin, chip and card parts set.</summary>
    static PackPrefabManager Slot()
    {
        var slot = new GameObject("Reward").AddComponent<PackPrefabManager>();
        // Wire gives the slot blank parts; the coin and chip parts then get a root and a text, and
        // the card part a root.
        SceneUI.Wire(slot);
        foreach (var part in new[] { slot.coins, slot.chips }) (part.root, part.txt) = (new GameObject(), new GameObject().AddComponent<Text>());
        slot.card.root = new GameObject();
        return slot;
    }

    static string Ids(IEnumerable<int> ids) => string.Join(",", ids);

    [Fact]
    public void DynamicViewsKeepCellsForTheScrollPositionAndReuseThem()
    {
        // The views' own internal pool, unlike the resource-system pool the rewards test uses.
        var pool = (IScrollViewPool)UIScrollViewInternalPool.InstanceForCurrentScene(); // the views' own pool
        var seeded = Pooled<UIScrollViewCell>(pool, RowPath, 30, new Vector2(300, 100));
        var view = View<UIDynamicScrollView>(new Vector2(300, 400), UIScrollView.VerticalDirection.TopToBottom, UIScrollView.HorizontalDirection.None, RowPath);
        view.gameObject.SetActive(true);
        var rows = new Rows { Count = 30 };
        view.Setup(rows, rows);
        view.ResetScroll();
        // Cells live for the viewport plus a margin of two cells; only those over the mask are visible.
        Assert.Equal("0,1,2,3,4,5", Ids(rows.Live(view)));
        // Four rows of 100 fill the 400-high viewport; rows 4 and 5 are the two-cell margin, live
        // but not visible.
        Assert.Equal("0,1,2,3", Ids(rows.Visible(view)));
        // Traced: 30 rows of 100 give 3000, minus the 400 viewport, leaves 2600 to scroll.
        Assert.Equal(new Vector2(0, 2600), view.ScrollableSize);

        view.ScrollToIndex(10);
        // Scrolling to row 10 puts it at the top, and the first live cell, Index, sits two before
        // it at 8. Rows 0 to 7 went out of view, and each was reported through CellWillHide.
        Assert.Equal(8, view.Index);
        Assert.Equal("8,9,10,11,12,13,14,15", Ids(rows.Live(view)));
        Assert.Equal("10,11,12,13", Ids(rows.Visible(view)));
        Assert.Equal("0,1,2,3,4,5,6,7", Ids(rows.Hidden));

        view.ScrollToIndex(29); // the end stays flush with the viewport's bottom
        Assert.Equal("26,27,28,29", Ids(rows.Visible(view)));
        Assert.True(rows.Shown.Count < rows.Filled.Count); // fewer cells than rows: hidden cells came back out of the pool
        view.ScrollToIndex(0);
        Assert.Equal("0,1,2,3", Ids(rows.Visible(view)));
        // Back at row 0, the content returns to its starting position.
        Assert.Equal(Vector2.zero, ContentPos(view));
        // The shown cells are all seeded instances, so the view never loaded the row prefab.
        Assert.Subset(seeded.Cast<UIScrollViewCell>().ToHashSet(), rows.Shown.Keys.ToHashSet());

        // The grid lays three cells a row and scrolls by rows.
        const string tilePath = "Assets\\Resources\\UI\\Tile.prefab";
        // Tiles of 100 square, three to a 300-wide row.
        Pooled<UIScrollViewCell>(pool, tilePath, 30, new Vector2(100, 100));
        var grid = View<UIDynamicGridView>(new Vector2(300, 400), UIScrollView.VerticalDirection.TopToBottom, UIScrollView.HorizontalDirection.None, tilePath);
        SetField(grid, "_gridSize", 3);
        grid.gameObject.SetActive(true);
        var tiles = new Rows { Count = 30 };
        grid.Setup(tiles, tiles);
        grid.ResetScroll();
        // Traced: three tiles centred in a width of 300 sit at x -100, 0 and 100; tile 3 starts
        // the next row at y -100.
        Assert.Equal(new[] { new Vector2(-100, 0), new Vector2(0, 0), new Vector2(100, 0), new Vector2(-100, -100) },
            Enumerable.Range(0, 4).Select(i => ((RectTransform)grid.GetCellForIndex(i).transform).anchoredPosition));
        // Traced: 30 tiles in rows of three give 10 rows of 100, which is 1000, minus 400 leaves
        // 600.
        Assert.Equal(new Vector2(0, 600), grid.ScrollableSize);
        grid.ScrollToIndex(16);
        // Tile 16 is in the row of 15 to 17; that row at the top plus the three below it fill the
        // 400-high viewport with 12 tiles.
        Assert.Equal("15,16,17,18,19,20,21,22,23,24,25,26", Ids(tiles.Visible(grid)));
    }

    [Fact]
    public void DraggingIsLimitedAtTheEdgesAndPagesSnapToACell()
    {
        var pool = (IScrollViewPool)UIScrollViewInternalPool.InstanceForCurrentScene();
        // Only 24 cells are seeded for 30 rows.
        Pooled<UIScrollViewCell>(pool, RowPath, 24, new Vector2(300, 100));
        var view = View<UIDynamicScrollView>(new Vector2(300, 400), UIScrollView.VerticalDirection.TopToBottom, UIScrollView.HorizontalDirection.None, RowPath);
        view.gameObject.SetActive(true);
        var rows = new Rows { Count = 30 };
        view.Setup(rows, rows);
        view.ResetScroll();
        int stops = 0;
        // Counts OnScrollStop events; each drag below is expected to end in exactly one.
        view.OnScrollStop += () => stops++;

        // Pulled 90 past the top: the overshoot damps the drag, and after release the list eases back.
        Drag(view, new Vector2(0, 100), new Vector2(0, 55), new Vector2(0, 10));
        // Read straight after the drag, before any frame runs; the pointer moved 90 but the
        // content moved only about 59.
        Assert.Equal(-59.06f, ContentPos(view).y, 0.01f);
        PlayerHost.Frames(60);
        // After 60 frames the list has eased back to within 4 of the top.
        Assert.InRange(ContentPos(view).y, 0f, 4f);
        Assert.Equal(1, stops);

        // A fling runs on with inertia after release and stops once.
        Drag(view, new Vector2(0, 100), new Vector2(0, 140), new Vector2(0, 180), new Vector2(0, 260));
        PlayerHost.Frames(120);
        // Five rows are visible because the rows at the edges overlap the viewport only in part.
        Assert.Equal("9,10,11,12,13", Ids(rows.Visible(view)));
        Assert.Equal(2, stops);

        // Paging: the first page starts centred; a drag past half a page ends with a page centred.
        const string pagePath = "Assets\\Resources\\UI\\Page.prefab";
        Pooled<UIScrollViewCell>(pool, pagePath, 12, new Vector2(200, 200));
        // Pages 200 wide in a viewport 300 wide, scrolling horizontally.
        var pager = View<UIDynamicScrollView>(new Vector2(300, 200), UIScrollView.VerticalDirection.None, UIScrollView.HorizontalDirection.LeftToRight, pagePath);
        SetField(pager, "_cellSnapping", true);
        pager.gameObject.SetActive(true);
        var pages = new Rows { Count = 10 };
        pager.Setup(pages, pages);
        pager.ResetScroll();
        // Traced: the first page is centred, so the content starts at (300 - 200) / 2 = 50.
        Assert.Equal(new Vector2(50, 0), ContentPos(pager));
        Assert.Equal(0, pager.CurrentPageIndex);
        Drag(pager, new Vector2(0, 0), new Vector2(-60, 0), new Vector2(-130, 0));
        // The drag moved 130, more than half of a 200 page, so the page index is already 1 when
        // the drag ends.
        Assert.Equal(1, pager.CurrentPageIndex);
        PlayerHost.Frames(120);
        float left = -ContentPos(pager).x + 200 * pager.Index; // viewport's left edge in the whole strip
        // left + 150 is the viewport's centre in the strip; for page 1 it should be 1 x 200 + 100
        // = 300.
        Assert.Equal(pager.CurrentPageIndex * 200 + 100, left + 150, 0.01f);
    }
}
