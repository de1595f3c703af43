/*
 * Drives the player's ball and judges each turn. SetInformation binds the ball object, shot count
 * and effects, and must run before Update, which uses them every frame. AddForce launches a shot
 * and sets Check. Update then brakes and spins the ball; once it and every registered Hoodle
 * sleep, it collects all trigger chains and declares a win, a loss when no shots remain, or the
 * end of the turn. Trigger handling mirrors Hoodle's, while collisions end the game on a deadly
 * hit and spawn pooled effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainHoodle : MonoBehaviour
{
    private const float THRESHOLD_VALUE = 1.8f;
    private const float DECREASE = 1.0f;
    /// <summary>
    /// AddForce maps power linearly onto the range MinSpeed to MaxSpeed.
    /// </summary>
    [SerializeField]
    private float MinSpeed = 1;
    [SerializeField]
    private float MaxSpeed = 10;
    [HideInInspector]
    public int MaxStep;
    [HideInInspector]
    public GameObject GameObject;

    private Rigidbody _Rigidbody;
    private Vector3 _StartPosition;
    private HashSet<Trigger> _ColliderHoodle = new HashSet<Trigger>();
    /// <summary>
    /// Distinct triggers cleared over all turns by this ball and every Hoodle; the win test
    /// compares its size with Game's trigger count.
    /// </summary>
    private HashSet<Trigger> _AllColliderHoodle = new HashSet<Trigger>();
    private HashSet<Trigger> _ColliderTouchEffect = new HashSet<Trigger>();
    private Material NowColliderMaterial;
    /// <summary>
    /// While true, Update watches for the moment all balls settle. AddForce, AddOneTime and layer-8
    /// contacts set it; settling and ShowEnd clear it.
    /// </summary>
    public bool Check = false;
    [HideInInspector]
    public bool AlreadyRelive = false;
    private ConstantForce _ConstantForce;
    private GameObject _Effect;
    private GameObject _ColliderEffect;
    private Transform _HoodleMesh;
    /// <summary>
    /// Becomes true when all balls have settled and false again when a shot is made or this ball
    /// moves; IsAllFinish returns it.
    /// </summary>
    private bool _MainHoodleIsFinish = false;
    /// <summary>
    /// Secondary balls registered through AddHoodle; IsAllSleep, SleepAllHoodle and the settle step
    /// in Update walk this list.
    /// </summary>
    private List<Hoodle> Hoodles = new List<Hoodle>();

    public void SetInformation(GameObject gameObject)
    {
        MaxStep = GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).MaxStep;
        GameObject = gameObject;
        _Rigidbody = GameObject.transform.GetComponent<Rigidbody>();
        Check = false;
        _ConstantForce = gameObject.GetComponent<ConstantForce>();
        // _Effect is a live ring instance shown between shots, while _ColliderEffect stays a
        // prefab that ShowColliderEffect draws from the pool.
        _Effect = Instantiate(Resources.Load<GameObject>("Effect/Ring"));
        _ColliderEffect = Resources.Load<GameObject>("Effect/Collision");
        Game.Instance.SetParent(_Effect);
        _Effect.SetActive(false);
        _HoodleMesh = gameObject.transform.Find("Hoodle");
    }


    void Update()
    {
        if (Check)
        {
            if (!_Rigidbody.IsSleeping())
            {
                _MainHoodleIsFinish = false;
                // Rolling, braking and stop scheduling work as in Hoodle. For example, speed 1.5
                // with deltaTime 0.1 is braked to 1.4, and speeds of 1.8 or more keep gravity on
                // instead.
                float Angle = (Time.deltaTime * (360.0f / (Mathf.PI / 2.0f)));
                _HoodleMesh.Rotate(_Rigidbody.velocity.z * Angle, 0.0f, -_Rigidbody.velocity.x * Angle, Space.World);
                if (_Rigidbody.velocity.magnitude < THRESHOLD_VALUE)
                {
                    if (_Rigidbody.velocity.magnitude < 0.02f)
                    {
                        Invoke("CheckStop", 0.5f);
                    }
                    else
                    {
                        _Rigidbody.useGravity = false;
                        float tempSpeed = (_Rigidbody.velocity.magnitude - (DECREASE * Time.deltaTime));
                        _Rigidbody.velocity *= ((tempSpeed > 0 ? tempSpeed : 0) / _Rigidbody.velocity.magnitude);
                    }
                }
                else
                {
                    _Rigidbody.useGravity = true;
                }
                // The ring stays hidden while this ball moves.
                _Effect.SetActive(false);
            }
            // When everything sleeps, each Hoodle first hands its chain to _AllColliderHoodle
            // through ClearCollider, so ComputeIsVictory counts those triggers too.
            if (IsAllSleep())
            {
                for (int i = 0; i < Hoodles.Count; i++)
                {
                    Hoodles[i].ClearCollider();
                }
                // A win is checked before the shot limit, so clearing the last triggers on the
                // final shot still wins.
                if (ComputeIsVictory())
                {
                    Global.Instance.LastResult = true;
                    ShowEnd();
                }
                else if (MaxStep <= 0)
                {
                    Global.Instance.LastResult = false;
                    ShowEnd();
                }
                // Whatever the result, the turn ends here: the ring is placed on the ball, and
                // clearing Check makes this block run once per settle.
                _MainHoodleIsFinish = true;
                _Effect.transform.position = GameObject.transform.position;
                _Effect.SetActive(true);
                Check = false;
            }
        }

        // While shown, the ring follows the ball every frame.
        if (_Effect.activeSelf)
        {
            _Effect.transform.position = GameObject.transform.position;
        }
    }

    private void CheckStop()
    {
        if (_Rigidbody.velocity.magnitude < 0.02f)
        {
            _Rigidbody.useGravity = true;
            _Rigidbody.Sleep();
        }
    }

    /// <summary>
    /// Cashes in this ball's own chain the way Hoodle.ClearCollider does, then wins when the
    /// distinct triggers collected reach Game's trigger count. For example, 5 of 5 gives true; a
    /// level with no triggers also gives true, since 0 ≥ 0.
    /// </summary>
    private bool ComputeIsVictory()
    {
        if (_ColliderHoodle.Count > 0)
        {
            foreach (Trigger trigger in _ColliderHoodle)
            {
                AddColliderHoodle(trigger);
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
        if (_AllColliderHoodle.Count >= Game.Instance._Triggers.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Speed is MinSpeed + (MaxSpeed − MinSpeed)·power, so with the defaults 1 and 10 a power of
    /// 0.5 gives 5.5. Power is not clamped, and the vertical part of the force is dropped. Each
    /// call uses up one shot.
    /// </summary>
    public void AddForce(Vector3 force, float power)
    {
        Check = true;
        Vector3 Forward = force.normalized;
        float TempPower = (MaxSpeed - MinSpeed) * power + MinSpeed;
        _Rigidbody.velocity = new Vector3(Forward.x * TempPower, 0, Forward.z * TempPower);
        MaxStep--;
        _MainHoodleIsFinish = false; 
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("ConstantForce"))
        {
            ConstantForceInfo info = other.gameObject.GetComponent<ConstantForceInfo>();
            _ConstantForce.force = info.Force;
            _ConstantForce.torque = info.Torque;
        }
        else
        {
            AudioControl.Instance.PlaySound(AudioControl.SoundType.JiHuo);
            for (int i = 0; i < Game.Instance._Triggers.Count; i++)
            {
                if (other.gameObject == Game.Instance._Triggers[i].GameObjectInst)
                {
                    Game.Instance._Triggers[i].Collide(true);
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
        // A layer-8 contact only re-arms Check, so Update watches for settling again; no sound or
        // effect is played.
        if (collision.gameObject.layer == 8)
        {
            Check = true;
            return;
        }
        AudioControl.Instance.PlaySound(AudioControl.SoundType.TanShe);
        // Unlike in Hoodle, the tags here are exclusive, so only the first matching branch runs.
        if (collision.gameObject.CompareTag("Viscous"))
        {
            _Rigidbody.Sleep();
        }
        else if (collision.gameObject.CompareTag("DeadObstacle"))
        {
            // Hitting a DeadObstacle loses the game at once, without waiting for the balls to
            // settle.
            Global.Instance.LastResult = false;
            ShowEnd();
        }
        else if (collision.gameObject.CompareTag("Acceleratedbstacle"))
        {
            Debugger.Log(_Rigidbody.velocity.magnitude.ToString());
            ShowColliderEffect();
            // The cap is 30 here against 40 in Hoodle; the effect is shown before the check, so a
            // fast ball still gets it.
            if (_Rigidbody.velocity.magnitude > 30)
            {
                return;
            }
            // Adds AddSpeed along the current horizontal direction with signs matching the
            // velocity, using the same split as Hoodle.
            float AddSpeed = collision.gameObject.GetComponent<Acceleratedbstacle>().AddSpeed;
            float resX = 0, resZ = 0;
            if (_Rigidbody.velocity.x != 0)
            {
                resX = Mathf.Sqrt((Mathf.Pow(AddSpeed, 2) / (1 + Mathf.Pow((_Rigidbody.velocity.z / _Rigidbody.velocity.x), 2))));
                resZ = Mathf.Abs((resX * _Rigidbody.velocity.z / _Rigidbody.velocity.x));
            }
            else
            {
                resZ = AddSpeed;
            }
            _Rigidbody.velocity = _Rigidbody.velocity + new Vector3(_Rigidbody.velocity.x > 0 ? resX : -resX, 0, (_Rigidbody.velocity.z > 0 ? resZ : -resZ));
        }
        else if (collision.gameObject.CompareTag("OneTime"))
        {
            ShowColliderEffect();
            Destroy(collision.gameObject);
        }
        else
        {
            ShowColliderEffect();
        }
    }

    private void ShowColliderEffect()
    {
        // Takes a collision effect from the pool at this object's position and hands it to Game
        // for parenting.
        GameObject effect = GameObjectPool.Instance.GetGameObject(_ColliderEffect, transform.position, _ColliderEffect.transform.rotation);
        Game.Instance.SetParent(effect);
    }

    IEnumerator DestroyOneTimeWall(GameObject wallGameObject)
    {
        yield return null;
        Destroy(wallGameObject);
    }

    /// <summary>
    /// Grants one more shot and re-arms Check; isFree also marks AlreadyRelive.
    /// </summary>
    public void AddOneTime(bool isFree = false)
    {
        MaxStep++;
        Check = true;
        if (isFree)
        {
            AlreadyRelive = true;
        }
    }

    /// <summary>
    /// True only when this ball sleeps and every registered Hoodle does too; with no Hoodles it
    /// depends on this ball alone.
    /// </summary>
    public bool IsAllSleep()
    {
        if (_Rigidbody.IsSleeping())
        {
            for (int i = 0; i < Hoodles.Count; i++)
            {
                if (!Hoodles[i].IsSleep())
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public void SleepAllHoodle()
    {
        _Rigidbody.Sleep();
        for (int i = 0; i < Hoodles.Count; i++)
        {
            Hoodles[i].Sleep();
        }
    }

    public bool IsAllFinish()
    {
        return _MainHoodleIsFinish;
    }

    /// <summary>
    /// Clearing Check stops Update from judging the turn again before Game shows the end.
    /// </summary>
    private void ShowEnd()
    {
        Check = false;
        Game.Instance.WaitShowEnd();
    }

    /// <summary>
    /// Destroys every object in both pools and the ring instance.
    /// </summary>
    public void ClearAllEffect()
    {
        GameObjectPool.Instance.DestroyAll();
        EffectPool.Instance.DestroyAll();
        Destroy(_Effect);
    }

    /// <summary>
    /// The set keeps triggers distinct, so hitting the same trigger in later turns does not raise
    /// the win count.
    /// </summary>
    public void AddColliderHoodle(Trigger hoodle)
    {
        if (!_AllColliderHoodle.Contains(hoodle))
        {
            _AllColliderHoodle.Add(hoodle);
        }
    }

    public void AddHoodle(Hoodle hoodle)
    {
        Hoodles.Add(hoodle);
    }

    /// <summary>
    /// Hoodle calls this before destroying itself, so the settle checks stop consulting it.
    /// </summary>
    public void DeleteHoodle(Hoodle hoodle)
    {
        for (int i = 0; i < Hoodles.Count; i++)
        {
            if (hoodle == Hoodles[i])
            {
                Hoodles.Remove(hoodle);
            }
        }
    }
}
