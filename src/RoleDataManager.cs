/*
 * Remembers the last player level seen and returns early when it is unchanged.
 */
using UnityEngine;

public class RoleDataManager {

    static int level;

    public static void SubmitUserData()
    {
        if (level == UserProfile.inst.Level)
            return;
        level = UserProfile.inst.Level;
    }
}
