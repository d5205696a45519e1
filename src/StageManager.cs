using UnityEngine;

/// <summary>
/// 게임 블럭 스폰하는 매니저
/// </summary>
public class StageManager : MonoBehaviour
{
    static StageManager sInstance = null;

    public static StageManager Instance { 
        get {
            if (sInstance == null)
            {
                // Reading Instance before any scene StageManager exists creates an empty one with
                // no blocks assigned.
                sInstance = new GameObject("@StageManager").AddComponent<StageManager>();
            }
            return sInstance; 
        } 
    }

    /// <summary>
    /// 지금 화면에 보이는 스테이지 블럭
    /// </summary>
    public Block nowBlock;

    /// <summary>
    /// 다음에 화면에 보일 스테이지 블럭
    /// </summary>
    public Block nextBlock;

    void Awake()
    {
        if (sInstance == null)
            sInstance = this;

        //처음 stage block set 지우지 않게 미리 넣음
        GameManager.Instance.AddGameObjectSet(nowBlock.gameObject);
        GameManager.Instance.AddGameObjectSet(nextBlock.gameObject);
    }

    private void Start()
    {
        //지금 stage block 을 원래 위치에 배치하고
        nowBlock.transform.position = new Vector3(0, 1.88f);

        //다음 stage block 을 화면 밖으로 배치시킨다
        SetNextBlockPosition();

        //블럭 크기를 조정함 
        Vector3 scale = nowBlock.transform.localScale;
        scale *= GameManager.Instance.SmallerSize;
        nowBlock.transform.localScale = scale;

        //다음 블럭을 시작 위치로 잡음
        nowBlock.transform.position = new Vector3(0, 7.56f);
    }

    /// <summary>
    /// 다음 스테이지 블럭 포지션 세팅
    /// </summary>
    public void SetNextBlockPosition()
    {
        int stagecount = GameManager.Instance.stageCount;

        // 다음 블럭 크기 설정
        float size = GameManager.Instance.BiggerSize * GameManager.Instance.BiggerSize;
        nextBlock.transform.localScale = new Vector3(size, size, size);

        // 비활성화 된 상태일 수 있으니 활성화 시킴
        nextBlock.gameObject.SetActive(true);

        // The id passed to SetBlock goes up by 15 for each stage, for example 15 for stage 1 and
        // 30 for stage 2.
        int sizeId = stagecount * 15;

        // 다음 스테이지 블럭 사이즈 데이터 갱신
        nextBlock.SetBlock(sizeId);

        // Gets the world point at the top center of the screen. The block is then placed 4.78
        // units above it, out of view.
        Vector3 scrTopCenter = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight));

        // 비활성화 상태였으니 화면 상단 밖으로 위치시킴
        scrTopCenter.y += 4.78f;
        scrTopCenter.z = 0;

        nextBlock.transform.position = scrTopCenter;

        // 다음 블럭의 일반 공 생성 개수 설정 (최대 50까지)
        nextBlock.ballSpawner.spawnNormalBallCount = Mathf.Min((stagecount + 1) * 4, 50);

        // 다음 블럭을 지금 블럭으로 스왑
        Block tempBlock = nowBlock;
        nowBlock = nextBlock;
        nextBlock = tempBlock;

    }
}
