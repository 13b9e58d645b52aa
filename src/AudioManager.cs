/*
 * Plays pooled 3D sound effects by resource path and lets callers stop or look up a play by the
 * integer ID it returns. Each path gets its own list of up to three MyBaseAudioSource children,
 * created on demand, and each clip is loaded once through ResourcePool and cached by path.
 * UnitsAudioHelper turns config ids into paths and volumes, then calls PlayClip here. The returned
 * ID is the source's current PlayID, so StopClip and GetAudioSourceList only match a source until
 * it is reused. The pools and caches are built in Awake and cleared in OnDestroy, which also
 * resets the shared instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public struct PlayInfo
{
    public int offset;
    public int current;
    public float wait;
}
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Used by MyBaseAudioSource.Init as every pooled source's maxDistance.
    /// </summary>
    public const int MAX_DIS = 5000;
    /// <summary>
    /// Cap on sources per clip path: once a path has this many and all are playing, a new request
    /// restarts one of them instead of adding another.
    /// </summary>
    private const int SameFightingClipMaxCnt = 3;
    private Hashtable audioClip_ht;
    /// <summary>
    /// Maps a clip path to its sources; a list only grows, up to SameFightingClipMaxCnt, and no
    /// entry is removed before OnDestroy.
    /// </summary>
    private Dictionary<string, List<MyBaseAudioSource>> interruptibleAudioSourcePool;
    /// <summary>
    /// Per path, the index of the source last restarted while that path's list was full; it drives
    /// the round-robin in GetInterruptibleAudioSource.
    /// </summary>
    private Dictionary<string, int> lastPlayIndexDic;
    private Dictionary<string, MyBaseAudioSource> guiAudioSourcePool;
    private static AudioManager _instance = null;
    public static AudioManager Inst
    {
        get
        {
            // Unity's overloaded bool test treats a destroyed manager as missing, so the getter
            // searches the scene again and, if nothing is found, creates a new GameObject;
            // AddComponent runs Awake at once, so the pools exist before the instance is returned.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
                if (_instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "AudioManager";
                    _instance = go.AddComponent<AudioManager>();
                }

            }
            return _instance;
        }
    }
    void Awake()
    {
        // Re-reads the audio config, so UnitsAudioHelper's name and volume tables are reloaded and
        // its preloads issued again whenever a manager starts.
        UnitsAudioHelper.ReloadConfigData();
        audioClip_ht = new Hashtable();
        interruptibleAudioSourcePool = new Dictionary<string, List<MyBaseAudioSource>>();
        lastPlayIndexDic = new Dictionary<string, int>();
        guiAudioSourcePool = new Dictionary<string, MyBaseAudioSource>();
    }
    void OnDestroy()
    {
        // end the lifetime 
        audioClip_ht.Clear();
        audioClip_ht = null;
        foreach (List<MyBaseAudioSource> item in interruptibleAudioSourcePool.Values)
        {
            item.Clear();
        }
        interruptibleAudioSourcePool.Clear();
        interruptibleAudioSourcePool = null;
        lastPlayIndexDic.Clear();
        lastPlayIndexDic = null;
        guiAudioSourcePool.Clear();
        guiAudioSourcePool = null;

        // Clearing the static lets Inst find or create a new manager instead of returning this
        // destroyed one.
        _instance = null;
    }

    public static void KeepAnOnlyAutioListener(AudioListener theOnlyAudioListner)
    {
        // Disables every other listener in the scene; the given listener is not enabled here, and
        // a null argument disables all of them.
        AudioListener[] audioArr = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        if (audioArr != null)
        {
            for (int i = 0; i < audioArr.Length; i++)
            {
                AudioListener audioListener = audioArr[i];
                if (audioListener != null && audioListener != theOnlyAudioListner)
                {
                    audioListener.enabled = false;
                }
            }
        }
    }

    public void BindCamera(Transform _camTrans)
    {
        // Parenting makes the manager, and every pooled source under it, move with the camera; a
        // source placed at a world position keeps moving with the camera afterwards.
        this.transform.parent = _camTrans;
    }

    private AudioClip GetAudioClip(string _clipPath)
    {
        AudioClip clip = null;
        // A null load result is stored too, so a path that fails to load is not retried.
        if (this.audioClip_ht.Contains(_clipPath))
        {
            clip = (AudioClip)this.audioClip_ht[_clipPath];
        }
        else
        {

            clip = ResourcePool.inst.LoadResource(_clipPath) as AudioClip;
            this.audioClip_ht[_clipPath] = clip;
        }
        return clip;
    }
    /// <summary>
    /// 播放UI音效
    /// </summary>
    /// <param name="_clipPath"></param>
    public void PlayeGUIClip(string _clipPath)
    {
        // Shares the per-path pool with world sounds, so UI clicks count against the same
        // three-source cap; it plays at full volume at the main camera's position.
        MyBaseAudioSource audioSource = this.GetInterruptibleAudioSource(_clipPath);
        if (audioSource != null)
        {
            Vector3 pos = Camera.main.transform.position;
            audioSource.PlayClip(1.0f, pos);
        }
    }

    private MyBaseAudioSource GetGUIAudioSource(string _clipPath)
    {
        if (_clipPath == null)
            return null;
        MyBaseAudioSource source = null;
        if (!this.guiAudioSourcePool.TryGetValue(_clipPath, out source))
        {
            GameObject audioSourceObj = new GameObject();
            audioSourceObj.name = _clipPath;
            audioSourceObj.transform.parent = this.transform;
            MyBaseAudioSource audioSource = audioSourceObj.AddComponent<MyBaseAudioSource>();
            AudioClip clip = this.GetAudioClip(_clipPath);
            audioSource.Init(_clipPath, clip);
            source = audioSource;
            this.guiAudioSourcePool[_clipPath] = source;
        }
        return source;
    }
    private int PlayClipInterruptible(string _clipPath, Vector3 pos, float _volume)
    {
        // Returns -1 only when the path is null; otherwise it is the ID of whichever source was
        // started.
        MyBaseAudioSource audioSource = this.GetInterruptibleAudioSource(_clipPath);
        if (audioSource != null)
        {
            return audioSource.PlayClip(_volume, pos);
        }
        return -1;
    }

    private int PlayClipInterruptible(string _clipPath, Transform _target, float _volume)
    {
        MyBaseAudioSource audioSource = GetInterruptibleAudioSource(_clipPath);
        if (audioSource != null)
        {
            // The source copies the target's position in its Update until it is played again.
            return audioSource.PlayClip(_volume, _target);
        }
        return -1;
    }

    /// <summary>
    /// Picks the first idle source in the path's list; if none is idle and the list is below the
    /// cap, creates one named path + "_breakable"; otherwise restarts one in round-robin order.
    /// </summary>
    private MyBaseAudioSource GetInterruptibleAudioSource(string _clipPath)
    {
        if (_clipPath == null)
            return null;
        List<MyBaseAudioSource> list = null;
        if (!this.interruptibleAudioSourcePool.TryGetValue(_clipPath, out list))
        {
            list = new List<MyBaseAudioSource>();
            this.interruptibleAudioSourcePool[_clipPath] = list;
        }
        MyBaseAudioSource source = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].IsActive)
            {
                source = list[i];
                break;
            }
        }
        if (source == null)
        {
            if (list.Count < AudioManager.SameFightingClipMaxCnt)
            {
                GameObject audioSourceObj = new GameObject();
                audioSourceObj.name = _clipPath + "_breakable";
                audioSourceObj.transform.parent = this.transform;
                MyBaseAudioSource audioSource = audioSourceObj.AddComponent<MyBaseAudioSource>();
                AudioClip clip = this.GetAudioClip(_clipPath);
                audioSource.Init(_clipPath, clip);
                list.Add(audioSource);
                source = audioSource;
            }
            else
            {
                // A missing entry reads as 0, so with 3 sources the first full-list request takes
                // index 1, then 2, then 3 wraps to 0; index 0 is the last one reused in the first
                // cycle.
                int lastIndex = 0;
                lastPlayIndexDic.TryGetValue(_clipPath, out lastIndex);
                lastIndex++;
                if (lastIndex >= list.Count)
                {
                    lastIndex = 0;
                }
                lastPlayIndexDic[_clipPath] = lastIndex;
                source = list[lastIndex];
            }
        }
        return source;
    }

    public int PlayClip(string _clipPath, Vector3 _pos, float _volume)
    {
        return PlayClipInterruptible(_clipPath, _pos, _volume);
    }
    public int PlayClip(string _clipPath, Transform _target, float _volume)
    {
        return PlayClipInterruptible(_clipPath, _target, _volume);
    }
    public void StopClip(int playID)
    {
        bool isFound = false;
        foreach (List<MyBaseAudioSource> eachList in interruptibleAudioSourcePool.Values)
        {
            foreach (MyBaseAudioSource eachAudioSource in eachList)
            {
                // Only the first matching source is checked and stopped, and both loops end there.
                // IDs change on every play, so an ID whose source has since been reused matches
                // nothing and the call does nothing.
                if (eachAudioSource.PlayID == playID)
                {
                    if (eachAudioSource.IsActive)
                    {
                        eachAudioSource.Stop();
                    }
                    isFound = true;
                    break;
                }
            }
            if (isFound)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 根据播放id列表获取对应的音效源列表
    /// </summary>
    /// <param name="playIDList"></param>
    /// <returns></returns>
    public List<MyBaseAudioSource> GetAudioSourceList(List<int> playIDList)
    {
        List<MyBaseAudioSource> audioSourceList = new List<MyBaseAudioSource>();
        foreach (List<MyBaseAudioSource> eachList in interruptibleAudioSourcePool.Values)
        {
            foreach (MyBaseAudioSource eachAudioSource in eachList)
            {
                // Matches on the current PlayID, so a returned source is either still playing that
                // ID or finished but not yet reused; the list is empty when no IDs match.
                if (playIDList.Contains(eachAudioSource.PlayID))
                {
                    audioSourceList.Add(eachAudioSource);
                }
            }
        }
        return audioSourceList;
    }
}
