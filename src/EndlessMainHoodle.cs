/*
 * Drives the player's ball in endless mode. AddForce launches a shot and sets Check, and Update
 * then rolls the mesh, slows the ball below a speed threshold and waits for the rigidbody to
 * sleep. On the stop path, every trigger touched during the shot is scored, and a second later the
 * game either requests the next round or ends when life reaches zero. Physics callbacks collect
 * triggers, apply items and handle obstacles between launch and stop, and they pass most world
 * changes to EndLessGame's singleton. Life is kept in NowLife and reported through the static
 * RefreshHP callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EndlessMainHoodle : MonoBehaviour
{
    /// <summary>
    /// Speed below which Update turns off gravity and slows the ball itself by DECREASE per second
    /// instead of leaving it to physics.
    /// </summary>
    private const float THRESHOLD_VALUE = 1.8f;
    /// <summary>
    /// Speed lost per second in that slow phase; at 60 fps the ball loses about 0.0167 per frame.
    /// </summary>
    private const float DECREASE = 1f;

    [HideInInspector]
    public GameObject GameObject;
    public Rigidbody _Rigidbody;
    /// <summary>
    /// True from a launch, a layer 8 collision or Relive until the body sleeps; Update runs the
    /// movement and stop logic only while it is set.
    /// </summary>
    public bool Check;
    private ConstantForce _ConstantForce;
    /// <summary>
    /// Triggers touched during the current shot; the HashSet keeps each one once, and the set is
    /// scored and emptied when the ball stops.
    /// </summary>
    public HashSet<EndlessTrigger> _ColliderHoodle = new HashSet<EndlessTrigger>();
    /// <summary>
    /// Trigger instances whose touch effect was started this shot, so Touch runs once per instance;
    /// their effects are released on stop.
    /// </summary>
    public HashSet<Trigger> _ColliderTouchEffect = new HashSet<Trigger>();

	/// <summary>
	/// NowLife starts at InitLife, and ChangeHP keeps it within 0..MaxLife.
	/// </summary>
	public const int InitLife = 20;
    public const int MaxLife = 20;
	[HideInInspector]
    public int NowLife = InitLife;

    /// <summary>
    /// Launch speed range for AddForce: power 0 maps to MinSpeed and power 1 to MaxSpeed, which
    /// AddMaxSpeed items raise.
    /// </summary>
    private float MinSpeed = 1f;
    private float MaxSpeed = 33f;
	/// <summary>
	/// Speed boosts from items and Accelerate obstacles are skipped once the current speed is above
	/// this.
	/// </summary>
	private float MaxAllowSpeed = 50f;
    [HideInInspector]
    public bool AlreadyRelive;
    private GameObject _Effect;
    private GameObject _ColliderEffect;
    private Transform _HoodleMesh;
    /// <summary>
    /// Set when WaitforCreate finishes the turn and cleared when the ball moves again; read through
    /// IsAllFinish.
    /// </summary>
    private bool _MainHoodleIsFinish = false;
    public bool IsChangingSkin = false;
    /// <summary>
    /// Invoked after every HP change with true only for a positive change, so a zero change reports
    /// false.
    /// </summary>
    public static Action<bool> RefreshHP;
    private GameObject ItemObstacleBrokenGameObject;
    private GameObject ItemGetGameObject;
    /// <summary>
    /// Must run before the first Update, which reads _Effect every frame. The ring effect is
    /// instantiated once and reused, while the collision effect is kept as a prefab and pooled per
    /// hit.
    /// </summary>
    public void SetInformation(GameObject gameObject)
    {
        GameObject = gameObject;
        _Rigidbody = GameObject.transform.GetComponent<Rigidbody>();
        Check = false;
        _ConstantForce = gameObject.GetComponent<ConstantForce>();
        _Effect = Resources.Load<GameObject>("Effect/Ring");
        _Effect = Instantiate(_Effect);
        _ColliderEffect = Resources.Load<GameObject>("Effect/Collision");

        EndLessGame.Instance.SetEffectParent(_Effect);

        _Effect.SetActive(false);
        // Only this child is rotated to show rolling; ChangeMainHoodle swaps it for another skin's
        // mesh.
        _HoodleMesh = gameObject.transform.Find("Hoodle");
        ItemObstacleBrokenGameObject = Resources.Load<GameObject>("Effect/ObstacleBroken");
        ItemGetGameObject = Resources.Load<GameObject>("Effect/ItemGet");
    }

    // Update is called once per frame
    void Update()
    {
        if (Check)
        {
            if (!_Rigidbody.IsSleeping())
            {
                _MainHoodleIsFinish = false;
                // Degrees of roll per unit of speed this frame: at deltaTime 0.016 this is 0.016 *
                // 360 / 1.5708, about 3.67 degrees.
                float angle = Time.deltaTime * 360 / (Mathf.PI / 2);
                // Rotating about world X by velocity.z and about Z by -velocity.x tips the mesh
                // toward the direction of travel.
                _HoodleMesh.Rotate(_Rigidbody.velocity.z * angle, 0, -_Rigidbody.velocity.x * angle, Space.World);
                if (_Rigidbody.velocity.magnitude < THRESHOLD_VALUE)
                {
                    // Nearly still: CheckStop runs half a second later and puts the body to sleep
                    // only if it is still this slow; this branch schedules it again on every frame
                    // it is reached.
                    if (_Rigidbody.velocity.magnitude < 0.02f)
                    {
                        Invoke("CheckStop", 0.5f);
                    }
                    else
                    {
                        // Gravity is off in the slow phase so only the manual deceleration acts;
                        // CheckStop and the fast branch turn it back on.
                        _Rigidbody.useGravity = false;
                        // Shrinks the speed by DECREASE * deltaTime while keeping the direction,
                        // floored at zero: speed 1.0 at deltaTime 0.02 becomes 0.98, so the
                        // velocity is scaled by 0.98.
                        float next_v = _Rigidbody.velocity.magnitude - Time.deltaTime * DECREASE;
                        _Rigidbody.velocity *= (next_v > 0 ? next_v : 0) / _Rigidbody.velocity.magnitude;
                    }
                }
                else
                {
                    _Rigidbody.useGravity = true;
                }
                // The ring marker is shown only while the ball rests.
                _Effect.SetActive(false);
            }

            // The ball has come to rest, so the shot is scored, its position is marked with the
            // ring, tracking stops and WaitforCreate runs a second later.
            if (_Rigidbody.IsSleeping())
            {
                ActiveAllColliderTrigger();
                _Effect.transform.position = GameObject.transform.position;
                _Effect.SetActive(true);
                // Clearing Check keeps this stop path from running again on later frames.
                Check = false;
                Invoke("WaitforCreate", 1.0f);
            }
        }
        // The ring follows the ball while shown, even after Check is cleared.
        if (_Effect.activeSelf)
        {
            _Effect.transform.position = GameObject.transform.position;
        }
    }
    /// <summary>
    /// Reads NowLife only after EndLessGame.HurtMainHoodle, so any life change made by that call
    /// decides between ShowEnd and Create.
    /// </summary>
    void WaitforCreate()
    {
        EndLessGame.Instance.HurtMainHoodle();
        if (NowLife <= 0) // 显示功能面板
        {
            ShowEnd();
        }
        else
        {
            EndLessGame.Instance.Create();
        }
        _MainHoodleIsFinish = true;

    }
    void CheckStop()
    {
        // Rechecks after the delay; if the ball picked up speed in the meantime nothing happens
        // and Update carries on.
        if (_Rigidbody.velocity.magnitude < 0.02f)
        {
            // Gravity comes back on before sleeping, since the slow phase switched it off.
            _Rigidbody.useGravity = true;
            _Rigidbody.Sleep();
        }
    }

    /// <summary>
    /// Settles a shot and does nothing when no trigger was touched. Each touched trigger is
    /// deactivated and released, adding its LifeReward and Score, and triggers are also counted per
    /// original material. Each material then gives bonus life: 2 for more than five, 1 for four or
    /// five. For example, six Red and four Yellow add 2 + 1 to the summed LifeReward.
    /// </summary>
    void ActiveAllColliderTrigger()
    {
        if (_ColliderHoodle.Count > 0)
        {
			Dictionary<Material, int> count = new Dictionary<Material, int>();
            int reward = 0;
            int score = 0;
            foreach (var item in _ColliderHoodle)
            {
                item.TriggerInst.Active(false);
				if (!count.ContainsKey(item.TriggerInst.OriginMaterial))
				{
					count.Add(item.TriggerInst.OriginMaterial, 0);
				}
                reward += item.Define.LifeReward;
                score += item.Define.Score;
				count[item.TriggerInst.OriginMaterial]++;
                EndLessGame.Instance.ReleaseTrigger(item.Index, item.Root);
            }
			foreach (var item in count)
			{
                if (item.Value > 5)
				{
                    reward += 2;
				}
				else if (item.Value > 3)
				{
                    reward++;
				}
                // Achievement progress is reported with this shot's count for that material; other
                // material names report nothing.
                switch (item.Key.name)
                {
                    case "Red":
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_01", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_02", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_03", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_04", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_05", item.Value);
                        break;
                    case "Yellow":
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_06", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_07", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_08", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_09", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_10", item.Value);
                        break;
                    case "Purple":
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_11", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_12", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_13", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_14", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_15", item.Value);
                        break;
                    case "White":
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_16", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_17", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_18", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_19", item.Value);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_20", item.Value);
                        break;
                }
			}
            // Life and score are applied once for the whole shot, after all bonuses.
            ChangeHP(reward);
            EndLessGame.Instance.AddScore(score);
            foreach (var item in _ColliderTouchEffect)
            {
                item.ReleaseTouchEffect();
            }
            AudioControl.Instance.PlaySound(AudioControl.SoundType.XiaoCHu);
            // Both sets are emptied so the next shot starts fresh.
            _ColliderHoodle.Clear();
            _ColliderTouchEffect.Clear();
        }
    }

    /// <summary>
    /// Launches a shot on the XZ plane with vertical velocity set to zero. Speed is MinSpeed +
    /// (MaxSpeed - MinSpeed) * power, so with the defaults power 0 gives 1, 0.5 gives 17 and 1
    /// gives 33. Power is not clamped here, and a zero force has a zero normalized direction,
    /// giving no velocity.
    /// </summary>
    public void AddForce(Vector3 force, float power)
    {
        // Starts Update's tracking of this shot.
        Check = true;
        Vector3 direction = force.normalized;
        float v = (MaxSpeed - MinSpeed) * power + MinSpeed;
        _Rigidbody.velocity = new Vector3(direction.x * v, 0, direction.z * v);
        _MainHoodleIsFinish = false;
    }

    /// <summary>
    /// Reacts by tag: triggers are collected for scoring at stop, items take effect at once and are
    /// always released and scored, and Bubble or BlackHole obstacles move the ball.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("EndlessTrigger"))
        {
            AudioControl.Instance.PlaySound(AudioControl.SoundType.JiHuo);
            // Only triggers registered in EndLessGame.AllTriggers are collected; others just play
            // the sound.
            if (EndLessGame.Instance.AllTriggers.ContainsKey(other.gameObject))
            {
                EndlessTrigger temp = EndLessGame.Instance.AllTriggers[other.gameObject];
                temp.TriggerInst.Collide(false);
                if (!_ColliderHoodle.Contains(temp))
                {
                    _ColliderHoodle.Add(temp);
                }
                // Touch is started once per trigger instance per shot.
                if (!_ColliderTouchEffect.Contains(temp.TriggerInst))
                {
                    temp.TriggerInst.Touch();
                    _ColliderTouchEffect.Add(temp.TriggerInst);
                }
            }
        }
        else if (other.gameObject.CompareTag("EndlessItem"))
        {
            EndlessItem temp = other.gameObject.GetComponent<EndlessItem>();
            switch (temp.Define.Type)
            {
                case GameDef.ItemType.AddNowSpeed:
                    // The boost is skipped above MaxAllowSpeed, but the sound, effects and
                    // achievements still happen.
                    if (_Rigidbody.velocity.magnitude <= MaxAllowSpeed)
                    {
                        float speed = temp.Define.Parm1;
                        AddSpeed(speed);
                    }
                    AudioControl.Instance.PlaySound(AudioControl.SoundType.AddSpeed);
                    GameObject obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, transform.position, ItemGetGameObject.transform.rotation);
                    float angle;
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessAddNowSpeed");
                    EndLessGame.Instance.SetEffectParent(obj);
                    // Vector3.Angle is unsigned (0 to 180), so the Y of this cross product, which
                    // equals velocity.x, picks the turn side. For example, velocity (1,0,0) gives
                    // angle 90 and yaw +90, so the speed-up effect faces +X.
                    Vector3 multi =  Vector3.Cross(Vector3.forward, _Rigidbody.velocity);
                    angle = Vector3.Angle(Vector3.forward, _Rigidbody.velocity);
                    obj = GameObjectPool.Instance.GetGameObject(Resources.Load<GameObject>("Effect/SpeedUp"), transform.position, Quaternion.Euler(new Vector3(0, multi.y > 0 ? angle : -angle, 0)));
                    EndLessGame.Instance.SetEffectParent(obj);

                    KeepSpeedAndDirection Ksad = obj.GetComponent<KeepSpeedAndDirection>();
                    // A pooled object may already carry the component from an earlier use, so it
                    // is added only when missing.
                    if (!Ksad)
                    {
                        obj.AddComponent<KeepSpeedAndDirection>();
                    }
                    GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_21");
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_22", 1);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_23", 1);
                    break;
                case GameDef.ItemType.AddMaxSpeed:
                    // Raises the top of AddForce's launch range for later shots.
                    MaxSpeed += temp.Define.Parm1;

                    obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, Vector3.up, ItemGetGameObject.transform.rotation);
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessAddMaxSpeed");
                    obj.transform.position = transform.position;
                    EndLessGame.Instance.SetEffectParent(obj);
                    break;
                case GameDef.ItemType.Clear:
                    // Touch effects go back to EffectPool before EndLessGame releases every
                    // trigger, obstacle and perspective object.
                    foreach (var item in _ColliderTouchEffect)
                    {
                        EffectPool.Instance.ReleaseGameObject(item.TouchEffect);
                    }
                    EndLessGame.Instance.ReleaseAllTrigger();
                    EndLessGame.Instance.ReleaseAllObstacle();
                    EndLessGame.Instance.ReleaseAllPerspective();
                    obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, Vector3.up, ItemGetGameObject.transform.rotation);
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessClear");
                    obj.transform.position = transform.position;
                    EndLessGame.Instance.SetEffectParent(obj);

                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_24", 1);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_25", 1);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_26", 1);
                    break;
                case GameDef.ItemType.Perspective:
                    EndLessGame.Instance.AddPerspectiveTime(temp.Define.Parm1);
                    EndLessGame.Instance.PerspectiveStart();
                    obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, Vector3.up, ItemGetGameObject.transform.rotation);
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessPerspective");
                    obj.transform.position = transform.position;
                    EndLessGame.Instance.SetEffectParent(obj);
                    break;
                case GameDef.ItemType.Life:
                    ChangeHP(temp.Define.Parm1);
                    obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, Vector3.up, ItemGetGameObject.transform.rotation);
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessLife");
                    obj.transform.position = transform.position;
                    EndLessGame.Instance.SetEffectParent(obj);
                    break;
                case GameDef.ItemType.SkinReward:
                    EndLessGame.Instance.AddChangeSkinTime(temp.Define.Parm2);
                    // Swaps the ball's mesh for the skin with id Parm1, while Parm2 is passed as
                    // the change-skin time.
                    ChangeMainHoodle(temp.Define.Parm1);
                    IsChangingSkin = true;
                    obj = GameObjectPool.Instance.GetGameObject(ItemGetGameObject, Vector3.up, ItemGetGameObject.transform.rotation);
                    obj.GetComponent<Renderer>().material = Resources.Load<Material>("Material/EndlessPerspective");
                    obj.transform.position = transform.position;
                    EndLessGame.Instance.SetEffectParent(obj);
                    break;
                default:
                    break;
            }
            // Reached for every item type, including ones the switch does not handle.
            EndLessGame.Instance.ReleaseItem(temp.Index, other.gameObject);
            EndLessGame.Instance.AddScore(temp.Define.Score);
        }
        else if (other.gameObject.CompareTag("EndlessObstacle"))
        {
            EndlessObstacle temp = other.gameObject.GetComponent<EndlessObstacle>();
            switch (temp.Define.Type)
            {
                case GameDef.ObstacleType.Bubble:
                    AudioControl.Instance.PlaySound(AudioControl.SoundType.Bubble);
                    // Putting the body to sleep and centring it on the bubble in X and Z holds the
                    // ball there; while Check is set, the next Update takes the stop path.
                    _Rigidbody.Sleep();
                    GameObject.transform.position = new Vector3(other.gameObject.transform.position.x, GameObject.transform.position.y, other.gameObject.transform.position.z);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_27", 1);
                    break;
                case GameDef.ObstacleType.BlackHole:
                    // Teleports to the first other BlackHole found, keeping the ball's height and
                    // velocity, and releases that exit hole. With no other BlackHole the ball
                    // stays put, and the entered hole is released in either case.
                    foreach (var item in EndLessGame.Instance.AllObstacles)
                    {
                        if (item.Value.Define.Type == GameDef.ObstacleType.BlackHole && item.Key != other.gameObject)
                        {
                            GameObject.transform.position = new Vector3(item.Key.transform.position.x, GameObject.transform.position.y, item.Key.transform.position.z);
                            EndLessGame.Instance.ReleaseObstacle(item.Value.Index, item.Key);
                            break;
                        }
                    }
                    EndLessGame.Instance.ReleaseObstacle(temp.Index, temp.Root);


                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_28", 1);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_29", 1);
                    GameCenterManager.ReportProgress("ACHIEVEMENT_ID_30", 1);

                    break;
                default:
                    break;
            }
            EndLessGame.Instance.AddScore(temp.Define.Score);
        }
    }

    /// <summary>
    /// Leaving a bubble releases it and spawns a BubbleBroken effect at its position; other
    /// obstacle types are ignored here.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("EndlessObstacle"))
        {
            EndlessObstacle temp = other.gameObject.GetComponent<EndlessObstacle>();
            switch (temp.Define.Type)
            {
                case GameDef.ObstacleType.Bubble:
                    EndLessGame.Instance.ReleaseObstacle(temp.Index, temp.Root);
                    GameObject obj = Resources.Load<GameObject>("Effect/BubbleBroken");
                    GameObjectPool.Instance.GetGameObject(obj, other.transform.position, obj.transform.rotation);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds addSpeed along the current horizontal direction: x = addSpeed * |vx| / sqrt(vx² + vz²)
    /// and z = x * |vz / vx|, with signs taken from the velocity. For example, velocity (3,0,4)
    /// plus 5 gives x = 3 and z = 4, so (6,0,8). With vx = 0 the whole boost goes on Z, toward -Z
    /// when vz is not positive, and vertical velocity is left unchanged.
    /// </summary>
    void AddSpeed(float addSpeed)
    {
        float x = 0;
        float z = 0;
        if (_Rigidbody.velocity.x != 0)
        {
            x = Mathf.Sqrt(Mathf.Pow(addSpeed, 2) / (1 + Mathf.Pow(_Rigidbody.velocity.z / _Rigidbody.velocity.x, 2)));
            z = Mathf.Abs(x * _Rigidbody.velocity.z / _Rigidbody.velocity.x);
        }
        else
        {
            z = addSpeed;
        }

        _Rigidbody.velocity = _Rigidbody.velocity + new Vector3(_Rigidbody.velocity.x > 0 ? x : -x, 0, _Rigidbody.velocity.z > 0 ? z : -z);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Layer 8 contacts only resume tracking and skip the sound, obstacle logic and collision
        // effect.
        if (collision.gameObject.layer == 8)
        {
            Check = true;
            return;
        }
        AudioControl.Instance.PlaySound(AudioControl.SoundType.TanShe);
        if (collision.gameObject.CompareTag("EndlessObstacle"))
        {
            EndlessObstacle temp = collision.gameObject.GetComponent<EndlessObstacle>();
            float speed;
            switch (temp.Define.Type)
            {
                case GameDef.ObstacleType.Accelerate:
                    Vector3 velocity = _Rigidbody.velocity;
                    if (velocity.magnitude <= MaxAllowSpeed)
                    {
                        speed = temp.Define.Parm1;
                        AddSpeed(speed);
                    }
                    break;
            }
            // Every collision with any obstacle type uses up one of its BrokenTimes; at zero the
            // obstacle is removed and scored, and its type may drop an item.
            temp.BrokenTimes--;
            if (temp.BrokenTimes <= 0)
            {
                switch (temp.Define.Type)
                {
                    case GameDef.ObstacleType.Normal:
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_31", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_32", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_33", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_34", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_35", 1);
                        break;
                    case GameDef.ObstacleType.Item:
                        // An Item obstacle creates item Parm1 at its own Index.
                        EndLessGame.Instance.CreateItem(temp.Index, new List<int>() { temp.Define.Parm1 });
                        GameObject item = GameObjectPool.Instance.GetGameObject(ItemObstacleBrokenGameObject, collision.gameObject.transform.position, ItemObstacleBrokenGameObject.transform.rotation);
                        EndLessGame.Instance.SetEffectParent(item);

                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_36", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_37", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_38", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_39", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_40", 1);
                        break;
                    case GameDef.ObstacleType.Accelerate:
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_41", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_42", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_43", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_44", 1);
                        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_45", 1);
                        break;
                }
                EndLessGame.Instance.ReleasePerspective(temp.Root);
                EndLessGame.Instance.ReleaseObstacle(temp.Index, temp.Root);
                EndLessGame.Instance.AddScore(temp.Define.Score);
            }

        }
        // Every collision outside layer 8 spawns a pooled collision effect at the ball.
        ShowColliderEffect();
    }

    void ShowColliderEffect()
    {
        GameObject effect = GameObjectPool.Instance.GetGameObject(_ColliderEffect, transform.position, _ColliderEffect.transform.rotation);
        EndLessGame.Instance.SetEffectParent(effect);
    }

    /// <summary>
    /// Refills life to MaxLife, resumes tracking and empties the field of triggers, obstacles and
    /// perspective objects. If the body is already asleep, the next Update takes the stop path
    /// again, scoring nothing and calling WaitforCreate a second later.
    /// </summary>
    public void Relive()
    {
        ChangeHP(MaxLife);
        Check = true;

        AlreadyRelive = true;
        _ColliderHoodle.Clear();
        _ColliderTouchEffect.Clear();
        EndLessGame.Instance.ReleaseAllTrigger();
        EndLessGame.Instance.ReleaseAllObstacle();
        EndLessGame.Instance.ReleaseAllPerspective();
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_46", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_47", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_48", 1);


    }

    /// <summary>
    /// Clamps the result into 0..MaxLife, so 18 + 5 gives 20 and 3 - 5 gives 0. RefreshHP gets true
    /// only when num is positive.
    /// </summary>
    public void ChangeHP(int num)
    {
        bool isAdd = num > 0;
        if (NowLife + num >= MaxLife)
        {
            NowLife = MaxLife;
        }
        else
        {
            NowLife = NowLife + num;
            if (NowLife < 0)
                NowLife = 0;
        }
        if (RefreshHP != null)
        {
            RefreshHP(isAdd);
        }
    }

    /// <summary>
    /// True between the end of WaitforCreate and the next launch or movement.
    /// </summary>
    public bool IsAllFinish()
    {
        return _MainHoodleIsFinish;
    }

    void ShowEnd()
    {
        // Stops Update's shot tracking, then hands the ending to EndLessGame.WaitShowEnd.
        Check = false;
        EndLessGame.Instance.WaitShowEnd();
    }

    /// <summary>
    /// Replaces only the visible Hoodle child. A copy of the skin prefab is placed at the ball, its
    /// Hoodle child is reparented under the ball (keeping its world position, so it lands on the
    /// ball), and the rest of the copy is destroyed. Reparenting must come before Destroy(obj), or
    /// the new mesh would be destroyed along with the copy.
    /// </summary>
    public void ChangeMainHoodle(int id)
    {
        string resource = GlobalConfig.GetProtoMainHoodleById(id).Resource;
        GameObject obj = Instantiate(Resources.Load<GameObject>("MainHoodle/" + resource));
        Destroy(obj.GetComponent<MainHoodle>());
        obj.transform.position = GameObject.transform.position;
        Destroy(_HoodleMesh.gameObject);
        _HoodleMesh = obj.transform.Find("Hoodle");
        _HoodleMesh.SetParent(GameObject.transform);
        Destroy(obj);
        // Fetched again from the ball object, since the swap replaces only the mesh child.
        _Rigidbody = GameObject.transform.GetComponent<Rigidbody>();
     }

    /// <summary>
    /// Destroys every pooled object in both pools and the ring effect created in SetInformation.
    /// </summary>
    public void ClearAllEffect()
    {
        GameObjectPool.Instance.DestroyAll();
        EffectPool.Instance.DestroyAll();
        Destroy(_Effect);
    }
}
