/*
 * Keeps a static table of purchased buff effects keyed by BufferType and applies them to score,
 * coin and prop-duration values. SetBuffer passes a source id, rate and flat amount to that type's
 * BufferItem. Each Calc method adds the item's flat amounts, multiplies by one plus its summed
 * rates, then adds a growth-line bonus taken from the unbuffed input.
 */
using System.Collections.Generic;


/// <summary>
/// 买来的Buff，效果
/// </summary>
public class BufferManager
{
    static Dictionary<BufferType, BufferItem> items = new Dictionary<BufferType, BufferItem>();
    static BufferManager()
    {
        // Pre-fills enum values 0 through 9 inclusive, so the full ResetBuffer can index them
        // directly; other types are added on demand.
        for (int i = 0, len = 9; i <= len; ++i)
        {
            items.Add((BufferType)i, new BufferItem());
        }
    }

    /// <summary>
    /// 重置Buff
    /// </summary>
    public static void ResetBuffer()
    {
        for (int i = 0, len = 9; i <= len; ++i)
        {
            items[(BufferType)i].Reset();
        }
    }

    /// <summary>
    /// 重置单类型Buff
    /// </summary>
    public static void ResetBuffer(BufferType type)
    {
        if (!items.ContainsKey(type))
        {
            items.Add(type, new BufferItem());
        }
        items[type].Reset();
    }

    /// <summary>
    /// 设置Buff
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="id">成效来源id</param>
    /// <param name="rate">增益百分比</param>
    /// <param name="num">固定增益数值（反效果用负数传入）</param>
    public static void SetBuffer(BufferType type, int id, float rate, float num)
    {
        if (!items.ContainsKey(type))
        {
            items.Add(type, new BufferItem());
        }
        items[type].setRate(id, rate, num);
    }

    /// <summary>
    /// 根据当前的加成，计算分数
    /// </summary>
    public static float CalcScore(float gameScore)
    {
        float ret = gameScore;
        if (items.ContainsKey(BufferType.SCORE))
        {
            BufferItem item = items[BufferType.SCORE];

            // Example: score 100, flat amounts summing to 20, rates summing to 0.5 gives
            // (100+20)*1.5 = 180, then plus 100 times the growth rate, which uses the original
            // input.
            ret = CalcResult(item, true, ret);

        }

        //成长线
        ret += gameScore * GrowLineDataManager.instance.GetScoreAddRate();

        return ret;

    }

    /// <summary>
    /// 根据当前的加成，计算金币
    /// </summary>
    public static int CalcCoin(int coins)
    {
        float ret = coins;
        if (items.ContainsKey(BufferType.COIN))
        {
            BufferItem item = items[BufferType.COIN];

            ret = CalcResult(item, true, ret);

        }

        //成长线
        ret += coins * GrowLineDataManager.instance.GetCoinAddRate();

        // The cast truncates toward zero, so 10.9 coins becomes 10.
        return (int)ret;

    }

    /// <summary>
    /// 根据当前的加成，计算道具时长
    /// </summary>
    public static float CalcPropTime(float value)
    {
        float ret = value;
        if (items.ContainsKey(BufferType.PROP))
        {
            BufferItem item = items[BufferType.PROP];

            ret = CalcResult(item, true, ret);

        }

        //成长线
        ret += value * GrowLineDataManager.instance.GetItemTimeAddRate();

        return ret;

    }

    /// <summary>
    /// Sums every flat amount in item.nums (adding or subtracting), then scales by the summed
    /// item.rates; rates are fractions, so 0.5 means +50%.
    /// </summary>
    static float CalcResult(BufferItem item, bool add, float value)
    {
        float ret = value;
        //计算直接相加的数值比例
        Dictionary<int, float> dict = null;
        dict = item.nums;
        using (Dictionary<int, float>.KeyCollection.Enumerator e = dict.Keys.GetEnumerator())
        {
            while (e.MoveNext())
            {
                if (add)
                    ret += dict[e.Current];
                else
                    ret -= dict[e.Current];
            }
        }

        //特殊加成，效果计算
        dict = item.rates;
        float specAddRate = 0;
        using (Dictionary<int, float>.KeyCollection.Enumerator e = dict.Keys.GetEnumerator())
        {
            while (e.MoveNext())
            {
                specAddRate += dict[e.Current];
            }
        }

        if (add)
        {
            ret *= (1 + specAddRate);
        }
        else
        {
            // When subtracting, a summed rate of 1 or more would give a zero or negative
            // multiplier, so the result is held at 0.
            if (specAddRate >= 1)
                return 0;
            ret *= (1 - specAddRate);
        }


        return ret;
    }


}
