// Endless mode from the menu, and the physics messages that play it.
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class Endless
{
    public const string UI = "EndLessGame(Clone)/UI/";
    public const string GameUI = UI + "GameUI/";
    public const string End = UI + "EndUI/EndUI/";

    public static EndLessGame Game { get { return EndLessGame.Instance; } }
    public static EndlessMainHoodle Marble { get { return EndLessGame.Instance._MainHoodle; } }

    // The prefabs of the placed objects carry their tags.
    private static void TagPrefabs()
    {
        for (int id = 1; GlobalConfig.GetProtoEndLessTriggerById(id) != null; id++)
            Resources.Load<GameObject>("Trigger/" + GlobalConfig.GetProtoEndLessTriggerById(id).Resource).tag = "EndlessTrigger";
        for (int id = 1; GlobalConfig.GetProtoEndLessObstacleById(id) != null; id++)
            Resources.Load<GameObject>("Obstacle/" + GlobalConfig.GetProtoEndLessObstacleById(id).Resource).tag = "EndlessObstacle";
        for (int id = 1; GlobalConfig.GetProtoEndLessItemById(id) != null; id++)
            Resources.Load<GameObject>("Item/" + GlobalConfig.GetProtoEndLessItemById(id).Resource).tag = "EndlessItem";
    }

    // From the menu through the energy prompt into the first round.
    public static void Start()
    {
        Scene.Boot();
        TagPrefabs();
        Scene.ToMenu();
        Scene.SetEnergy(20);
        Player.Tap("Start(Clone)/Canvas/Endless_Button/Button");
        Player.Tap("Start(Clone)/Canvas/StartEnergy/EnergyStart/PlayButton");
        Player.Wait(1f);
        Land();
    }

    // The marble lands on the desk (layer 8) and the round ends, as physics would tell it.
    public static void Land()
    {
        Scene.Land(Marble.GameObject);
        Player.Wait(1.6f);
    }

    public static void Shoot(params GameObject[] touched)
    {
        Player.Press(GameUI + "GoButton/GoButton");
        Player.Release(GameUI + "GoButton/GoButton");
        foreach (GameObject other in touched)
            Player.Send(Marble.GameObject, "OnTriggerEnter", other.GetComponent<Collider>());
        Player.Wait(3f);
    }

    public static void Hit(GameObject other)
    {
        Player.Send(Marble.GameObject, "OnCollisionEnter", new Collision { collider = other.GetComponent<Collider>() });
    }

    public static void Enter(GameObject other)
    {
        Player.Send(Marble.GameObject, "OnTriggerEnter", other.GetComponent<Collider>());
    }

    public static GameObject[] Triggers { get { return Game.AllTriggers.Keys.ToArray(); } }
}
