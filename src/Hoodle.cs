/*
 * Moves a secondary ball. Each frame it spins the "Hoodle" child mesh to match the ball's
 * horizontal velocity, brakes the ball by hand once it is slow, and puts it to sleep when it is
 * nearly still. Entering trigger objects builds a chain of same-material triggers, which
 * ClearCollider later passes to MainHoodle's overall set. Collisions play a sound and, depending
 * on the tag, freeze the ball, destroy it, boost its speed or remove the wall it hit; afterwards
 * Rotate components are removed from its parents. MainHoodle calls IsSleep and Sleep to judge and
 * force the end of a turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hoodle : MonoBehaviour
{
    private const float THRESHOLD_VALUE = 1.8f;
    private const float DECREASE = 1.0f;

    private Rigidbody _Rigidbody;
    /// <summary>
    /// Triggers in the current same-material chain; ClearCollider hands them to MainHoodle.
    /// </summary>
    private HashSet<Trigger> _ColliderHoodle = new HashSet<Trigger>();
    /// <summary>
    /// Triggers whose touch effect is on, so Touch is called once per trigger and
    /// ReleaseTouchEffect can undo it.
    /// </summary>
    private HashSet<Trigger> _ColliderTouchEffect = new HashSet<Trigger>();
    /// <summary>
    /// Material of the current chain; it stays null until the first trigger is entered.
    /// ClearCollider does not reset it, so after a clear a trigger of the same material joins the
    /// new chain directly.
    /// </summary>
    private Material NowColliderMaterial;
    private ConstantForce _ConstantForce;
    private Transform _HoodleMesh;

    void Awake()
    {
        _Rigidbody = transform.GetComponent<Rigidbody>();
        _ConstantForce = gameObject.GetComponent<ConstantForce>();
        // Update rotates this child rather than the physics body and uses it without a null check.
        _HoodleMesh = gameObject.transform.Find("Hoodle");
    }

    void Update()
    {
        if (!_Rigidbody.IsSleeping())
        {
            // Degrees per unit of speed this frame are deltaTime × 360/(π/2), about deltaTime ×
            // 229.2. At deltaTime 0.0167 a speed of 1 turns the mesh about 3.8°.
            float Angle = (Time.deltaTime * (360.0f / (Mathf.PI / 2.0f)));
            // Rolls the mesh about axes across the motion: z velocity spins it about world X, and
            // x velocity spins it about world Z with the opposite sign.
            _HoodleMesh.Rotate(_Rigidbody.velocity.z * Angle, 0.0f, -_Rigidbody.velocity.x * Angle, Space.World);
            // Below 1.8 the ball is braked here with gravity off; at 1.8 or more gravity is back
            // on and physics alone moves it.
            if (_Rigidbody.velocity.magnitude < THRESHOLD_VALUE)
            {
                if (_Rigidbody.velocity.magnitude < 0.02f)
                {
                    // Schedules CheckStop instead of sleeping at once, so a ball that is only slow
                    // for a moment keeps going; this repeats every frame while the speed stays
                    // under 0.02.
                    Invoke("CheckStop", 0.5f);
                }
                else
                {
                    _Rigidbody.useGravity = false;
                    // Takes DECREASE per second off the speed and rescales the velocity to the new
                    // speed, keeping its direction. For example, speed 1.0 with deltaTime 0.02
                    // gives 0.98. A negative result is clamped to 0, and the divisor is at least
                    // 0.02 in this branch.
                    float tempSpeed = (_Rigidbody.velocity.magnitude - (DECREASE * Time.deltaTime));
                    _Rigidbody.velocity *= ((tempSpeed > 0 ? tempSpeed : 0) / _Rigidbody.velocity.magnitude);
                }
            }
            else
            {
                _Rigidbody.useGravity = true;
            }
        }
    }

    /// <summary>
    /// MainHoodle calls this once all balls sleep. If a chain exists, each trigger joins
    /// MainHoodle's overall set and is activated, touch effects are released, a sound plays and
    /// both sets are emptied. With an empty chain nothing happens, touch effects included.
    /// </summary>
    public void ClearCollider()
    {
        if (_ColliderHoodle.Count > 0)
        {
            foreach (Trigger trigger in _ColliderHoodle)
            {
                Game.Instance._MainHoodle.AddColliderHoodle(trigger);
                trigger.Active(true);
            }
            foreach (Trigger trigger in _ColliderTouchEffect)
            {
                trigger.ReleaseTouchEffect();
            }
            AudioControl.Instance.PlaySound(AudioControl.SoundType.XiaoCHu);
            _ColliderHoodle.Clear();
            _ColliderTouchEffect.Clear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Entering a ConstantForce zone copies its force and torque onto the ConstantForce
        // component; OnTriggerExit sets them back to zero.
        if (other.gameObject.CompareTag("ConstantForce"))
        {
            ConstantForceInfo info = other.gameObject.GetComponent<ConstantForceInfo>();
            _ConstantForce.force = info.Force;
            _ConstantForce.torque = info.Torque;
        }
        else
        {
            AudioControl.Instance.PlaySound(AudioControl.SoundType.JiHuo);
            // Linear search for the Trigger that owns the entered object. The break stops at the
            // first match, and an object with no match only plays the sound.
            for (int i = 0; i < Game.Instance._Triggers.Count; i++)
            {
                if (other.gameObject == Game.Instance._Triggers[i].GameObjectInst)
                {
                    Game.Instance._Triggers[i].Collide(true);
                    // A trigger of the current material extends the chain. A different material
                    // untouches and releases the whole chain and starts a new one from this
                    // trigger. With no material yet, this trigger starts the first chain.
                    if (NowColliderMaterial != null)
                    {
                        if (NowColliderMaterial == Game.Instance._Triggers[i].OriginMaterial)
                        {
                            if (!_ColliderHoodle.Contains(Game.Instance._Triggers[i]))
                            {
                                _ColliderHoodle.Add(Game.Instance._Triggers[i]);
                            }
                            if (!_ColliderTouchEffect.Contains(Game.Instance._Triggers[i]))
                            {
                                Game.Instance._Triggers[i].Touch();
                                _ColliderTouchEffect.Add(Game.Instance._Triggers[i]);
                            }
                        }
                        else
                        {
                            foreach (Trigger trigger in _ColliderHoodle)
                            {
                                trigger.UnTouch();
                            }
                            _ColliderHoodle.Clear();
                            foreach (Trigger trigger in _ColliderTouchEffect)
                            {
                                trigger.ReleaseTouchEffect();
                            }
                            _ColliderTouchEffect.Clear();
                            _ColliderHoodle.Add(Game.Instance._Triggers[i]);
                            if (!_ColliderTouchEffect.Contains(Game.Instance._Triggers[i]))
                            {
                                Game.Instance._Triggers[i].Touch();
                                _ColliderTouchEffect.Add(Game.Instance._Triggers[i]);
                            }
                            NowColliderMaterial = Game.Instance._Triggers[i].OriginMaterial;
                        }
                    }
                    else
                    {
                        _ColliderHoodle.Add(Game.Instance._Triggers[i]);
                        Game.Instance._Triggers[i].Touch();
                        _ColliderTouchEffect.Add(Game.Instance._Triggers[i]);
                        NowColliderMaterial = Game.Instance._Triggers[i].OriginMaterial;
                    }
                    break;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("ConstantForce"))
        {
            _ConstantForce.force = Vector3.zero;
            _ConstantForce.torque = Vector3.zero;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Layer 8 contacts are ignored entirely: no sound and no tag handling.
        if (collision.gameObject.layer == 8)
        {
            return;
        }
        AudioControl.Instance.PlaySound(AudioControl.SoundType.TanShe);
        // Tags are tested one after another, not with else-if. Destroy only takes effect after the
        // frame, so DeleteRotate below still runs after a DeadObstacle hit.
        if (collision.gameObject.CompareTag("Viscous"))
        {
            _Rigidbody.Sleep();
        }
        if (collision.gameObject.CompareTag("DeadObstacle"))
        {
            // Unregisters the ball first so MainHoodle stops polling it.
            Game.Instance._MainHoodle.DeleteHoodle(this);
            Destroy(gameObject);
        }
        if (collision.gameObject.CompareTag("Acceleratedbstacle"))
        {
            // Above speed 40 no boost is given, and the return also skips the OneTime and
            // DeleteRotate steps.
            if (_Rigidbody.velocity.magnitude > 40)
            {
                return;
            }
            float AddSpeed = collision.gameObject.GetComponent<Acceleratedbstacle>().AddSpeed;
            float resX = 0, resZ = 0;
            if (_Rigidbody.velocity.x != 0)
            {
                // Splits AddSpeed along the current horizontal direction: resX =
                // AddSpeed·|vx|/√(vx²+vz²) and resZ = resX·|vz/vx|. With v = (3, y, 4) and
                // AddSpeed 5 this gives resX 3 and resZ 4, so the velocity becomes (6, y, 8).
                resX = Mathf.Sqrt((Mathf.Pow(AddSpeed, 2) / (1 + Mathf.Pow((_Rigidbody.velocity.z / _Rigidbody.velocity.x), 2))));
                resZ = Mathf.Abs((resX * _Rigidbody.velocity.z / _Rigidbody.velocity.x));
            }
            else
            {
                // With no x motion the whole boost goes on z; if z is also 0, the sign test below
                // makes it −AddSpeed.
                resZ = AddSpeed;
            }
            // The signs follow the velocity's own, so the boost adds speed without turning the
            // ball; y is left unchanged.
            _Rigidbody.velocity = _Rigidbody.velocity + new Vector3(_Rigidbody.velocity.x > 0 ? resX : -resX, 0, (_Rigidbody.velocity.z > 0 ? resZ : -resZ));
        }
        if (collision.gameObject.CompareTag("OneTime"))
        {
            Destroy(collision.gameObject);
        }
        DeleteRotate(transform);
    }

    /// <summary>
    /// Walks up the parent chain, destroying each parent's Rotate component, and stops at the first
    /// parent without one or at the root.
    /// </summary>
    private void DeleteRotate(Transform hoodle)
    {
        Transform parent = hoodle.parent;
        if (parent)
        {
            Rotate rotate = parent.GetComponent<Rotate>();
            if (rotate)
            {
                Destroy(rotate);
                DeleteRotate(parent);
            }
        }
    }

    /// <summary>
    /// MainHoodle.IsAllSleep polls this to decide whether the turn has settled.
    /// </summary>
    public bool IsSleep()
    {
        return _Rigidbody.IsSleeping();
    }

    /// <summary>
    /// Used by MainHoodle.SleepAllHoodle to stop this ball at once.
    /// </summary>
    public void Sleep()
    {
        _Rigidbody.Sleep();
    }

    /// <summary>
    /// Runs 0.5 s after the speed fell below 0.02. Only if the ball is still that slow does it
    /// restore gravity and force sleep, which ends the braking in Update.
    /// </summary>
    private void CheckStop()
    {
        if (_Rigidbody.velocity.magnitude < 0.02f)
        {
            _Rigidbody.useGravity = true;
            _Rigidbody.Sleep();
        }
    }

    /// <summary>
    /// Coroutine that waits one frame, via yield return null, before destroying the given object.
    /// </summary>
    IEnumerator DestroyOneTimeWall(GameObject wallGameObject)
    {
        yield return null;
        Destroy(wallGameObject);
    }
}
