/*
 * Drives the player during a run. StartGame resets position, loads the chosen actor and waits for
 * the actor show animation before Update accepts movement and taps. A tap either asks the current
 * cannon to release the player or, from the start position, launches at once; while launched, the
 * player moves along its up axis until EnterCannon parents it to a cannon's gun and stops it.
 * Death stops movement, tells the current level data and opens the restart view after 1.7 seconds;
 * restart resets the player and re-enters the cannon left last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : SingletonMono<PlayerControl>
{
    [Header("碰撞初始位置")]
    public Vector3 ColliderStartPos;

    [Header("角色初始位置")]
    public Vector3 StartPos;
    [Header("移动速度")]
    public float moveSpeed = 1f;

    [Header("是否自动跑关")]
    public bool isAutoPlay;
    public FixedFollowCamera FollowCamera;

    public GameObject objTrail;
    private Collider triggerCollider;
    /// <summary>
    /// Lazily caches the first Collider found on this object or its children.
    /// </summary>
    public Collider TriggerCollider
    {
        get
        {
            if (triggerCollider == null)
            {
                triggerCollider = transform.GetComponentInChildren<Collider>();
            }
            return triggerCollider;
        }
    }
    private Rigidbody rigidbody;
    public Rigidbody Rigidbody
    {
        get
        {
            if (rigidbody == null)
            {
                rigidbody = transform.GetComponentInChildren<Rigidbody>();
            }
            return rigidbody;
        }
    }

    private Animator animator;
    /// <summary>
    /// OnLoadActor also assigns the backing field directly to the spawned actor's Animator, which
    /// then replaces the lazily found one.
    /// </summary>
    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = transform.GetComponentInChildren<Animator>();
            }
            return animator;
        }
    }

    private int restartCount; //复活次数
    private bool isStartGame;
    private bool isActorShowEnd;      //是否玩家角色入场动画显示完毕
    #region 方向控制
    private Element_Cannon_Base currCannon;
    [HideInInspector]
    public Element_Cannon_Base lastCannon;

    private GameObject currActorObj;
    private SpriteRenderer actorRender;
    private bool isMove;    //是否可以上升位移
    #endregion
    public void StartGame()
    {
        isAutoPlay = false;

        // Update ignores everything until the ActorShow callback in OnLoadActor sets this back to
        // true.
        isActorShowEnd = false;
        isStartGame = true;

        FollowCamera.isStartGame = true;
        PlayerInit();
        // OnLoadActor colors the actor from the current level data, so a level must already be
        // started through MapControl.
        OnLoadActor(SingleBase<PlayerInfo>.getInstance.CurrActor);
        objTrail.gameObject.SetActive(true);
        if (isAutoPlay) ExitCannon();
    }

    private void PlayerInit()
    {
        // Resets the root to StartPos with no rotation and the collider child to its start pose;
        // the collider's enabled state follows isStartGame.
        transform.position = StartPos;
        transform.eulerAngles = Vector3.zero;


        SetPlayerState();
        TriggerCollider.transform.localPosition = ColliderStartPos;
        TriggerCollider.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 死了
    /// </summary>
    public void OnPlayerDie()
    {
        objTrail.gameObject.SetActive(false);
        StopLaunch();
        // Detaching from any cannon gun keeps the body from moving with it.
        transform.SetParent(null);
        SetPlayerState();
        SingletonMono<MapControl>.Instance.GetCurrLevelData.OnPlayerDie();
        TaskManager.CreateTask(YieldOpenRestart(), true);
        SingleBase<SoundManager>.getInstance.Vibrate();
        FollowCamera.DoShake(0.3f);
        PlayAnimation("Die");
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void OnPlayerRestart()
    {
        objTrail.gameObject.SetActive(true);
        SingletonMono<MapControl>.Instance.GetCurrLevelData.OnPlayerRestart();
        PlayerInit();

        // lastCannon is null when the last launch came from the start position, and the player
        // then waits at StartPos for the next tap.
        if (lastCannon != null)
        {
            lastCannon.OnEnter();
        }
    }

    /// <summary>
    /// 打开复活界面
    /// </summary>
    /// <returns></returns>
    IEnumerator YieldOpenRestart()
    {
        yield return new WaitForSeconds(1.7f);
        SingleBase<UIManager>.getInstance.Open<Restart>();
    }
    private void SetPlayerState()
    {
        TriggerCollider.enabled = isStartGame;
    }
    /// <summary>
    /// 加载玩家角色
    /// </summary>
    /// <param name="actorData"></param>
    public void OnLoadActor(ActorDataItem actorData)
    {
        if (isStartGame)
        {
            if (currActorObj != null)
            {
                PoolManager.Despawn(currActorObj);
            }

            // The actor is spawned under the collider's transform, so it moves and rotates with
            // the hit box; its sprite stays hidden until ActorShow finishes.
            currActorObj = PoolManager.Spawn<Transform>(actorData.DataTemp.PrefabName, "Prefab/Game/Actor/", Vector3.zero, TriggerCollider.transform).gameObject;
            GameTool.InitTrans(currActorObj.transform);
            actorRender = currActorObj.GetComponentInChildren<SpriteRenderer>();
            actorRender.color = GameTool.HexToColor(SingletonMono<MapControl>.Instance.GetCurrLevelData.colorGroupDataItem.DataTemp.ActorColor);
            actorRender.gameObject.SetActive(false);
            animator = currActorObj.GetComponent<Animator>();

            ActorShow.Show(() =>
            {
                actorRender.gameObject.SetActive(true);
                PlayAnimation("Idle");


                isActorShowEnd = true;
            });
        }
    }

    protected override void Update()
    {
        if (!isStartGame) return;
        if (!isActorShowEnd) return;
        if (SingleBase<PlayerInfo>.getInstance.IsDie) return;
        // moveSpeed is in world units per second along the current up direction, so the flight
        // keeps the facing the player had when it left the cannon.
        if (isMove)
            transform.Translate(transform.up * moveSpeed * Time.deltaTime, Space.World);
        // Only a single-finger touch in its Began phase counts; multi-touch is ignored.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                OnTouch();
            }
        }
    }


    /// <summary>
    /// 处理屏幕点击
    /// </summary>
    private void OnTouch()
    {

        // Inside a FixedAuto cannon a tap does nothing. Other cannons handle the launch through
        // OnExit. With no cannon, ExitCannon launches from the start position; a tap while
        // already flying does nothing, so lastCannon stays the cannon left last.
        if (currCannon != null)
        {
            if (currCannon.cannonType != CannonType.FixedAuto)
            {
                currCannon.OnExit();
            }
        }
        else if (!isMove)
        {
            ExitCannon();
        }
        // The first tap during the new-user guide clears the flag and closes the guide in
        // BattleUI.
        if (SingletonMono<GameManager>.Instance.IsNewUserGuide)
        {
            SingletonMono<GameManager>.Instance.IsNewUserGuide = false;
            SingleBase<UIManager>.getInstance.GetView<BattleUI>().CloseGuide();
        }
    }
    /// <summary>
    /// 从大炮中出逃
    /// </summary>
    public void ExitCannon()
    {
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Launch);
        PlayAnimation("Fly");
        // Records the cannon being left, which restart re-enters; the collider is turned back on
        // so the flight can hit things.
        lastCannon = currCannon;
        currCannon = null;
        TriggerCollider.enabled = true;
        transform.SetParent(null);
        isMove = true;
    }
    /// <summary>
    /// 停止上升
    /// </summary>
    private void StopLaunch()
    {
        isMove = false;
    }
    /// <summary>
    /// 进入大炮
    /// </summary>
    public void EnterCannon(Element_Cannon_Base cannon)
    {
        currCannon = cannon;
        StopLaunch();
        // Parented to the gun so the player follows it while inside.
        transform.SetParent(currCannon.Gun);
        GameTool.InitTrans(transform);
        // The collider is off inside a cannon and back on in ExitCannon.
        TriggerCollider.enabled = false;
        PlayAnimation("Idle");
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void EndGame()
    {
        // With isStartGame false, SetPlayerState disables the collider and Update stops.
        FollowCamera.isStartGame = false;
        isStartGame = false;
        SetPlayerState();
        StopLaunch();
        if (currActorObj != null)
        {
            PoolManager.Despawn(currActorObj);
            currActorObj = null;
        }
    }

    #region Animation
    private void PlayAnimation(string name)
    {
        Animator.Play(name);
    }
    #endregion
}
