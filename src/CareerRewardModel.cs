/*
 * Extends the reward model with two bound values for the career reward view: a collection of
 * subtask status items and a career status string. The string's setter goes through its EZData
 * property so that bindings see the change.
 */
using EZData;
using UnityEngine;


public class CareerRewardModel : RewardModel
{
    /// <summary>
    /// 生涯子任务状态.
    /// </summary>
    private readonly Collection<SubtaskStatusItem> _privateSubtaskStatus = new Collection<SubtaskStatusItem>(false);
    public Collection<SubtaskStatusItem> SubtaskStatus { get { return _privateSubtaskStatus; } }

    private readonly EZData.Property<string> _privateCareerStatusProperty = new EZData.Property<string>();
    public EZData.Property<string> CareerStatusProperty { get { return _privateCareerStatusProperty; } }
    public string CareerStatus
    {
        get { return CareerStatusProperty.GetValue(); }
        set { CareerStatusProperty.SetValue(value); }
    }
}
