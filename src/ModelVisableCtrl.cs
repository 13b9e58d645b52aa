/*
 * On Awake, the object stays active only if the current game mode from BeforeGameInfo is in
 * displayInGameModes, or only if it is absent when invert is set; a null or empty list hides it
 * unless invert is set.
 */
using UnityEngine;

public class ModelVisableCtrl : MonoBehaviour {
    [SerializeField]
    GameModes[] displayInGameModes;
    [SerializeField]
    bool invert;

    void Awake()
    {
        bool visable = false;

        if (displayInGameModes != null)
        {
            foreach (GameModes displayInGameMode in displayInGameModes)
            {
                if (displayInGameMode == MonoSingleton<BeforeGameInfo>.inst.GameMode)
                {
                    visable = true;
                    break;
                }
            }
        }
        if (invert)
        {
            visable = !visable;
        }
        this.gameObject.SetActive(visable);
    }
}
