/// <summary>
/// Plain data record: type, count, item id, flag, button and description texts, sprite name and
/// prefab path.
/// </summary>
public class Receive_Data_structure
{

    public int type;
    public int count;
    public string cur_BtnText;
    public string cur_percentDesc;
    public string Cur_describe;
    public string Cur_SpriteName;
    public string Cur_prefabPath;
    public int itemId;
    public bool flag;
}
