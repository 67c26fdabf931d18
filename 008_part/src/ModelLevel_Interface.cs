/*
 * Reads and writes level lock states and the player's star count in PlayerPrefs, with keys and
 * values passed through MD5Code.Encode on write and MD5Code.Decode on read. It also tracks passed
 * levels as the count of the LevelPassId item. Panel requests are forwarded to one static
 * ModelLevel_Game_UI_Connector, which every instance shares. RegisterGame_UI_Connector must run
 * before any forwarding method is called.
 */
using UnityEngine;

public class ModelLevel_Interface {
    /// <summary>
    /// Static, so a connector registered through one instance is seen by all instances.
    /// </summary>
    private static ModelLevel_Game_UI_Connector ModelInterface;
    public ModelLevel_Game_UI_Connector  getInterface() {
        return ModelInterface;
    }

    public void RegisterGame_UI_Connector(ModelLevel_Game_UI_Connector conn) {
        ModelInterface = conn;
    }

    /*******
     * 获取当前关卡锁定状态
     *******/
    public LockState getCurBigLevelState(int bigLevelindex) {
        LockState tmpLockState = LockState.Close;
        // When no value is stored, the encoded "-1" default decodes to -1 before the cast to
        // LockState.
        tmpLockState = (LockState)(int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("BigLevelState_" + bigLevelindex), MD5Code.Encode("-1")))));
        return tmpLockState;
    }

    /***********
     * 获取星星数量信息
     ******/
    public int GetGameStars() {
        int NumStars = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("gameStars"), MD5Code.Encode("0"))));
        return NumStars;
    }

    /*******
     * 添加指定数量的星星 负数为减少星星
     ********/
    public void AddStars(int add) {

        int NumStars = GetGameStars();
        // Clamps at zero: with 3 stars, AddStars(-5) stores 0, while AddStars(2) stores 5.
        if ((add + NumStars) < 0) {
            NumStars = 0;
        } else {
            NumStars += add;
        }
        PlayerPrefs.SetString(MD5Code.Encode("gameStars"), MD5Code.Encode("" + NumStars));
    }

    public static void setCurComplevelId(int ComplevelId,int gameTYpe) {
        int curId = getCurComplevelId();
        // Only moves forward: with a current count of 10, id 12 adds 2 passes and id 10 adds 0.
        if (ComplevelId < curId) {
            return;
        }

        if (ComplevelId < 149) {
            ItemManager.instance.AddItem(ItemID.LevelPassId,ComplevelId - curId);
        }
    }

    public static int getCurComplevelId() {
        return ItemManager.instance.GetItem(ItemID.LevelPassId).Count;
    }

    public static string getCompleteKey(int type) {
        return MD5Code.Encode("ComplevelCount_" + type);
    }

    ///判断需要显示哪个xx武器可以强化升级
    public Receive_Data_structure GetCurLevelShowIndex(int type) {
        return ModelInterface.GetCurLevelShowIndex(type);
    }

    public void GameLevelOnBack() {
        ModelInterface.GameLevelOnBack();
    }

    /// <summary>
    /// 进入运营关卡关卡
    /// </summary>
    public void GameLevelDescPlay() {
        ModelInterface.GameLevelDescPlay(false);
    }

    /// <summary>
    /// 进入无尽关卡
    /// </summary>
    public void GameLevelEndLessPlay() {
        ModelInterface.GameLevelDescPlay(true);
    }

    public void BuyEndless() {
        
    }

    public void payForStars() {        
		// Random.Range with int bounds excludes the upper bound, so this overwrites the star total
		// with a value from 10 to 99.
		int rand = Random.Range(10, 100);
		PlayerPrefs.SetString(MD5Code.Encode("gameStars"), MD5Code.Encode("" + rand));
    }

    public bool IsOppoChannel {
        get {
            // True only when the SDK channel id equals one of the two literal ids below.
            string channel_id = AldeniaManager.instance.aldeniaSDK.getChannelID();
            if (channel_id == "0002275" || channel_id == "0001142") {
                return true;
            }
            return false;
        }
      
    }
}
