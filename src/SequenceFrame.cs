/*
 * Cycles a sprite array on an Image or SpriteRenderer on the same object at animSpeed frames per
 * second, waiting PlayInterval seconds between cycles and calling onComplete each time a cycle
 * wraps to the first frame. Awake picks the target, preferring Image when both exist; Start
 * derives frame timing and count; OnEnable restarts from frame 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceFrame : MonoBehaviour
{
    private SpriteRenderer animRenderer = null;
    private Image animImage = null;
    [Header("帧率")] public float animSpeed = 10;
    private float animTimeInterval = 0; //动画播放间隔
    [Header("图片列表")] public Sprite[] SpriteArray; //动态图片列表
    private int frameIndex = 0; //动画帧索引
    private int animLength = 0; //动画图片的总数
    private float animTimer = 0; //动画间隔计时器
    [Header("播放间隔")] public float PlayInterval = 1f;
    private float playInterval = 0f;
    private bool isUI;
    /// <summary>
    /// Starts true and OnEnable sets playInterval to PlayInterval, so the first cycle plays without
    /// waiting.
    /// </summary>
    private bool isPlayEnd = true;
    public System.Action onComplete;
    private void Awake()
    {
        animRenderer = gameObject.GetComponent<SpriteRenderer>();
        animImage = gameObject.GetComponent<Image>();
        isUI = animImage != null;
    }
    // Use this for initialization
    void Start()
    {
        // animSpeed 10 gives 0.1 s per frame; read only here, so later changes do not alter
        // timing.
        animTimeInterval = 1 / animSpeed;
        animLength = SpriteArray.Length;
    }

    private void OnEnable() {
        // frameIndex stays below the array length through the modulo, so this only returns for an
        // empty SpriteArray.
        if(frameIndex >= SpriteArray.Length)
            return;

        frameIndex = 0;
        playInterval = PlayInterval;
        //貌似ios 生成PNG时会报错，所以先初始化下导致生成报错报错
        if(isUI){
            animImage.sprite = SpriteArray[frameIndex];
        }else{
            animRenderer.sprite = SpriteArray[frameIndex];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (animRenderer == null && animImage == null)
            Debug.LogError("缺少序列帧动画载体！");
        if(frameIndex >= SpriteArray.Length)
            return;
        if(isPlayEnd && playInterval < PlayInterval)
        {
            playInterval += Time.deltaTime;
            return;
        }
        animTimer += Time.deltaTime;
        if (animTimer > animTimeInterval)
        {
            // Reset to 0 rather than reduced, so leftover time is dropped and frames run slightly
            // slower than animSpeed at low frame rates.
            animTimer = 0;
            if(isUI){
                animImage.sprite = SpriteArray[frameIndex];
            }else{
                animRenderer.sprite = SpriteArray[frameIndex];
            }
            frameIndex++;
            frameIndex %= animLength;
            // With 4 sprites the frames shown are 0, 1, 2, 3, then the index wraps to 0, the cycle
            // ends and the next pass waits PlayInterval before showing frame 0.
            isPlayEnd = frameIndex == 0;
            if(isPlayEnd)
            {
                playInterval = 0;
                if(onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }
}
