/**
 * 敌人死亡侦听器
 * **/
public interface IEnemyDeadListener
{
    /// <summary>
    /// Called with no arguments when a listener is notified of a death.
    /// </summary>
    void callback();

}
