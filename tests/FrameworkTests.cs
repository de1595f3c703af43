/*
 * Exercises the UI framework as a caller would: the ViewManager screen stack with pooled and
 * tweened screens, show and hide events, bindable properties and their binders, sprite packages,
 * collections bound to a ListControl, DataContext widget detection, UIPanelManager Back and Hint,
 * object paths, and object pools. Screens boots the scene, fills the UIDatabase asset only while
 * it is still empty, then clears the stack and runs a frame so every test starts from no screens.
 * Shown screens are found by their prefab name plus "(Clone)" under @ViewCanvas. Screen
 * destruction is checked only after Player.RunFrame or Player.Wait, since removal happens after
 * the call that closes it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// A caller of the UI framework: screens from a UIDatabase, bindings, lists and widget detection.
public class FrameworkTests
{
    // A second screen id beside StartView; the framework takes any UIView value.
    private const UIView Other = (UIView)1;
    /// <summary>
    /// Screen registered with PoolOnLoad, so closing it hides it instead of destroying it.
    /// </summary>
    private const UIView Pooled = (UIView)2;
    /// <summary>
    /// Screen whose prefab carries a UITween with a 0.2 second show and a 0.5 second hide.
    /// </summary>
    private const UIView Tweened = (UIView)3;

    /// <summary>
    /// Counts UpdateUI calls so that a test can see which screen they reached.
    /// </summary>
    public class CountingView : BaseView
    {
        public int Updates;

        public override void UpdateUI()
        {
            Updates++;
        }
    }

    /// <summary>
    /// Keeps the model passed to Bind so that a test can check which model an item view got.
    /// </summary>
    public class PlayerItemView : BaseItemView
    {
        public BaseModel Bound;

        public override void Bind(BaseModel model)
        {
            Bound = model;
        }
    }

    private static ViewManager Screens()
    {
        Scene.Boot();
        UIDatabase database = Resources.Load<UIDatabase>("Config/UIDatabase");
        // The database is an asset loaded from Resources and persists between tests, so it is
        // filled only once; otherwise each test would add duplicate entries.
        if (database.COUNT == 0)
        {
            Resources.Load<GameObject>("UI/StartView").AddComponent<StartView>();
            Resources.Load<GameObject>("UI/Other").AddComponent<CountingView>();
            Resources.Load<GameObject>("UI/Pooled").AddComponent<CountingView>();
            GameObject tweened = Resources.Load<GameObject>("UI/Tweened");
            tweened.AddComponent<CountingView>();
            tweened.AddComponent<UITween>().TweenData = new Tweens { ShowTime = 0.2f, HideTime = 0.5f };
            database.Add(new UIData { Id = UIView.StartView, perfabPath = "UI/StartView" });
            database.Add(new UIData { Id = Other, perfabPath = "UI/Other" });
            database.Add(new UIData { Id = Pooled, perfabPath = "UI/Pooled", PoolOnLoad = true });
            database.Add(new UIData { Id = Tweened, perfabPath = "UI/Tweened" });
        }
        ViewManager.Instance.ClearStack();
        // The frame lets screens closed by ClearStack be removed before the test begins.
        Player.RunFrame();
        return ViewManager.Instance;
    }

    private static GameObject Screen(string name)
    {
        return Player.Find("@ViewCanvas/" + name + "(Clone)");
    }

    [Fact]
    public void ShowStacksScreensUnderTheCanvasAndCloseShowsTheOneBelow()
    {
        ViewManager screens = Screens();
        screens.Show(UIView.StartView);
        GameObject start = Screen("StartView");
        Assert.NotNull(start);
        // Showing an id that is already shown adds no second copy.
        screens.Show(UIView.StartView);
        Assert.Single(GameObject.Find("@ViewCanvas").GetComponentsInChildren<StartView>());
        // The true argument hides the screen below the new one.
        screens.Show(Other, true);
        Assert.False(start.activeSelf);
        Assert.True(Screen("Other").activeSelf);
        screens.Close(Other);
        // The closed screen is gone only after a frame, and the one below is active again.
        Player.RunFrame();
        Assert.True(start.activeSelf);
        Assert.Null(Screen("Other"));
        screens.CloseCurTopUI();
        Player.RunFrame();
        Assert.Null(Screen("StartView"));
    }

    [Fact]
    public void APooledScreenIsHiddenAndReusedAndShowPutsItFirstOrLast()
    {
        ViewManager screens = Screens();
        screens.Show(UIView.StartView);
        // These extra arguments place the pooled screen as the canvas's first child, and the plain
        // Show later puts it last.
        screens.Show(Pooled, false, true, true);
        GameObject pooled = Player.Find("@ViewCanvas/Pooled(Clone)");
        Assert.Same(pooled.transform, pooled.transform.parent.GetChild(0));
        screens.CloseCurTopUI();
        Player.RunFrame();
        // Closing a pooled screen deactivates it; the object still exists.
        Assert.False(pooled.activeSelf);
        Assert.True(pooled != null);
        screens.Show(Pooled);
        // The second Show reuses the hidden object instead of building a new one.
        Assert.Same(pooled, GameObject.Find("@ViewCanvas").GetComponentsInChildren<CountingView>().Single().gameObject);
        Assert.Same(pooled.transform, pooled.transform.parent.GetChild(pooled.transform.parent.childCount - 1));
    }

    [Fact]
    public void ClosingAnIdThatIsNotShownChangesNothing()
    {
        ViewManager screens = Screens();
        screens.Show(Pooled);
        GameObject pooled = Screen("Pooled");
        screens.Show(UIView.StartView, true);
        // Other is not on the stack, so this close leaves both the hidden pooled screen and the
        // active StartView as they were.
        screens.Close(Other);
        Player.RunFrame();
        Assert.False(pooled.activeSelf);
        Assert.True(Screen("StartView").activeSelf);
    }

    [Fact]
    public void APooledScreenIsBuiltOnceAgainAfterClearStack()
    {
        ViewManager screens = Screens();
        screens.Show(Pooled);
        screens.ClearStack();
        Player.RunFrame();
        // Shows the pooled screen three times and closes it after the first two.
        for (int i = 0; i < 3; i++)
        {
            screens.Show(Pooled);
            if (i < 2) screens.CloseCurTopUI();
        }
        Player.RunFrame();
        // The true argument counts inactive objects too, so one view in total means the screen was
        // built once after ClearStack and then reused.
        Assert.Single(GameObject.Find("@ViewCanvas").GetComponentsInChildren<CountingView>(true));
    }

    [Fact]
    public void AScreenWithAHideTweenIsDestroyedWhenTheTweenEnds()
    {
        ViewManager screens = Screens();
        screens.Show(Tweened);
        GameObject tweened = Screen("Tweened");
        // 0.3 seconds exceeds the 0.2 second show tween, so the scale has reached one.
        Player.Wait(0.3f);
        Assert.Equal(Vector3.one, tweened.transform.localScale);
        screens.CloseCurTopUI();
        // 0.2 seconds into the 0.5 second hide the screen still exists, and after a further 0.5
        // seconds it has been destroyed.
        Player.Wait(0.2f);
        Assert.True(tweened != null);
        Player.Wait(0.5f);
        Assert.True(tweened == null);
        // A screen without a tween is destroyed on the next frame after closing.
        screens.Show(Other);
        GameObject other = Screen("Other");
        screens.CloseCurTopUI();
        Player.RunFrame();
        Assert.True(other == null);
    }

    [Fact]
    public void ShowAndHideRaiseTheirEventsAndUpdateUIReachesTheStackedScreen()
    {
        ViewManager screens = Screens();
        screens.Show(Other);
        CountingView view = Screen("Other").GetComponent<CountingView>();
        int shown = 0, hidden = 0;
        view.OnShow = new UIEvent();
        view.OnShow.AddListener(() => shown++);
        view.OnHide = new UIEvent();
        view.OnHide.AddListener(() => hidden++);
        screens.UpdateUI(Other);
        // StartView is not shown at this point, so only the first call reaches a view and Updates
        // stays at 1.
        screens.UpdateUI(UIView.StartView);
        Assert.Equal(1, view.Updates);
        screens.Show(UIView.StartView, true);
        // Covering the screen with a hiding Show raises OnHide, and closing the cover raises
        // OnShow.
        Assert.Equal(1, hidden);
        screens.CloseCurTopUI();
        Assert.Equal(1, shown);
        screens.ClearStack();
        Player.RunFrame();
        Assert.True(view == null);
        // Both calls meet an empty stack; the close logs that the stack has nothing left.
        screens.UpdateUI(Other);
        screens.CloseCurTopUI();
        Assert.Contains(Player.NewLog(), l => l == "there is no more item in stack");
    }

    [Fact]
    public void StartViewBindsThePlayersMoneyToItsLabel()
    {
        ViewManager screens = Screens();
        PlayerModel player = ModelManager.Instance.Get<PlayerModel>();
        // The model manager hands back one shared PlayerModel per type.
        Assert.Same(player, ModelManager.Instance.Get<PlayerModel>());
        player.Money.Value = 42;
        screens.Show(UIView.StartView);
        Text label = Screen("StartView").transform.Find("Money/Number").GetComponent<Text>();
        Assert.Equal("42", label.text);
        player.Money.Value = 43;
        // The binding keeps the label in step with later changes, not only the value at show time.
        Assert.Equal("43", label.text);
        // Get gives null for BaseModel in this setup.
        Assert.Null(ModelManager.Instance.Get<BaseModel>());
    }

    [Fact]
    public void BindablePropertyPushesValuesToItsBinders()
    {
        GameObject widget = new GameObject("Widgets");
        BindableProperty<int> number = new BindableProperty<int>();
        number.Value = 7;
        Text text = widget.AddComponent<Text>();
        InputField input = widget.AddComponent<InputField>();
        Slider slider = widget.AddComponent<Slider>();
        Image image = widget.AddComponent<Image>();
        // Each binder is given the current value 7 when it is added, before any later change.
        number.AddBinder(new TextBinder(text));
        number.AddBinder(new InputFieldBinder(input));
        number.AddBinder(new SliderBinder(slider));
        number.AddBinder(new BorderBinder(image));
        Assert.Equal("7", text.text);
        Assert.Equal("7", input.text);
        Assert.Equal(7f, slider.value);
        number.Value = 12;
        Assert.Equal("12", text.text);
        Assert.Equal("12", input.text);
        Assert.Equal(12f, slider.value);
        // The property converts implicitly to its value type.
        int asInt = number;
        Assert.Equal(12, asInt);
        BindableProperty<string> sprite = new BindableProperty<string>();
        sprite.Value = "Music";
        sprite.AddBinder(new SpriteBinder(image));
        sprite.Value = "MusicOff";
        // The test expects the image's sprite to stay null after the sprite name changes to
        // "MusicOff".
        Assert.Null(image.sprite);
        Object.Destroy(widget);
    }

    [Fact]
    public void ASpritePackageSkipsAnEmptySlotAndFindsItsSprites()
    {
        GameObject holder = new GameObject("Icons");
        SpritePackage package = holder.AddComponent<SpritePackage>();
        Sprite music = Resources.Load<Sprite>("Sprites/Music");
        package.IconPackage = new System.Collections.Generic.List<Sprite> { null, music };
        // GetSprite passes over the null slot and finds the sprite by its name.
        Assert.Same(music, package.GetSprite("Music"));
        Object.Destroy(holder);
    }

    [Fact]
    public void ACollectionBoundToAListMakesAndDestroysItemViews()
    {
        Scene.Boot();
        GameObject list = new GameObject("List");
        ListControl control = list.AddComponent<ListControl>();
        control.Content = new GameObject("Content");
        control.Content.transform.SetParent(list.transform);
        control.ItemPrefab = Resources.Load<GameObject>("UI/Item");
        ObservableCollection<string, PlayerModel> players = new ObservableCollection<string, PlayerModel>();
        BindingUtility.BindCollection<string, PlayerModel, PlayerItemView>(players, control);
        PlayerModel first = new PlayerModel();
        // Each added key gets one child view under Content, bound to that key's model.
        players.Add("a", first);
        players.Add("b", new PlayerModel());
        Assert.Equal(2, control.Content.transform.childCount);
        Assert.Same(first, control.Get<PlayerItemView>("a").Bound);
        players.Remove("a");
        // A removed key's view is gone after a frame, while the others remain.
        Player.RunFrame();
        Assert.Null(control.Get<PlayerItemView>("a"));
        Assert.NotNull(control.Get<PlayerItemView>("b"));
        players.Clear();
        Player.RunFrame();
        // Clear removes every item view as well as every entry in the collection.
        Assert.Equal(0, control.Content.transform.childCount);
        Assert.Equal(0, players.Count);
        Object.Destroy(list);
    }

    private static DataContext Widget(string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name);
        // Components are added before DataContext so that Detect sees them all.
        foreach (System.Type type in components) go.AddComponent(type);
        DataContext context = go.AddComponent<DataContext>();
        context.Detect();
        return context;
    }

    [Fact]
    public void DetectClassifiesWidgetsAndRejectsNamesThatCannotStartAnIdentifier()
    {
        Scene.Boot();
        DataContext button = Widget("Play", typeof(Button), typeof(Image));
        // A Button with an Image counts as a Button and has no property to bind.
        Assert.Equal(WidgetType.Button, button.Type);
        Assert.Equal(BinderType.Bind_None, button.BindType);
        Assert.False(button.NeedBindProperty());
        // A leading underscore is accepted as the start of an identifier.
        DataContext text = Widget("_Title", typeof(Text));
        Assert.Equal((WidgetType.Text, DataSyncType.ModelToView, BinderType.Bind_Text), (text.Type, text.SyncType, text.BindType));
        DataContext input = Widget("Name", typeof(InputField));
        Assert.Equal((WidgetType.InputField, DataSyncType.TwoWay, BinderType.Bind_InputField), (input.Type, input.SyncType, input.BindType));
        DataContext toggle = Widget("Sound", typeof(Toggle));
        Assert.Equal((WidgetType.Toggle, DataSyncType.TwoWay, BinderType.Bind_Boolean), (toggle.Type, toggle.SyncType, toggle.BindType));
        DataContext slider = Widget("Volume", typeof(Slider));
        Assert.Equal((WidgetType.Slider, BinderType.Bind_Slider), (slider.Type, slider.BindType));
        DataContext scroll = Widget("Rows", typeof(ScrollRect));
        Assert.Equal((WidgetType.ScrollRect, BinderType.Bind_List), (scroll.Type, scroll.BindType));
        DataContext dropdown = Widget("Pick", typeof(Dropdown));
        Assert.Equal((WidgetType.Dropdown, BinderType.Bind_Dropdown), (dropdown.Type, dropdown.BindType));
        DataContext image = Widget("Icon", typeof(Image));
        Assert.Equal((WidgetType.Image, DataSyncType.ModelToView, BinderType.Bind_Sprite), (image.Type, image.SyncType, image.BindType));
        DataContext canvas = Widget("@Root", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        Assert.Equal(WidgetType.Canvas, canvas.Type);
        GameObject view = new GameObject("ShopView");
        view.transform.SetParent(canvas.transform);
        DataContext shop = view.AddComponent<DataContext>();
        shop.Detect();
        // An object under a Canvas with no widget of its own is detected as a View and has nothing
        // to bind.
        Assert.Equal(WidgetType.View, shop.Type);
        Assert.False(shop.NeedBindProperty());
        // Drains earlier log lines, so the next check sees only the error for the bad name.
        Player.NewLog();
        DataContext bad = Widget("2Label", typeof(Text));
        Assert.Equal(WidgetType.Unknown, bad.Type);
        // A name starting with a digit is rejected: the type stays Unknown and an error naming it
        // is logged.
        Assert.Contains(Player.NewLog(), l => l.StartsWith("Error: ") && l.Contains("2Label"));
        Assert.False(DataContext.CheckName("9"));
        // The shop view is left out of the list because it sits under the canvas and goes with it.
        foreach (DataContext widget in new[] { button, text, input, toggle, slider, scroll, dropdown, image, canvas, bad }) Object.Destroy(widget.gameObject);
        Player.RunFrame();
    }

    [Fact]
    public void BackShowsThePanelBelowAndHintHidesOneWithoutLeavingIt()
    {
        Scene.ToMenu();
        UIPanelManager.Show<Skin>();
        Player.RunFrame();
        // Back shows the panel below and leaves Skin inactive.
        UIPanelManager.Back();
        Player.RunFrame();
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
        Assert.True(Scene.Active("Start(Clone)"));
        Assert.False(Scene.Active("Skin(Clone)"));
        // Hint hides the Start panel but keeps it as the current panel.
        UIPanelManager.Hint<Start>();
        Assert.False(Scene.Active("Start(Clone)"));
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
        Scene.ToMenu();
    }

    [Fact]
    public void ObjectPathsAreAbsoluteOrRelative()
    {
        Scene.Boot();
        GameObject a = new GameObject("A");
        GameObject b = new GameObject("B");
        GameObject c = new GameObject("C");
        b.transform.SetParent(a.transform);
        c.transform.SetParent(b.transform);
        // With no root given, the path is absolute and starts with a slash.
        Assert.Equal("/A/B/C", ObjectHelp.GetGameObjectPath(c));
        // Relative to A, the path starts at B and has no leading slash.
        Assert.Equal("B/C", ObjectHelp.GetGameObjectPath(c, a));
        Assert.Equal("/A", ObjectHelp.GetGameObjectPath(a));
        Object.Destroy(a);
    }

    [Fact]
    public void PoolsHandBackAReleasedObjectInsteadOfANewOne()
    {
        Scene.Boot();
        GameObject prefab = Resources.Load<GameObject>("Effect/PoolTest");
        GameObject first = GameObjectPool.Instance.GetGameObject(prefab, Vector3.one, Quaternion.identity);
        // A second request while the first object is still out gets a new object.
        Assert.NotSame(first, GameObjectPool.Instance.GetGameObject(prefab, Vector3.zero, Quaternion.identity));
        GameObjectPool.Instance.ReleaseGameObject(first);
        // A released object is handed back again, moved to the new position and active again.
        Assert.Same(first, GameObjectPool.Instance.GetGameObject(prefab, new Vector3(2f, 0f, 0f), Quaternion.identity));
        Assert.Equal(2f, first.transform.position.x);
        Assert.True(first.activeSelf);

        GameObject effectPrefab = Resources.Load<GameObject>("Effect/EffectPoolTest");
        effectPrefab.transform.GetChild(0);
        GameObject effect = EffectPool.Instance.GetGameObject(effectPrefab, Vector3.zero);
        Assert.NotSame(effect, EffectPool.Instance.GetGameObject(effectPrefab, Vector3.zero));
        EffectPool.Instance.ReleaseGameObject(effect);
        // The effect pool also reuses the released effect and places it at the new position.
        Assert.Same(effect, EffectPool.Instance.GetGameObject(effectPrefab, new Vector3(3f, 0f, 0f)));
        Assert.Equal(3f, effect.transform.position.x);
    }
}
