/*
 * Wraps one AudioSource, built in Init for a single clip, that plays either at a fixed point or
 * following a Transform, and gives each play a fresh random ID. Init must run before PlayClip,
 * IsActive or Stop, since they use the AudioSource it creates.
 */
using System;
using UnityEngine;

public class MyBaseAudioSource : MonoBehaviour
{
    public AudioSource audioSource;
    private AudioClip clip;
    private Transform target;
    private Transform myTransform;
    private int playID;

    void Awake()
    {
        myTransform = this.transform;
    }

    public bool IsActive
    {
        get
        {
            // Active only while playing, so a finished source counts as free in AudioManager's
            // pool.
            return audioSource.isPlaying;
        }
    }

    public int PlayID
    {
        get
        {
            return playID;
        }
    }

    void Update()
    {
        // A destroyed target compares equal to null in Unity, so following simply stops.
        if (null != target)
        {
            myTransform.position = target.position;
        }
    }
    public void Init(string _clipPath, AudioClip _clip)
    {
        clip = _clip;
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.clip = clip;
        audioSource.rolloffMode = AudioRolloffMode.Custom;
        audioSource.minDistance = 0f;
        audioSource.maxDistance = AudioManager.MAX_DIS;
        RefreshPlayID();

    }
    public int PlayClip(float _volume, Vector3 _pos)
    {
        // Clears any follow target so a reused source stays at the given point.
        target = null;
        this.transform.position = _pos;
        audioSource.volume = _volume;
        audioSource.playOnAwake = false;
        audioSource.Play();
        RefreshPlayID();
        return playID;
    }

    public int PlayClip(float _volume, Transform _target)
    {
        target = _target;
        audioSource.volume = _volume;
        audioSource.playOnAwake = false;
        audioSource.Play();
        RefreshPlayID();
        return playID;
    }
    public void Stop()
    {
        audioSource.Stop();
    }

    private void RefreshPlayID()
    {
        // Random.Range with ints excludes the upper bound, so IDs fall between 1 and
        // Int32.MaxValue - 2 and are never -1, the value callers get when nothing plays.
        playID = UnityEngine.Random.Range(1, Int32.MaxValue - 1);
    }

    private string GetClipName(string _clipPath)
    {
        int index = _clipPath.LastIndexOf('/');
        return _clipPath.Substring(index + 1);
    }
}
