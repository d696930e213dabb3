/*
 * Drives a UISlider and its label as either a timer bar or a progress bar. timeingAdd shows the
 * object and tweens the sprite fill on the slider object over tempTime. It then raises
 * GuiTimeSwitch(true) and hides the object. SetGuardHPProgress mirrors guard HP into the bar and
 * triggers the game-over check once HP reaches zero.
 */
using UnityEngine;

public class schedule : MonoBehaviour
{
    public UISlider _SliderBar;
    public UILabel fillValue;
    
    public delegate void guiTimeSwitch(bool obOff);
    public event guiTimeSwitch GuiTimeSwitch;

    public void timeingAdd( float tempTime ,float form, float to )
    {
        gameObject.SetActive(true);
        TweenFlot.Begin(_SliderBar.gameObject, tempTime, form, to);
        Invoke("TimeingEnd", tempTime);
    }

    void TimeingEnd()
    {
        if (GuiTimeSwitch != null)
        {
            GuiTimeSwitch(true);
        }
        gameObject.SetActive(false);
    }

    bool isOver = false;

    public void SetGuardHPProgress(int value, int addPer ,int allHP)
    {
        if (warGUIcentre.Instance)
        {
            warGUIcentre.Instance.SetWatchmenHp(value, allHP);
        }
        // Negative HP is clamped to zero for the label and slider after the raw value has gone to
        // warGUIcentre.
        if (value < 0) 
            value = 0;
        HpLabelShow(value, allHP);
        if (allHP > 0)
        {
            _SliderBar.sliderValue = (float)value / (float)allHP;
        }
    }

    public void HpLabelShow(int curValue, int MaxValue)
    {
        fillValue.text = curValue.ToString();
        // isOver latches, so CheckGameOver fires once per component however many later updates
        // report zero.
        if (curValue <= 0 && !isOver)
        {
            isOver = true;
            MonsterSpawn.GetDefaultInstance().CheckGameOver();
        }
    }
    
    public void SetProgress(float value)
    {
        _SliderBar.sliderValue = value;
        if (fillValue)
        {
            // A fraction shows as a whole percent, e.g. 0.456 shows 45.
            fillValue.text = string.Empty + (int)(value * 100);
        }
    }
    public void SetProgress(int numerator, int denominator)
    {
        _SliderBar.sliderValue = (float)numerator/(float)denominator;
        if (fillValue)
        {
            fillValue.text = string.Empty +numerator+"/"+ denominator ;
        }
    }
}
