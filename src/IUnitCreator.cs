/*
 * Base for the unit creators. Each subclass builds a GameObject from a UnitPos, and the shared
 * helpers register the result in the game's friend or enemy list and attach a looping fly sound.
 */
using UnityEngine;
abstract public class IUnitCreator
{
    public abstract GameObject CreateUnit(UnitPos unitPos);

    #region protected function
    protected void AddToList(GameObject obj, Camps camp, UnitManager unitManager)
    {
        // Any camp other than the player's counts as enemy; the else branch covers every remaining
        // case.
        if (camp != MonoSingleton<GameInfo>.inst.camp)
        {
            obj.tag = "Enemy";
            MonoSingleton<GameInfo>.inst.enemyUnitMangerList.Add(unitManager);
        }
        else if (camp == MonoSingleton<GameInfo>.inst.camp)
        {
            obj.tag = "Friend";
            MonoSingleton<GameInfo>.inst.friendUnitMangerList.Add(unitManager);
        }
    }

    protected AudioSource AddFlySound(GameObject plane)
    {
        AudioSource source = plane.AddComponent<AudioSource>();
        source.maxDistance = 1000;
        source.minDistance = 300;
        source.clip = UnitsAudioHelper.GetAudioClip("PlaneFlySound");
        source.volume = UnitsAudioHelper.GetAudioVolume("PlaneFlySound");
        source.playOnAwake = false;
        source.loop = true;
        // Custom rolloff applies the source's curve between the 300 minimum and 1000 maximum
        // distances set above.
        source.rolloffMode = AudioRolloffMode.Custom;

        if (!MonoSingleton<LocalSettingManager>.inst.SoundOn)
            source.mute = true;

        plane.AddComponent<AudioSourceExtend>();

        return source;
    }
    #endregion
}
