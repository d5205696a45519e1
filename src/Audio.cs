using UnityEngine;

/// <summary>
/// AudioManager 의 사운드 맵 항목: 클립, 볼륨, 재생 우선순위
/// </summary>
public class Audio
{
    public AudioClip clip;
    public float volume = 1f;
    // 1 은 sfxSource, 2 는 sfxSource2 로 재생
    public int priority;
}
