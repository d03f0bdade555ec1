/// <summary>
/// Match-wide flags: pause, and the bonuses chosen before a match.
/// </summary>
public class GlobalMgr : SingletonNoMono<GlobalMgr>
{
    //暂停
    public bool pPause { get; set; }
    //开局+5人
    public bool pIsAddPeople { get; set; }
    //加速道具
    public bool pIsSpeedUp { get; set; }
    //无敌伞道具
    public bool pIsSuper { get; set; }
    //护盾道具
    public bool pIsShield { get; set; }
}
