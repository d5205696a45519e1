// Stand-in for the Supersonic rewarded video SDK: every video is watched to the end.
using System;
using UnityEngine;

public sealed class Supersonic
{
    public static Supersonic Agent { get; } = new Supersonic();
    internal bool initialised;

    public void start() { Debug.Log("supersonic start"); }
    public bool isRewardedVideoAvailable() { return initialised; }
    public void onPause() { Debug.Log("supersonic pause"); }
    public void onResume() { Debug.Log("supersonic resume"); }

    public void initRewardedVideo(string appKey, string userId)
    {
        initialised = true;
        Debug.Log("supersonic init rewarded video");
        SupersonicEvents.RaiseInit();
    }

    public void showRewardedVideo()
    {
        Debug.Log("supersonic show rewarded video");
        SupersonicEvents.RaisePlay();
    }
}

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent, onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent;
    public static event Action onVideoStartEvent, onVideoEndEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;

    internal static void RaiseInit()
    {
        onRewardedVideoInitSuccessEvent?.Invoke();
        onVideoAvailabilityChangedEvent?.Invoke(true);
    }

    internal static void RaisePlay()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onVideoStartEvent?.Invoke();
        onVideoEndEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new SupersonicPlacement());
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    // Removes all handlers and forgets the initialisation.
    internal static void HostReset()
    {
        onRewardedVideoInitSuccessEvent = onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = null;
        onVideoStartEvent = onVideoEndEvent = null;
        onRewardedVideoInitFailEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onVideoAvailabilityChangedEvent = null;
        Supersonic.Agent.initialised = false;
    }
}

public sealed class SupersonicError
{
    readonly int code;
    readonly string description;

    public SupersonicError(int code, string description) { this.code = code; this.description = description; }
    public int getCode() { return code; }
    public string getDescription() { return description; }
}

public sealed class SupersonicPlacement
{
}
