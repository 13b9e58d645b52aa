/*
 * Switches which child missile model is shown. SetMissileModel activates only the entry whose
 * GameObject name matches the missile name (none if nothing matches), and MissileModelVisible
 * toggles just that remembered entry.
 */
using UnityEngine;

public class MissileModelManager : MonoBehaviour
{

    public GameObject[] missileModels = new GameObject[7];
    private string currentMissileName;

    public void SetMissileModel(string missileName)
    {
        currentMissileName = missileName;
        for (int i = 0; i < missileModels.Length; i++)
        {
            if (missileModels[i].name == missileName)
            {
                missileModels[i].SetActive(true);
            }
            else
            {
                missileModels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Stops at the first name match, so when names repeat only the earliest entry is toggled.
    /// </summary>
    public bool MissileModelVisible
    {
        set
        {
            for (int i = 0; i < missileModels.Length; i++)
            {
                if (missileModels[i].name == currentMissileName)
                {
                    missileModels[i].SetActive(value);
                    break;
                }
            }
        }
    }
}
