/*
 * The odds of the mystery box of the old result screen (UIBox). The boxes collected pick a tier:
 * the first tier whose BoxNumberopen bound is not below the count. BoxOpenRate[box, tier, goods]
 * is the weight (out of 100, drawn with 1..100) of each of the 16 goods for each of the two boxes
 * opened: 0 nothing, 1-5 coins (50, 100, 200, 500, 1000), 6-15 one or two of five tools.
 */
public class BoxOpenRateMsg
{
    private static BoxOpenRateMsg _instance;
    public static BoxOpenRateMsg instance
    {
        get
        {
            if (_instance == null)
                _instance = new BoxOpenRateMsg();
            return _instance;
        }
    }

    public int[] BoxNumberopen = new int[] { 1, 3, 6, int.MaxValue };

    public int[,,] BoxOpenRate = new int[,,] {
        {
            { 0, 31, 30, 20, 10, 5, 2, 1, 1, 0, 1, 0, 0, 0, 0, 0 },
            { 0, 20, 25, 25, 15, 6, 3, 2, 2, 1, 1, 0, 1, 0, 0, 0 },
            { 0, 10, 20, 25, 20, 10, 4, 2, 3, 1, 2, 1, 1, 1, 1, 0 },
            { 0, 5, 10, 20, 25, 15, 5, 3, 4, 2, 3, 2, 2, 1, 2, 2 },
        },
        {
            { 0, 41, 30, 15, 5, 2, 3, 1, 1, 0, 1, 0, 1, 0, 1, 0 },
            { 0, 30, 25, 20, 8, 4, 4, 2, 2, 1, 2, 1, 1, 0, 1, 0 },
            { 0, 20, 20, 20, 12, 8, 5, 3, 3, 2, 2, 2, 1, 1, 1, 1 },
            { 0, 10, 15, 20, 15, 12, 6, 4, 4, 3, 3, 2, 2, 2, 2, 1 },
        },
    };
}
