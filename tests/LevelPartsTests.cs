/*
 * Exercises the behaviour components on the Test2 level prefab and on marbles: rotating and
 * sliding parts, constant-force zones, speed boosters, a second marble touching tiles, turntables
 * that stop on a hit, and tile effects that go back to the pool. Most tests change a component on
 * the loaded prefab before the level starts. They then read results from the running level, found
 * as the grandparent of the first tile. Physics callbacks are delivered by name through
 * Player.Send, not produced by collisions.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

// The components a level prefab carries, run on the engine inside a level.
public class LevelPartsTests
{
    /// <summary>
    /// Returns a child of the loaded prefab itself, not of a running level, so edits made through
    /// it are already in place when Levels.Start builds the level from Test2.
    /// </summary>
    private static GameObject Part(string name)
    {
        return Resources.Load<GameObject>("Levels/Test2").transform.Find(name).gameObject;
    }

    [Fact]
    public void MovingPartsTurnAndSlideWithinTheirLimits()
    {
        Rotate spinner = Part("Spinner").GetComponent<Rotate>();
        // With a coefficient of 90, the spinner is expected to turn about 90 degrees in the
        // one-second wait below. The check accepts 85 to 95.
        spinner.MoveCoefficient = 90f;
        LeftAndRight slider = Part("Slider").GetComponent<LeftAndRight>();
        slider.LeftX = 1f;
        slider.RightX = 2f;
        // Starting the slider at 1.9 inside its limits of 1 to 2 lets the checks below show two
        // things: it moved left (x under 1.9) and it stayed within the limits plus a 0.05 margin.
        slider.StartX = 1.9f;
        slider.MoveCoefficient = 1f;
        TopAndBottom lift = Part("Lift").GetComponent<TopAndBottom>();
        lift.BottomZ = 1f;
        lift.TopZ = 2f;
        lift.StartZ = 1.5f;
        Levels.OpenPages(5);
        Levels.Start(2);
        // The tiles sit under the level's Trigger node, so the first tile's grandparent is the
        // level instance.
        Transform level = Game.Instance._Triggers[0].GameObjectInst.transform.parent.parent;
        Vector3 before = level.Find("Spinner").rotation * Vector3.forward;
        Player.Wait(1f);
        Assert.InRange(Vector3.Angle(before, level.Find("Spinner").rotation * Vector3.forward), 85f, 95f);
        float x = level.Find("Slider").position.x;
        Assert.InRange(x, 1f - 0.05f, 2f + 0.05f);
        Assert.True(x < 1.9f);
        Assert.InRange(level.Find("Lift").position.z, 1f - 0.05f, 2f + 0.05f);
    }

    [Fact]
    public void ForceZonesAndBoostersActOnTheMarble()
    {
        Levels.OpenPages(5);
        Levels.Start(2);
        // A bare object tagged ConstantForce acts as the force zone. Entering it should copy its
        // force to the marble's ConstantForce, and leaving it should set that force to zero.
        GameObject zone = new GameObject("Wind") { tag = "ConstantForce" };
        zone.AddComponent<ConstantForceInfo>().Force = new Vector3(1f, 0f, 0f);
        Player.Send(Levels.Marble.GameObject, "OnTriggerEnter", zone.AddComponent<Collider>());
        ConstantForce force = Levels.Marble.GameObject.GetComponent<ConstantForce>();
        Assert.Equal(new Vector3(1f, 0f, 0f), force.force);
        Player.Send(Levels.Marble.GameObject, "OnTriggerExit", zone.GetComponent<Collider>());
        Assert.Equal(Vector3.zero, force.force);

        Rigidbody body = Levels.Marble.GameObject.GetComponent<Rigidbody>();
        // The marble moves at 3 along z. A booster with AddSpeed 2 should bring it close to 3 + 2,
        // and the check accepts 4.5 to 5.
        body.velocity = new Vector3(0f, 0f, 3f);
        GameObject booster = new GameObject("Booster") { tag = "Acceleratedbstacle" };
        booster.AddComponent<Acceleratedbstacle>().AddSpeed = 2f;
        Player.Send(Levels.Marble.GameObject, "OnCollisionEnter", new Collision { collider = booster.AddComponent<Collider>() });
        Assert.InRange(body.velocity.z, 4.5f, 5f);
    }

    [Fact]
    public void AnotherMarbleActivatesTheTilesItTouches()
    {
        // Puts the Red marble in the prefab's Hoodles list before the level starts. The list is
        // cleared again at the end because the prefab outlives this test.
        Part("Hoodles").GetComponent<InspectorList>().LevelList = new System.Collections.Generic.List<GameObject> { Part("Hoodles/Red") };
        Levels.OpenPages(5);
        Levels.Start(2);
        Hoodle other = Game.Instance._Triggers[0].GameObjectInst.transform.parent.parent.Find("Hoodles/Red").GetComponent<Hoodle>();
        // The Red marble touches the second tile and the shot touches the first, so both tiles are
        // covered and the win panel should show.
        Player.Send(other.gameObject, "OnTriggerEnter", Game.Instance._Triggers[1].GameObjectInst.GetComponent<Collider>());
        Levels.Shoot(0);
        Assert.True(Scene.Active(Levels.End + "Win"));
        Part("Hoodles").GetComponent<InspectorList>().LevelList.Clear();
    }

    // A marble riding on turning parts hits a wall: on a root turntable, then on a spinner on it.
    [Fact]
    public void AMarbleThatHitsSomethingStopsEveryTurningPartItRidesOn()
    {
        Scene.Boot();
        GameObject table = new GameObject("Turntable");
        GameObject spinner = new GameObject("Spinner");
        spinner.transform.SetParent(table.transform);
        GameObject marble = new GameObject("Red");
        new GameObject("Hoodle").transform.SetParent(marble.transform);
        marble.AddComponent<Rigidbody>();
        marble.AddComponent<Hoodle>();
        Collision hit = new Collision { collider = new GameObject("Wall").AddComponent<Collider>() };

        // First case: the marble is a direct child of a turning table. The hit must remove the
        // table's Rotate without logging any exception.
        marble.transform.SetParent(table.transform);
        table.AddComponent<Rotate>();
        // Clears the log so the next read holds only what the hit produced.
        Player.NewLog();
        Player.Send(marble, "OnCollisionEnter", hit);
        Assert.DoesNotContain(Player.NewLog(), l => l.StartsWith("Exception"));
        Assert.Null(table.GetComponent<Rotate>());

        // Second case: the marble rides a spinner that sits on the table, and both turn. One hit
        // must remove Rotate from every ancestor, not only the nearest.
        marble.transform.SetParent(spinner.transform);
        spinner.AddComponent<Rotate>();
        table.AddComponent<Rotate>();
        Player.Send(marble, "OnCollisionEnter", hit);
        Assert.Null(spinner.GetComponent<Rotate>());
        Assert.Null(table.GetComponent<Rotate>());
        // Removes the objects built here so they do not stay in the shared scene.
        Object.Destroy(table);
        Object.Destroy(hit.collider.gameObject);
    }

    [Fact]
    public void TouchedTilesSwapMaterialAndTheirEffectsGoBackToThePool()
    {
        GameObject activeEffect = Resources.Load<GameObject>("Effect/Red_Active");
        activeEffect.transform.GetChild(0);
        // Setting the prefab's TimeOut to 0.5 lets the one-second wait below pass the point where
        // the effect's emission is switched off.
        activeEffect.GetComponent<TimeEffectRecovery>().TimeOut = 0.5f;
        Levels.OpenPages(5);
        Levels.Start(2);
        Trigger tile = Game.Instance._Triggers[0];
        Player.Send(Levels.Marble.GameObject, "OnTriggerEnter", tile.GameObjectInst.GetComponent<Collider>());
        // Touching a tile swaps its plane to the touch material and makes the tile the parent of
        // its touch effect.
        Assert.Equal("Red_TouchMaterial", tile.MeshRenderer.sharedMaterial.name);
        Assert.Equal(tile.GameObjectInst.transform, tile.TouchEffect.transform.parent);
        Levels.Shoot();
        Assert.False(tile.GameObjectInst.activeSelf);
        // The object the pool hands out here has emission on. After the wait its emission is off,
        // and the next request returns that same object, so it went back to the pool.
        GameObject effect = EffectPool.Instance.GetGameObject(activeEffect, Vector3.zero);
        Assert.True(effect.transform.GetChild(0).GetComponent<ParticleSystem>().emission.enabled);
        Player.Wait(1f);
        Assert.False(effect.transform.GetChild(0).GetComponent<ParticleSystem>().emission.enabled);
        Assert.Same(effect, EffectPool.Instance.GetGameObject(activeEffect, Vector3.zero));
    }
}
