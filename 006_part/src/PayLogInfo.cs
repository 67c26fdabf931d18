/*
 * Holds the fields of one payment log record; copy returns a new instance with each field taken
 * from the given one.
 */
using UnityEngine;

public class PayLogInfo
{
    public int type;
    public int itemId;
    public int level;
    public int pos;
    public int time;
    public string extra = "";
    public PayPos path;

    public static PayLogInfo copy(PayLogInfo obj)
    {
        return new PayLogInfo { type = obj.type, itemId = obj.itemId, level = obj.level, pos = obj.pos, time = obj.time, extra = obj.extra, path = obj.path };
    }
}
