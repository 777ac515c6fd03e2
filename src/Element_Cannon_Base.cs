/*
 * Cannon behaviour shared by all cannon pieces. OnEnter loads the player, scores the entry in
 * endless mode, advances the shared cannon index, and plays the enter tween and sound. OnExit
 * reverses the tween and calls the player controller's ExitCannon. While auto play is on, Update
 * waits half a second after entry. It then checks each frame whether the player's facing has a
 * wall-free line to the next cannon in the level list, and calls OnExit itself once it does.
 */
using UnityEngine;

/// <summary>
/// 炮筒基类
/// </summary>
public class Element_Cannon_Base : ElementBase
{
    public SpriteRenderer[] cannonArray;
    public CannonType cannonType;
    public Transform Gun;
    TweenScale tween;
    public HitEffect hitEffect;
    /// <summary>
    /// Endless score tables are looked up only in the two-argument Init; OnEnter treats a null
    /// table as a missing factor.
    /// </summary>
    EndlessLevelItemData endlessData;
    EndlessLevelGroupData groupData;
    protected bool isEnter;//角色是否在炮筒上（限自动发射模式有效）
    public bool isLoad=false;//角色是否在该炮筒上装载过（装载必须经过射线检测）
    float enterTime;//进入该炮筒的时间（限自动发射模式有效）(超过5秒证明角色到不了下一个炮筒）
    float delay;
    public float BombTime = 3f;//自动导航炸弹时间

    public override void Init(int groupId, int levelId)
    {
        base.Init(groupId, levelId);

        endlessData = DataModuleManger.EndlessLevelDataModule.GetItemData(levelId);
        groupData = DataModuleManger.EndlessLevelDataModule.GetGroupData(groupId);
    }
    /// <summary>
    /// Runs on every reuse, so the entry flags are cleared and the tween and the sprites under the
    /// Cannon child are fetched again.
    /// </summary>
    public override void Init()
    {
        base.Init();
        isEnter = false;
        isLoad = false;
        hitEffect.gameObject.SetActive(false);
        tween = transform.GetComponentInChildren<TweenScale>();
        cannonArray = transform.Find("Cannon").GetComponentsInChildren<SpriteRenderer>();
    }
    /// <summary>
    /// 进入炮弹
    /// </summary>
    public virtual void OnEnter()
    {
        isLoad = true;
        hitEffect.Show();
        // After the first entry the shared index is 1, so Update aims at listCannon[1].
        LevelDataBase.cannonIndex++;
        if (SingletonMono<GameManager>.Instance.LevelType==LevelType.EndLess)
        {
            // isEnter stays true until OnExit, so entering while already inside adds no score.
            if (!isEnter)
            {
                // Score is the group's base score times the item multiplier times one plus the
                // actor's Score attribute. For example, base 10, multiplier 2 and attribute 0.5
                // give 10 × 2 × 1.5 = 30. A missing group gives 0, and a missing item leaves the
                // group score unscaled.
                float score = 0;
                if (groupData != null)
                {
                    score = groupData.DataTemp.Score;
                }
                if (endlessData!=null)
                {
                    score *= endlessData.DataTemp.Scoure;
                }
                float addScore = 1;
                if (SingleBase<PlayerInfo>.getInstance.CurrActor.DicAttribute.ContainsKey(AttributeType.Score))
                {
                    addScore= 1+ SingleBase<PlayerInfo>.getInstance.CurrActor.DicAttribute[AttributeType.Score];
                }
                score *= addScore;

                // The cast to int truncates, so a score of 30.9 adds 30.
                SingletonMono<MapControl>.Instance.EndlessLevelData.Score += (int)score;
                EventManager.Call("OnEnterCannon");
            }
        }        
        tween.ResetToBeginning();
        tween.PlayForward();
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.EnterCannon);
        SingletonMono<PlayerControl>.Instance.EnterCannon(this);
        // Set after the player is attached. Resetting enterTime restarts the 5-second watch, and
        // delay the half-second wait before scanning.
        isEnter = true;
        enterTime = 0;
        delay = 0;
    }
    /// <summary>
    /// 退出炮弹
    /// </summary>
    public virtual void OnExit()
    {
        // Clearing isEnter first stops Update's scan, so auto play cannot call OnExit twice for
        // one launch.
        isEnter = false;
        tween.ResetToBeginning();
        tween.PlayReverse();
        SingletonMono<PlayerControl>.Instance.ExitCannon();
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Launch);
    }
    /// <summary>
    /// On a restart the cannon also reactivates its object, on top of the base's re-enabling of
    /// triggers.
    /// </summary>
    public override void OnPlayerRestart()
    {
        base.OnPlayerRestart();
        SetActive(true);
    }
    public override void OnPlayerDie()
    {
        base.OnPlayerDie();
    }
    public override void ChangeColor(params string[] colors)
    {
        Color color = GameTool.HexToColor(colors[0]);
        for (int i = 0; i < cannonArray.Length; i++)
        {
            cannonArray[i].color = color;
        }
    }

    /// <summary>
    /// One flag per wall ray: centre, right offset and left offset. All three must be clear before
    /// auto play launches.
    /// </summary>
    bool[] isCanExit=new bool[3];
    /// <summary>
    /// 射线检测
    /// 检测障碍物，墙体，后续炮筒
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // Without auto play, this cannon never calls OnExit on its own here.
        if (!SingletonMono<PlayerControl>.Instance.isAutoPlay) return;
        if (isEnter)
        {
            if (delay<0.5f)
            {
                delay += Time.deltaTime;
                return;
            }
            // The target is the level's cannon at the shared index, and every ray reaches only as
            // far as the target's distance from the player.
            var nextCannon = SingletonMono<MapControl>.Instance.GetCurrLevelData.listCannon[LevelDataBase.cannonIndex];
            float dis =Vector3.Distance(SingletonMono<PlayerControl>.Instance.transform.position, nextCannon.transform.position);
            bool isHasCannon = false;
            Vector3 dir;
            Vector3 castPointNext;
            Ray ray;
            // Three parallel rays along the player's up axis, from the centre and 0.06 units to
            // either side, look for the target on the Cannon layer. A hit from any one of them
            // counts, while hits on other cannons do not.
            castPointNext = SingletonMono<PlayerControl>.Instance.transform.position;
            dir = SingletonMono<PlayerControl>.Instance.transform.up;
            ray = new Ray(castPointNext, dir);
            Debug.DrawRay(castPointNext, dir * dis);
            if (Physics.Raycast(ray, out RaycastHit nextHit, dis, LayerMask.GetMask("Cannon")))
            {
                Element_Cannon_Base cannon = nextHit.transform.GetComponentInParent<Element_Cannon_Base>();
                if (cannon!=null)
                {
                    if (nextCannon == cannon)
                    {
                        isHasCannon = true;
                    }
                }
            }
            if (!isHasCannon)
            {
                castPointNext = SingletonMono<PlayerControl>.Instance.transform.position+ SingletonMono<PlayerControl>.Instance.transform.right* 0.06f;
                dir = SingletonMono<PlayerControl>.Instance.transform.up;
                ray = new Ray(castPointNext, dir);
                Debug.DrawRay(castPointNext, dir * dis);
                if (Physics.Raycast(ray, out RaycastHit nextHit2, dis, LayerMask.GetMask("Cannon")))
                {
                    Element_Cannon_Base cannon = nextHit2.transform.GetComponentInParent<Element_Cannon_Base>();
                    if (cannon!=null)
                    {
                        if (nextCannon == cannon)
                        {
                            isHasCannon = true;
                        }
                    }
                }
            }
            if (!isHasCannon)
            {
                castPointNext = SingletonMono<PlayerControl>.Instance.transform.position - SingletonMono<PlayerControl>.Instance.transform.right * 0.06f;
                dir = SingletonMono<PlayerControl>.Instance.transform.up;
                ray = new Ray(castPointNext, dir);
                Debug.DrawRay(castPointNext, dir * dis);
                if (Physics.Raycast(ray, out RaycastHit nextHit3, dis, LayerMask.GetMask("Cannon")))
                {
                    Element_Cannon_Base cannon = nextHit3.transform.GetComponentInParent<Element_Cannon_Base>();
                    if (cannon != null)
                    {
                        if (nextCannon == cannon)
                        {
                            isHasCannon = true;
                        }
                    }
                }
            }

            // The same three rays then check the Obs layer. Each ray reports only its nearest hit,
            // and only an element of type Wall blocks that ray.
            castPointNext = SingletonMono<PlayerControl>.Instance.transform.position;
            dir = SingletonMono<PlayerControl>.Instance.transform.up;
            ray = new Ray(castPointNext, dir);
            Debug.DrawRay(castPointNext, dir * dis);

            isCanExit[0] = true;
            if (Physics.Raycast(ray, out RaycastHit obsHit, dis, LayerMask.GetMask("Obs")))
            {
                ElementBase obsElement = obsHit.transform.GetComponentInParent<ElementBase>();
                if (obsElement!=null)
                {
                    if (obsElement.ElementType == ElementType.Wall)
                    {
                        isCanExit[0] = false;
                    }
                }
            }
            castPointNext = SingletonMono<PlayerControl>.Instance.transform.position+ SingletonMono<PlayerControl>.Instance.transform.right*0.06f;
            dir = SingletonMono<PlayerControl>.Instance.transform.up;
            ray = new Ray(castPointNext, dir);
            Debug.DrawRay(castPointNext, dir * dis);

            isCanExit[1] = true;
            if (Physics.Raycast(ray, out RaycastHit obsHit2, dis, LayerMask.GetMask("Obs")))
            {
                ElementBase obsElement = obsHit2.transform.GetComponentInParent<ElementBase>();
                if (obsElement != null)
                {
                    if (obsElement.ElementType == ElementType.Wall)
                    {
                        isCanExit[1] = false;
                    }
                }
            }
            castPointNext = SingletonMono<PlayerControl>.Instance.transform.position - SingletonMono<PlayerControl>.Instance.transform.right * 0.06f;
            dir = SingletonMono<PlayerControl>.Instance.transform.up;
            ray = new Ray(castPointNext, dir);
            Debug.DrawRay(castPointNext, dir * dis);

            isCanExit[2] = true;
            if (Physics.Raycast(ray, out RaycastHit obsHit3, dis, LayerMask.GetMask("Obs")))
            {
                ElementBase obsElement = obsHit3.transform.GetComponentInParent<ElementBase>();
                if (obsElement != null)
                {
                    if (obsElement.ElementType == ElementType.Wall)
                    {
                        isCanExit[2] = false;
                    }
                }
            }
            // Launches only when some ray sees the target and no ray meets a wall within the
            // distance to the target.
            if (isCanExit[0] && isCanExit[1] && isCanExit[2]&& isHasCannon)
            {
                OnExit();
            }
            // enterTime only counts frames after the half-second wait, so the limit trips roughly
            // 5.5 seconds after entry.
            enterTime += Time.deltaTime;
            if (enterTime >= 5)
            {
                Debug.LogError("在一个炮筒时间超过5秒，怀疑无法到达下一个炮筒，请检查地图！地图ID：" + levelId + "；当前炮筒："+ this.transform.name);
                // Dropping isEnter ends the scan without calling OnExit.
                isEnter = false; 
            }
        }
    }
}
