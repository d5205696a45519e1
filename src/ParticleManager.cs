using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 파티클만 관리하는 매니저
/// </summary>
public class ParticleManager : MonoBehaviour
{
    // 파티클 저장 테이블
    Dictionary<string, ParticleSystem> particleTable;

    static ParticleManager sInstance;

    /// <summary>
    /// Reading Instance before any ParticleManager exists creates one that survives scene changes.
    /// </summary>
    public static ParticleManager Instance { 
        get {
            if (sInstance == null)
            {
                GameObject go =new GameObject("_ParticleManager");
                sInstance = go.AddComponent<ParticleManager>();
                DontDestroyOnLoad(go);
            }
            return sInstance;
        } 
        private set {  }
    }

    private void Awake()
    {
        // The first instance is kept across scenes. A later duplicate destroys its own GameObject.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else if(sInstance != this)
        {
            Destroy(gameObject);
        }

        // This still runs on a duplicate that has just been destroyed, because Destroy takes
        // effect at the end of the frame.
        particleTable = new Dictionary<string, ParticleSystem>();
        LoadParticle();
    }

    /// <summary>
    /// Particle List에 미리 추가하는 메소드로 Instantiate를 방지함
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    public ParticleSystem ReadyParticle(string name)
    {
        // 만약 이미 포함되어 있으면
        // (a cached effect destroyed with its parent or a scene is loaded again)
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            // 리턴
            return particleTable[name];
        }

        // Prefabs are loaded from Resources/Prefabs/Particles by name. A missing prefab returns
        // null and leaves nothing cached.
        GameObject pfObj = Resources.Load("Prefabs/Particles/" + name) as GameObject;

        // 만약 파일로드가 안좋으면 리턴
        if (pfObj == null)
            return null;

        // If the prefab has no ParticleSystem, the instance created here is neither cached nor
        // destroyed, and each later call for that name creates another one.
        GameObject go = Instantiate<GameObject>(pfObj, Vector3.zero, Quaternion.identity);

        // 만약 파티클이 안 붙어있으면 리턴
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps == null)
            return null;


        // 부모 오브젝트를 ParticleManager로 설정, 스케일값 고정
        go.transform.SetParent(transform);
        // Reset after parenting so the effect sits at the manager's origin at unit scale, whatever
        // transform the prefab had.
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        particleTable[name] = ps;
        return ps;
    }

    /// <summary>
    /// Particle을 List에서 가져오는 메소드 없으면 새로 생성
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    public ParticleSystem GetParticleSystem(string name)
    {
        // 만약 이미 포함되어 있으면
        // (a cached effect destroyed with its parent or a scene is loaded again)
        if (particleTable.ContainsKey(name) && particleTable[name] != null)
        {
            // 리턴
            return particleTable[name];
        }

        GameObject pfObj = Resources.Load("Prefabs/Particles/" + name) as GameObject;

        // 만약 파일로드가 안좋으면 리턴
        if (pfObj == null)
            return null;

        GameObject go = Instantiate<GameObject>(pfObj, Vector3.zero, Quaternion.identity);

        // 만약 파티클이 안 붙어있으면 리턴
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps == null)
            return null;


        // 부모 오브젝트를 ParticleManager로 설정, 스케일값 고정
        go.transform.SetParent(transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        particleTable[name] = ps;
        return ps;
    }

	/// <summary>
	/// ParticleSystem을 재생하는 메소드
	/// </summary>
	/// <param name="name">재생할 파티클 Name 명목</param>
	/// <param name="num">재생할 파티클 개수, 입자</param>
	public void ParticleBurst(string name, int num)
    {
        // An unknown name does nothing. The effect has to be prepared first with ReadyParticle or
        // GetParticleSystem.
        if(particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = GetParticleSystem(name);
            if (findParticle != null)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 사이즈 고정시키고 재생
                findParticle.transform.localScale = Vector3.one;
                // Emit spawns particles right away without starting the system's own emission
                // loop.
                findParticle.Emit(num);
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 재생하는 메소드
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    /// <param name="pos">재생할 파티클 위치 Vector3</param>
    /// <param name="rot">재생할 파티클 회전 각도 Quaternion</param>
    /// <param name="scale">재생할 파티클 크기</param>
    public void ParticleBurst(string name, int num, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = GetParticleSystem(name);
            if (findParticle != null)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 Transform 적용 먼저 함
                findParticle.transform.position = pos;
                findParticle.transform.rotation = rot;
                findParticle.transform.localScale = scale;
                findParticle.Emit(num);
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 재생하는 메소드
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    public void ParticlePlay(string name)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = GetParticleSystem(name);
            if (findParticle != null)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 사이즈 고정시키고 재생
                findParticle.transform.localScale = Vector3.one;
                findParticle.Play();
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 재생하는 메소드
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    /// <param name="pos">재생할 파티클 위치 Vector3</param>
    /// <param name="rot">재생할 파티클 회전 각도 Quaternion</param>
    /// <param name="scale">재생할 파티클 크기</param>
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = GetParticleSystem(name);
            if (findParticle != null)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 Transform 적용 먼저 함
                findParticle.transform.position = pos;
                findParticle.transform.rotation = rot;
                findParticle.transform.localScale = scale;
                findParticle.Play();
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 재생하는 메소드
    /// </summary>
    /// <param name="name">재생할 파티클 Name 명목</param>
    /// <param name="pos">재생할 파티클 위치 Vector3</param>
    /// <param name="rot">재생할 파티클 회전 각도 Quaternion</param>
    /// <param name="scale">재생할 파티클 크기</param>
    /// <param name="parent">재생할 파티클 부모 Transform</param>
    public void ParticlePlay(string name, Vector3 pos, Quaternion rot, Vector3 scale, Transform parent)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = GetParticleSystem(name);
            if (findParticle != null)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 Transform 적용 먼저 함
                findParticle.transform.SetParent(parent, true);
                findParticle.transform.position = pos;
                findParticle.transform.rotation = rot;
                findParticle.transform.localScale = scale;
                findParticle.Play();
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 멈추는 메소드
    /// </summary>
    /// <param name="name">멈출 파티클 Name 명목</param>
    public void ParticleStop(string name)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = particleTable[name];
            // An effect that is not playing is left alone, including its parent and transform.
            if (findParticle != null && findParticle.isPlaying)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 부모 오브젝트 해제, 스케일값 고정
                findParticle.transform.SetParent(null);
                findParticle.transform.localScale = Vector3.one;
                findParticle.Stop();
            }
        }
    }

    /// <summary>
    /// ParticleSystem을 멈추는 메소드
    /// </summary>
    /// <param name="name">멈출 파티클 Name 명목</param>
    /// <param name="pos">멈출 파티클 위치 Vector3</param>
    /// <param name="rot">멈출 파티클 회전 각도 Quaternion</param>
    /// <param name="scale">멈출 파티클 크기</param>
    public void ParticleStop(string name, Vector3 pos, Quaternion rot, Vector3 scale)
    {
        if (particleTable.ContainsKey(name))
        {
            ParticleSystem findParticle = particleTable[name];
            if (findParticle != null && findParticle.isPlaying)
            {
                // 만약 비활성화 되어 있으면 재생되지 않기 때문에 활성화를 먼저 함
                if (!findParticle.gameObject.activeSelf)
                    findParticle.gameObject.SetActive(true);

                // 파티클 Transform 적용 먼저 함
                findParticle.transform.SetParent(null);
                findParticle.transform.position = pos;
                findParticle.transform.rotation = rot;
                findParticle.transform.localScale = scale;
                findParticle.Stop();
            }
        }
    }

    public void ParticleAllInActive()
    {
        foreach(KeyValuePair<string, ParticleSystem> ps in particleTable)
        {
            // Stops every cached effect, but leaves each one active and where it is; one destroyed
            // with a parent or scene is skipped.
            if (ps.Value != null)
                ps.Value.Stop();
        }
    }

    /// <summary>
    /// 미리 리소스 로드하는 메소드
    /// </summary>
    void LoadParticle()
    {
        // Preloads the common effects so the first burst does not stall on Resources.Load and
        // Instantiate.
        ReadyParticle("Smite");
        ReadyParticle("MissileExplosion");
        ReadyParticle("BlockBreak");
    }
}
