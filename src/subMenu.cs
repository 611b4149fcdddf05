/*
 * Tracks one screen's horizontal slide: state 1 means sliding in or shown, -1 means sliding out,
 * and 0 means hidden. open places the screen a full width off one side, and close starts it at ±1
 * so fly can push it outward until it passes the screen edge.
 */
using UnityEngine;
using System;

[Serializable]
public class subMenu
{
    private int activeState = 0;
    private float xPosition = 0;
    private int sound = 0;
    
    public subMenu(int state)
    {
        activeState = state;
    }
    
    public virtual void Update()
    {
        if (this.isActive())
            fly(10);
    }
    
    public virtual bool isActive()
    {
        return activeState != 0;
    }
    
    public virtual int position()
    {
        return Mathf.RoundToInt(xPosition);
    }
    
    public virtual void open(int side)
    {
        activeState = 1;
        if (side > 0)
            xPosition = Screen.width;
        if (side < 0)
            xPosition = -Screen.width;
    }
    
    public virtual void close(int side)
    {
        activeState = -1;
        if (side > 0)
        {
            xPosition = 1;
            sound = -1;
        }
        if (side < 0)
        {
            xPosition = -1;
            sound = 1;
        }
    }
    
    
    /// <summary>
    /// Each call closes speed × deltaTime of the remaining gap; for example, speed 10 at 0.016 s
    /// keeps 84% of the offset. It returns the close sound code once, then clears it.
    /// </summary>
    public virtual int fly(float transitionSpeed)
    {
        if (activeState > 0)
            xPosition *= (1 - transitionSpeed * Time.deltaTime / Time.timeScale);
        else if (activeState < 0)
        {
            if (xPosition > 0)
                xPosition += (Screen.width*1.2F - xPosition) * transitionSpeed * Time.deltaTime / Time.timeScale;
            if (xPosition < 0)
                xPosition += (-Screen.width*1.2F - xPosition) * transitionSpeed * Time.deltaTime / Time.timeScale;
            if (xPosition < -Screen.width)
                activeState = 0;
            if (xPosition > Screen.width)
                activeState = 0;
        }
        int returnSound = sound;
        sound = 0;
        
        return returnSound;
    }
    
    public virtual bool idle()
    {
        return Mathf.Abs(xPosition) < 1;
    }
}
