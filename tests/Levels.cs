// A small level the way a prefab holds it, put into the InspectorList that Resources hands out at
// Levels/Levels, and the taps and physics messages that play it.
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class Levels
{
    public const string Ready = "Ready(Clone)/Canvas/";
    public const string GameUI = "Game(Clone)/UI/GameUI/";
    public const string End = "Game(Clone)/UI/EndUI/EndUI/";

    // Every level number gets the same level: tiles of one material under Trigger, listed by an
    // InspectorList, and a MainHoodle spot.
    public static void Supply(int tiles)
    {
        GameObject level = Resources.Load<GameObject>("Levels/Test" + tiles);
        InspectorList triggers = level.transform.Find("Trigger").GetComponent<InspectorList>();
        for (int i = triggers.LevelList.Count; i < tiles; i++)
        {
            GameObject tile = level.transform.Find("Trigger/Tile" + i).gameObject;
            tile.transform.localPosition = new Vector3(i, 0f, 3f);
            tile.transform.Find("Plane").GetComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Material/Red");
            triggers.LevelList.Add(tile);
        }
        level.transform.Find("MainHoodle").localPosition = new Vector3(0f, 0.25f, 1f);
        InspectorList all = Resources.Load<InspectorList>("Levels/Levels");
        all.LevelList.Clear();
        all.LevelList.AddRange(Enumerable.Repeat(level, 24));
    }

    public static string LevelButton(int level)
    {
        int page = (level - 1) / 12;
        return Ready + "List/Viewport/Content/Page(Clone)" + (page > 0 ? "[" + page + "]" : "") + "/Levels/" + (level - 1) % 12 + "/DefLevel/Yew";
    }

    // From the menu to the level pages, with the given progress and no guide running.
    public static void OpenPages(int maxLevel)
    {
        Scene.ToMenu();
        PlayerSys.Instance.SetMaxLevel(maxLevel);
        GuideSys.Instance.EndGuide();
        Player.Tap("Start(Clone)/Canvas/Level_Button/Button");
    }

    // Plays from the level pages into the level, paying its energy when it asks.
    public static void Start(int level, int tiles = 2)
    {
        Supply(tiles);
        Player.Tap(LevelButton(level));
        if (Scene.Active(Ready + "StartEnergy")) Player.Tap(Ready + "StartEnergy/EnergyStart/PlayButton");
        Player.Wait(1f);
        Land();
    }

    public static MainHoodle Marble { get { return Game.Instance._MainHoodle; } }

    // The marble lands on the desk (layer 8) and settles, as physics would tell it.
    public static void Land()
    {
        Scene.Land(Marble.GameObject);
        Player.Wait(0.2f);
    }

    // Holds Go for a moment and lets go, then touches the given tiles while the marble rolls.
    public static void Shoot(params int[] tiles)
    {
        Player.Press(GameUI + "GoButton/GoButton");
        Player.Wait(0.3f);
        Player.Release(GameUI + "GoButton/GoButton");
        foreach (int i in tiles)
        {
            GameObject tile = Game.Instance._Triggers[i].GameObjectInst;
            Player.Send(Marble.GameObject, "OnTriggerEnter", tile.GetComponent<Collider>());
        }
        Player.Wait(8f);
    }
}
