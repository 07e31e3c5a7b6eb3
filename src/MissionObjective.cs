/*
 * A data object holding an objective's description and completion flag. SetComplete only changes
 * the flag, while ObjectiveComplete also notifies the GameManager.
 */
using UnityEngine;

public class MissionObjective
{
    private string m_description;
    private bool m_isComplete;

    public MissionObjective(string desc, bool status)
    {
        m_description = desc;
        m_isComplete = status;
    }

    public string GetDescription() { return m_description; }
    public bool IsComplete() { return m_isComplete; }
    public void SetDescription(string desc) { m_description = desc; }
    public void SetComplete(bool status) { m_isComplete = status; }

    public void ObjectiveComplete()
    {
        m_isComplete = true;
        // The flag is set before the notification, so the GameManager sees this objective as
        // complete.
        Singleton<GameManager>.Instance.OnObjectiveComplete();
    }
}
