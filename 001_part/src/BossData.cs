public enum BossAttackSide
{
    左边,
    右边,
}
public enum BossPveType
{
    STATE_STAND = 0,     //近战站立
    STATE_STAND2,        //远程站立

    STATE_QTE1START,     //QTE1动画开始
    STATE_QTE1SUCCESS,   //QTE1动画播放完成且成功
    STATE_QTE1FAIL,      //QTE1动画播放完成且失败

    STATE_QTE2START,     //QTE2动画开始
    STATE_QTE2SUCCESS,   //QTE2动画播放完成且成功
    STATE_QTE2FAIL,      //QTE2动画播放完成且失败

    STATE_HURT,          //受伤
    STATE_SKILLATTACK,   //被技能击中
    STATE_DEAD,          //死亡
    STATE_LAUGH         //发怒
}
