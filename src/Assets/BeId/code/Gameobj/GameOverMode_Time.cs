/*
 * Ends the game after a fixed number of seconds through a System.Timers.Timer, whose Elapsed event
 * runs on a thread-pool thread, not Unity's main thread. totalTime keeps the end moment in whole
 * seconds, taken from DateTime ticks, so getLeftTime can count down to it.
 */
using System;
using System.Timers;

/*	GameOverMode_Time 时间游戏结束模式
	
	游戏时间模式 设定一个游戏长度 ， 时间到时 游戏自动结束， 
	具体赢家判断 交由类继承外部实现

*/

public class GameOverMode_Time : GameOverMode
{
	
	#region 变量声明
    protected long totalTime;
	private Timer timer;
	#endregion

	#region 初始/状态
	public GameOverMode_Time(PlayerGroup pGroup,long t) 
	{
		SetGamePlayerGroup(pGroup);
		timeSpan(t);	
	}
	
	public void timeSpan(long fightTime) 
	{	
        DateTime now = DateTime.Now;
        // Zero or negative lengths fall back to 600 seconds; once totalTime is set, later calls
        // start no new timer.
        if (fightTime <= 0)
            fightTime = 600;
        if (totalTime == 0)
        {
            totalTime = now.Ticks/10000000 + fightTime;
            timer = new Timer(fightTime * 1000);
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Start();	
        }
	}

	private void timer_Elapsed(Object sender, ElapsedEventArgs e) 
	{
		UnityEngine.Debug.Log("Come to Time Over !");
		timer.Stop();
		timer.Close();
		GameOver();
    }
    #endregion

	#region GM开启

	public override float getLeftTime()
	{
        DateTime now = DateTime.Now;
        return (totalTime - now.Ticks / 10000000);		
	}
	#endregion
}
