/// <summary>
/// Holds one boss entry keyed by challengeTime. Init splits bossData on '_' into floats, and the
/// getters read the first value as attack and the second as blood, so the default yields 1500 and
/// 100000. Init must run first.
/// </summary>
public class PVEBossConfig
{
    public int challengeTime = 0;
    public string bossData = "1500_100000";

    public float GetAttack()
    {
        return data.Length > 0 ? data[0] : 0f;
    }

    public float GetBlood()
    {
        return data.Length > 1 ? data[1] : 0f;
    }

    private float[] data = null;

    internal void Init()
    {
        string[] ss = bossData.Split(new char[] { '_' });
        if (ss == null)
        {
            data = new float[0];
        }
        else
        {
            data = new float[ss.Length];
            for (int i = 0; i < ss.Length; i++)
            {
                data[i] = float.Parse(ss[i]);
            }
        }
    }
}
