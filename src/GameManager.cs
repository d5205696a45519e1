using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// 게임의 중심역할을 하는 매니저
/// 전체오브젝트 관리, 카메라 세팅 관리, SCORE 관리
/// </summary>
public class GameManager : MonoBehaviour
{

    int score;

    public int SCORE { get {return score;} private set {  } }

    static GameManager sInstance;

    public static GameManager Instance { get { return sInstance; } private set {  } }
    // 카메라 세팅을 지닌 오브젝트 CP
    public CameraPosition cp;

    public float BiggerSize = 1.6f;

    public float SmallerSize { get { return 1 / BiggerSize; } }

    // 전체 오브젝트 관리 리스트
    public HashSet<GameObject> myObjectSet;
    // 공 개수 관리 리스트
    public HashSet<Ball_Normal> normalBallSet;
    // 공 개수 관리 리스트
    public HashSet<Ball> ballSet;

    // 공 개수 관리 
    public int ballCount;

    // 바닥 아이템 소환 Prefab
    public GameObject brickBar;
    // SLOW 아이템 배너
    public GameObject slowBar;
    // SLOW 아이템 UI 표시 Prefab
    public Item_SlowComponent slow;

    // 다음 스테이지 소환 주기 카운트
    public ObscuredInt stageCount = 1;

    // 바닥 아이템 소환 Prefab
    public GameObject brickFloorbar;

    // 일시정지 상황인가
    private bool isPause;

    // 일시정지 Popup
    public GameObject pausePopup;

    // touchScrollManager
    public ScrollTouch scrollTouch;

    // Item 파워업 중???
    public bool isItemPowerUP;

    private bool isGoHome;

    /// <summary>
    /// 카메라 크기 확대하는 메소드 리턴
    /// </summary>
    /// <returns>
    /// 카메라크기 확대배율을 리턴
    /// </returns>
    public float CameraMagnification()
    {
        return BiggerSize;
    }

    // 클릭한 터치 데이터
    PointerEventData eventData;

    /// <summary>
    /// Sets the static instance before any Start runs, so other managers can reach this one from
    /// their own Start, and StageManager can reach it from its Awake if this Awake has already run.
    /// </summary>
    private void Awake()
    {
        
        sInstance = this;

        // Restores normal time on scene load, because Pause can leave timeScale at 0 when the
        // scene is left while paused.
        Time.timeScale = 1.0f;

        myObjectSet = new HashSet<GameObject>();
        normalBallSet = new HashSet<Ball_Normal>();
        ballSet = new HashSet<Ball>();

        // 아이템 오브젝트 미리 등록
        AddGameObjectSet(brickBar);
        AddGameObjectSet(slow.gameObject);

        if (brickFloorbar != null)
        {
            brickFloorbar.SetActive(false);
            AddGameObjectSet(brickFloorbar);
        }
            
        if (pausePopup != null)
            pausePopup.SetActive(false);

        if (slowBar)
            slowBar.SetActive(false);
            
    }

    /// <summary>
    /// Runs as a coroutine that never ends. After the one-time setup it pushes the score to the UI
    /// and refreshes ballCount once at the end of every frame.
    /// </summary>
    IEnumerator Start()
    {
        // Takes the first normal ball from the pool, if the pool exists. Each registration is
        // skipped silently when the pool is missing or empty.
        if(ObjectPoolManager.Instance.objectPoolTable.ContainsKey("BallNormal") && ObjectPoolManager.Instance.objectPoolTable["BallNormal"].TryGetNextObject(Vector3.zero, Quaternion.identity, out GameObject tempObj))
        {

            Ball ball = tempObj.GetComponent<Ball>();
            if (ball != null)
            {
                AddGameObjectSet(tempObj);
                // If the component is a Ball but not a Ball_Normal, the cast yields null and null
                // is added to normalBallSet.
                AddNormalBallSet(ball as Ball_Normal);
                AddBallSet(ball);
            }

        }
        
		// Lays out four item pickups in a row at y = 3, each 1.25 apart, starting at x = -2: x
		// values -2, -0.75, 0.5 and 1.75.
		if (PlayerInfo.Instance.hiddenOn)
		{

            float itemSize = 1.0f;

            // rndX and rndDirX are computed but never read, so each call only advances the random
            // sequence.
            float rndX = Random.Range(1.5f, 4.0f);
            Vector3 rndDirX = new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0.4f, 0.6f));

            GameObject itemObj = null;
            
            float posX = -2.0f;

            float gapX = 1.25f;

            Vector3 pos = new Vector3(posX, 3.0f);

            if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemFloor") &&
                ObjectPoolManager.Instance.objectPoolTable["ItemFloor"].TryGetNextObject(pos, Quaternion.identity, out itemObj))
            {
                itemObj.transform.localScale = new Vector3(itemSize, itemSize, itemSize);
                Instance.AddGameObjectSet(itemObj);
            }

            posX += gapX;

            pos = new Vector3(posX, 3.0f);

            if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemSubBar") &&
                ObjectPoolManager.Instance.objectPoolTable["ItemSubBar"].TryGetNextObject(pos, Quaternion.identity, out itemObj))
            {
                itemObj.transform.localScale = new Vector3(itemSize, itemSize, itemSize);
                Instance.AddGameObjectSet(itemObj);
			}

            posX += gapX;

            pos = new Vector3(posX, 3.0f);

            if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemMissile") &&
                ObjectPoolManager.Instance.objectPoolTable["ItemMissile"].TryGetNextObject(pos, Quaternion.identity, out itemObj))
            {
                itemObj.transform.localScale = new Vector3(itemSize, itemSize, itemSize);
                Instance.AddGameObjectSet(itemObj);
			}

            posX += gapX;

            pos = new Vector3(posX, 3.0f);

            if (ObjectPoolManager.Instance.objectPoolTable.ContainsKey("ItemNormalUp") &&
                ObjectPoolManager.Instance.objectPoolTable["ItemNormalUp"].TryGetNextObject(pos, Quaternion.identity, out itemObj))
            {
                itemObj.transform.localScale = new Vector3(itemSize, itemSize, itemSize);
                Instance.AddGameObjectSet(itemObj);
			}
        }

        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        // Because the loop yields WaitForEndOfFrame, it still runs while timeScale is 0, so the
        // score display keeps updating during pause.
        while (true)
        {
            UIManager.Instance.SetScore(SCORE);

            ballCount = ballSet.Count;

            yield return wait;
        }
    }

    /// <summary>
    /// Pause버튼 누를 시
    /// </summary>
    public void Pause()
    {
        UIManager.Instance.ButtonClickSFX();
        
        if (!isPause)
        {
            if (pausePopup != null)
                pausePopup.SetActive(true);

            // A timeScale of 0 freezes physics and scaled time. Pending Invoke timers such as the
            // slow banner and power-up also stop until play resumes.
            Time.timeScale = 0;
        }
        else
        {
            if (pausePopup != null)
                pausePopup.SetActive(false);

            Time.timeScale = 1;
        }
        // Toggled after the branch, so the popup and timeScale always follow the state from before
        // the click.
        isPause = !isPause;
    }

    public void AddScore(int score = 1)
    {
        this.score += score;
    }

    /// <summary>
    /// 카메라 비율 적용시키는 메소드
    /// </summary>
    public void ResizeAllObject()
    {
        //이 메소드가 호출된 시점에 카메라 크기가 변하기 때문에 이전의 화면 좌표들을 취해놓는다.
        Vector3[] prevRelPositions = new Vector3[myObjectSet.Count];

        int index = 0;
        
        // Both loops walk the same HashSet without changing it between them, so they visit the
        // objects in the same order. That keeps index lined up with the matching saved screen
        // position.
        foreach (GameObject myObject in myObjectSet)
        {
            if (myObject != null)
            {
                Transform target = myObject.transform;
                prevRelPositions[index] = Camera.main.WorldToScreenPoint(target.position);

                Vector3 scale = target.localScale;
				scale *= SmallerSize;
				target.localScale = scale;
            }
            // The index goes up even for destroyed entries so the two passes stay aligned.
            index++;
        }
        
        // The camera has to change between the two passes. Screen points saved under the old
        // camera are mapped back under the new one, so each object stays where it was on screen.
        if (cp != null)
            cp.ResizeCamera();

        index = 0;

        foreach (GameObject myObject in myObjectSet)
        {
            if (myObject != null)
            {
                Transform target = myObject.transform;

                Vector3 worldPos = Camera.main.ScreenToWorldPoint(prevRelPositions[index]);
                // Flattens the result onto the z = 0 play plane, because ScreenToWorldPoint keeps
                // the camera's depth.
                worldPos.z = 0;
                target.position = worldPos;

            }
            index++;
        }

        if(scrollTouch != null)
        {
            // Saves the active touch before Reset clears it, then replays it a frame later so a
            // drag that was in progress carries on after the resize.
            eventData = scrollTouch.eventDataTemp;

            scrollTouch.Reset();

            StartCoroutine(ReplayTouch());
        }
            

    }

    IEnumerator ReplayTouch()
    {
         // Waits one frame so the replayed press arrives after the reset and resize have settled.
         yield return null;

        if(eventData != null)
            scrollTouch.OnPointerDown(eventData);
    }

    /// <summary>
    /// slow item banner 띄우는 메소드
    /// </summary>
    public void ItemSlowOn()
    {
        if (slowBar)
            slowBar.SetActive(true);

        // Picking up the item again restarts the full 5 seconds instead of stacking a second
        // timer.
        if (IsInvoking("ItemSlowOff"))
            CancelInvoke("ItemSlowOff");

        Invoke("ItemSlowOff", 5.0f);


    }

    /// <summary>
    /// floor item banner 띄우는 메소드
    /// </summary>
    public void ItemFloorActive()
    {
        if(brickFloorbar != null)
        {
            brickFloorbar.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            brickFloorbar.transform.position = new Vector3(0, -3.86f, 0);
            brickFloorbar.SetActive(true);
            // Registration is idempotent, so turning the bar on repeatedly never duplicates it in
            // the set.
            AddGameObjectSet(brickFloorbar);

        }
    }

    /// <summary>
    /// 공 Normal ball을 업글시키는 메소드
    /// </summary>
    public void ItemNormalUpgrade()
    {
        /// 만약 아직 Power 순환이 안되었다면
        foreach (Ball_Normal nb in normalBallSet)
        {
            // Only balls not already powered up are boosted, so stacking pickups never upgrades a
            // ball twice.
            if (!nb.isPowerUp)
                nb.PowerUp();
        }

        isItemPowerUP = true;

        // A repeated pickup restarts the 10 second window and does not end it early.
        if (IsInvoking("ItemNormalDowngrade"))
            CancelInvoke("ItemNormalDowngrade");

        Invoke("ItemNormalDowngrade", 10.0f);
    }

	/// <summary>
    /// periods time 후에 파워 되돌려 놓는 메소드
    /// </summary>
	private void ItemNormalDowngrade()
	{
        /// 만약 Power 순환이 되었다면
        foreach (Ball_Normal nb in normalBallSet)
        {
            if (nb.isPowerUp)
            {
                // Halves the damage but never lets it drop below 1. For example, 5 becomes 2 and 1
                // stays 1.
                nb.damage = Mathf.Max(1, nb.damage / 2);
                nb.PowerDown();
			}
               
        }

        isItemPowerUP = false;
    }

    /// <summary>
    /// slow item banner 해제하는 메소드
    /// </summary>
    void ItemSlowOff()
    {
        if (slowBar)
            slowBar.SetActive(false);
    }

    /// <summary>
    /// my object List에서 지우는 메소드
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveGameObjectSet(GameObject obj)
    {
        if (myObjectSet.Contains(obj))
        {
            myObjectSet.Remove(obj);
        }

        // Calling this on a destroyed object throws. Removal from ballSet is separate and goes
        // through RemoveBallSet.
        Ball ball = obj.GetComponent<Ball>();

        if (ball != null && ball is Ball_Normal)
        {
            RemoveNormalBallSet((Ball_Normal)ball);
        }
          
    }

    /// <summary>
    /// 오브젝트를 List에 넣어주는 메소드
    /// </summary>
    /// <param name="obj"></param>
    public void AddGameObjectSet(GameObject obj)
    {
        if (!myObjectSet.Contains(obj))
        {
            myObjectSet.Add(obj);
        }
    }

	/// <summary>
    /// normal 공을 List에서 넣어주는 메소드
    /// </summary>
    /// <param name="obj"></param>
    public void AddNormalBallSet(Ball_Normal obj)
    {
        if (!normalBallSet.Contains(obj))
        {
            normalBallSet.Add(obj);
        }
    }

	/// <summary>
	/// normal 공을 List에서 제거하는 메소드
	/// </summary>
	/// <param name="obj"></param>
	public void RemoveNormalBallSet(Ball_Normal obj)
    {
        if (normalBallSet.Contains(obj))
        {
            normalBallSet.Remove(obj);
        }
    }

    /// <summary>
    /// 공을 List에 넣어주는 메소드
    /// </summary>
    /// <param name="obj"></param>
    public void AddBallSet(Ball obj)
    {
        if (!ballSet.Contains(obj))
        {
            ballSet.Add(obj);
        }
    }

    /// <summary>
    /// 공을 List에서 제거하는 메소드
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveBallSet(Ball obj)
    {
        // 만약 포함되어 있으면
        if (ballSet.Contains(obj))
        {
            // 삭제
            ballSet.Remove(obj);

            // 만약 공의 개수가 0이면 gameOver
            if (ballSet.Count <= 0)
            {
                // While leaving for home, losing the last ball must not open the game-over screen.
                if (!isGoHome)
                    UIManager.Instance.GameOver();
            }
        }
    }

    public void GoHome()
    {
        UIManager.Instance.ButtonClickSFX();
        // Set before the scene load so any ball removal during teardown skips the game-over call.
        isGoHome = true;
        StartCoroutine(GoHomeCoroutine());
    }

    IEnumerator GoHomeCoroutine()
    {
        // Waits a frame before loading, so the button click sound gets to start before the scene
        // changes.
        yield return null;
        SceneManager.LoadScene(1);
        
    }
    public void GiveUp()
    {
        UIManager.Instance.GameOver();
	}
}
