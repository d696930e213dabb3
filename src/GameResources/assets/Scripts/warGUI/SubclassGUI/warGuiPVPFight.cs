/*
 * Runs the PvP start countdown panel. SetTimeTick shows the sprite for the given second and
 * restarts its animation, but only before the fight starts. StartFight runs once: it hides the
 * label and tick and shows the start object. After 0.8 seconds it hides the panel and turns on the
 * fight sight of warGUITcMobile.
 */
using UnityEngine;

public class warGuiPVPFight : MonoBehaviour 
{
    public GameObject gameStart;
    public GameObject gameLabel;
    public Animation tickAni;
    public UISprite tick;
    public string[] spriteNames;
    private static warGuiPVPFight inst;
    private bool started = false;

    public static warGuiPVPFight Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
    }

    public void SetPanelVisble(bool visble)
    {
        this.gameObject.SetActive(visble);
    }

    public void SetTimeTick(int value)
    {
        if (this.started)
        {
            return;
        }

        // Accepts only 1..spriteNames.Length; for example, value 3 with five names shows
        // spriteNames[2].
        if (this.spriteNames != null
            && value > 0
            && this.spriteNames.Length >= value)
        {
            if (this.tick)
            {
                this.tick.spriteName = this.spriteNames[value-1];
                this.tick.enabled = true;
            }

            if (this.tickAni)
            {
                this.tickAni.Stop();
                this.tickAni.Play();
            }
        }
    }

    public void StartFight()
    {
        if (started)
        {
            return;
        }

        started = true;
        // Drops any pending Invoke of StartFight; any later direct call also returns early through
        // started.
        CancelInvoke("StartFight");
        this.gameLabel.SetActive(false);
        if(this.tick)
        {
            this.tick.enabled = false;
        }

        this.gameStart.SetActive(true);
        Invoke("HideThePanel", 0.8f);
    }

    private void HideThePanel()
    {
        CancelInvoke("HideThePanel");
        this.gameObject.SetActive(false);
        if (warGUITcMobile.InStance)
        {
            warGUITcMobile.InStance.SetFightSight(true);
        }
    }
}
