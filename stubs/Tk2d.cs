// Small working replacement for 2D Toolkit (tk2d): sprites, sprite animators and the tk2d camera, as the game
// calls them. There is no art: a clip is a blank placeholder named as played. A clip whose name holds "idle"
// loops; any other plays once for ClipLength seconds and then calls AnimationCompleted. Not tk2d's code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    static readonly Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();
    public string name;

    internal static tk2dSpriteAnimationClip Named(string name)
    {
        if (name == null) return null;
        if (!clips.TryGetValue(name, out tk2dSpriteAnimationClip clip)) clips[name] = clip = new tk2dSpriteAnimationClip { name = name };
        return clip;
    }
}

public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public const float ClipLength = 0.3f;
    /// <summary>The clip played from the start, as tk2d's "play automatically".</summary>
    public string defaultClipName;
    [NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    [NonSerialized] tk2dSpriteAnimationClip current;
    [NonSerialized] float clipTime;
    [NonSerialized] bool playing, paused;

    public tk2dSpriteAnimationClip DefaultClip { get { return tk2dSpriteAnimationClip.Named(defaultClipName); } }
    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }

    void Start()
    {
        if (current == null && defaultClipName != null) Play(DefaultClip);
    }

    public void Play(string name) { Play(tk2dSpriteAnimationClip.Named(name)); }
    public void Play(tk2dSpriteAnimationClip clip)
    {
        current = clip;
        clipTime = 0;
        playing = true;
        paused = false;
    }
    public void PlayFromFrame(string name, int frame) { Play(name); }
    public void Stop() { playing = false; }
    public void Pause() { paused = true; }
    public void Resume() { paused = false; }

    void Update()
    {
        if (!playing || paused || current.name.Contains("idle")) return;
        clipTime += Time.deltaTime;
        if (clipTime < ClipLength) return;
        playing = false;
        AnimationCompleted?.Invoke(this, current);
    }
}

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1f;
}
