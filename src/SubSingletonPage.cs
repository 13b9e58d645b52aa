/*
 * Gives each SubPage subclass one shared instance. inst returns the cached one, else finds one in
 * the scene, else creates a temporary GameObject carrying it. Awake caches the first instance to
 * wake; OnDestroy calls Release and clears the cache, so the next inst access searches again.
 */
using UnityEngine;
using Debug = MyDebug.Debug;

public abstract class SubSingletonPage<T> : SubPage where T : SubSingletonPage<T> {
    private static T _Instance;

    public static T inst {
      get {
        if (_Instance == null) {
          _Instance = FindObjectOfType (typeof(T)) as T;
          if (_Instance == null) {
            Debug.LogWarning ("No instance of " + typeof(T).ToString () + ", a temporary one is created.");
            _Instance = new GameObject ("A Temp Instance of " + typeof(T).ToString (), typeof(T)).GetComponent<T> ();
            if (_Instance == null)
              Debug.LogError ("Problem during the creation of " + typeof(T).ToString ());
          }
                  }
                  return _Instance;
          }
    }

    public static bool Exist(){
        // Unlike inst, this never searches or creates an instance.
        return _Instance != null;
    }

    public void Awake () {
      // Later instances do not replace the one already cached.
      if (_Instance == null) {
        _Instance = this as T;
      } 
    }

    public abstract void Release ();

    private void OnDestroy () {
      if (_Instance == null) {
        _Instance = this as T;
      } 
        // Release runs on whichever instance is cached, not always on the object being destroyed.
        _Instance.Release ();
        _Instance = (T)null;
    }
}
