/*
 * Holds the labels of one player's result row. Awake blanks every assigned label and hides the
 * score title, so nothing shows until the labels are filled in.
 */
using UnityEngine;

public class warGUIPlayerInf : MonoBehaviour {
    public UILabel m_nameLabel;
    public UILabel m_scoresLabel;
    public UILabel m_killLabel;
    public UILabel m_SaveLabel;
    public UILabel m_DeadlLabel;
    public UILabel m_MorphLabel;
    public UILabel m_HelpLabel;

    public warGUIPlayerResult m_playerResult;

    public GameObject bg;
    public GameObject ScoreTitle;

    private void Awake()
    {
        setNull(m_nameLabel);
        setNull(m_scoresLabel);
        setNull(m_killLabel);
        setNull(m_SaveLabel);
        setNull(m_DeadlLabel);
        setNull(m_MorphLabel);
        setNull(m_HelpLabel);

        if (ScoreTitle)
        {
            ScoreTitle.SetActive(false);
        }
    }
    /// <summary>
    /// Unassigned labels are skipped, so any of the seven label fields may be left empty in the
    /// prefab.
    /// </summary>
    void setNull(UILabel Label)
    {
        if (Label != null)
        {
            Label.text = string.Empty;
        }
    }
}
