/*
 * Holds the player's per-run statistics. Some values live in plain private fields. Several
 * counters are stored only as strings made by MD5Code.Encode and are turned back into numbers or
 * booleans on every read. Coins, distance, hearts, items, lost enemies and enemy kills are read
 * and written through GameDataManager slots, and the coloured stone counts go through
 * GameConfig.gameInterface. ResetAttribute returns everything to its start value, and
 * UpdateAttribute must run once per frame to refill energy.
 */
using UnityEngine;

public class PlayerAttribute
{
    #region private field
    private int armor;
    /// <summary>
    /// Kept within 0 to 100 by the Energy setter.
    /// </summary>
    private float energy;
    #endregion

    #region core attribute
    private bool colorCrystal;
    private int revivable;
    /// <summary>
    /// Holds MD5Code.Encode output; it is read through Multiplier, which parses the decoded text as
    /// an int.
    /// </summary>
    private string multiplier;
    #endregion

    #region setup attribute
    /// <summary>
    /// Seconds left until the next energy point; UpdateAttribute counts it down and restarts it at
    /// 1.
    /// </summary>
    private float energyRecoverTime;
    #endregion

    /// <summary>
    /// Increase attribute name
    /// 赠送属性名称
    /// </summary>
    #region increase attribute name
    /// <summary>
    /// Seem as currency increase
    /// 等同于货币的增加项
    /// </summary>
    private string comboCount;
    private string maxComboCount;
    private string wolfCount;
    private string shiguiCount;
    private string shuguaiCount;
    private string flyEnemyCount;
    private string killBossCount;
    private string pickUpEquip;
    /// <summary>
    /// Seem as item increase
    /// 等同于消耗品的增加项
    /// </summary>
    private string scrollGreenCount;
    private string scrollBlueCount;
    private string scrollPurpleCount;
    private string collectPropCount;
    private string maxStoneCount;
    #endregion

    /// <summary>
    /// Track attribute
    /// 追踪属性
    /// </summary>
    #region track attribute
    private float realDistance;
    private float maxRealDistance;
    #endregion

    /// <summary>
    /// Wave defend attribute
    /// 波段防守属性
    /// </summary>
    #region wave defend attribute
    private int waveDefendCount;
    private float waveDefendProgress;
    #endregion

    #region chase attribute
    private int chaseCount;
    #endregion

    /// <summary>
    /// Sets start values for a new run: energy 100 and multiplier 1. Each other encoded counter it
    /// assigns is set to 0, as are the coin, distance, item and lost-enemy slots. It then calls
    /// GameDataManager.ResetInGame before clearing the tracking and wave values. The encoded
    /// counters are assigned through their properties, so each field ends up holding encoded text.
    /// </summary>
    public void ResetAttribute()
    {
        energy                         = 100;
        CurCoin                        = 0;
        CurDistance                    = 0;
        chaseCount                     = 0;
		energyRecoverTime		       = 1;
        
        revivable                      = 0;
        colorCrystal                   = false;
        Multiplier                     = 1;
        ComboCount                     = 0;
        MaxComboCount                  = 0;
        WolfCount                      = 0;
        ShiguiCount                    = 0;
        ShuguaiCount                   = 0;
        FlyEnemyCount                  = 0;
        KillBossCount                  = 0;
        PickUpEquip                    = false;
        ScrollGreenCount               = 0;
        ScrollBlueCount                = 0;
        ScrollPurpleCount              = 0;
        CollectItemCount               = 0;
        CollectPropCount               = 0;
        LostEnemy                      = 0;

        GameDataManager.ResetInGame();
        
        realDistance                   = 0;
        maxRealDistance                = 0;
        waveDefendCount                = 0;
        waveDefendProgress             = 0;
    }
	
	public void UpdateAttribute()
	{
		// Refills one point per second of frame time. At 60 frames per second the timer drops
		// below zero after about 61 frames, energy rises by 1 and the timer restarts at 1, so any
		// overshoot below zero is dropped.
		energyRecoverTime -= Time.deltaTime;
		if (energyRecoverTime < 0)
		{
			Energy += 1;
			energyRecoverTime = 1;
		}
	}

    public int Armor
    {
        get {
            return armor;
        }
        set {
            armor = value;
        }
    }

    public float Energy
    {
        get {
            return energy;
        }
        set {
            // Every write is clamped, including the += 1 from UpdateAttribute: values below 0
            // become 0 and values above 100 become 100.
            energy = Mathf.Clamp(value, 0, 100);
        }
    }

    public int CurCoin
    {
        get {
            // Coins have no local copy; reading and writing go straight to the currency slot.
            return GameDataManager.getVali(G_DataType.TYPE_CURRENCY, false);
        }
        set {
            GameDataManager.setVal(G_DataType.TYPE_CURRENCY, value);
        }
    }

    public void AddCoin(int coin)
    {
        // Adds to the currency slot in one call instead of a read followed by a write through
        // CurCoin.
        GameDataManager.addVal(G_DataType.TYPE_CURRENCY, coin);
    }

    public float CurDistance
    {
        get {
            return GameDataManager.getValf(G_DataType.TYPE_METREAGE, false);
        }
        set {
            GameDataManager.setVal(G_DataType.TYPE_METREAGE, value);
        }
    }

    public void AddDistance(float dis)
    {
        GameDataManager.addVal(G_DataType.TYPE_METREAGE, dis);
    }

    public bool ColorCrystal
    {
        get {
            return colorCrystal;
        }
        set {
            colorCrystal = value;
        }
    }
	
    public int Revivable
    {
        get {
            return revivable;
        }
        set {
            revivable = value;
        }
    }

    public int Multiplier
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(multiplier)));
        }
        set {
            // value + "" turns the int into its decimal text, for example 5 into "5", before it is
            // encoded.
            multiplier = MD5Code.Encode(value + "");
        }
    }

    public void SetKillEnemyCount(LevelEnemyAttribute.EnemyType enemyType, int value)
    {
        // The slot index is the enum's numeric value minus one, so a type with value 1 uses slot 0
        // and a type with value 3 uses slot 2.
        GameDataManager.setVal(G_DataType.TYPE_ENEMY, (int)enemyType-1, value);
    }

    public int GetKillEnemyCount(LevelEnemyAttribute.EnemyType enemyType)
    {
        return GameDataManager.getVali(G_DataType.TYPE_ENEMY, (int)enemyType-1);
    }

    public void AddEnemyCount(LevelEnemyAttribute.EnemyType enemyType, int value)
    {
        if (enemyType == LevelEnemyAttribute.EnemyType.Type_Enemy_Stone)
        {
            // This only logs; the count is still added below for this type.
            Debug.LogError("stone");
        }
        GameDataManager.addVal(G_DataType.TYPE_ENEMY, (int)enemyType-1, value);
    }

    public int ChaseCount
    {
        get {
            return chaseCount;
        }
        set {
            chaseCount = value;
        }
    }

    /// <summary>
    /// Stored the same way as Multiplier. The other int counters through MaxStoneCount follow the
    /// same read and write pattern.
    /// </summary>
    public int ComboCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(comboCount)));
        }
        set {
            comboCount = MD5Code.Encode(value + "");
        }
    }

    public int MaxComboCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(maxComboCount)));
        }
        set {
            maxComboCount = MD5Code.Encode(value + "");
        }
    }

    public int WolfCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(wolfCount)));
        }
        set {
            wolfCount = MD5Code.Encode(value + "");
        }
    }

    public int ShiguiCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(shiguiCount)));
        }
        set {
            shiguiCount = MD5Code.Encode(value + "");
        }
    }

    public int ShuguaiCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(shuguaiCount)));
        }
        set {
            shuguaiCount = MD5Code.Encode(value + "");
        }
    }

    public int FlyEnemyCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(flyEnemyCount)));
        }
        set {
            flyEnemyCount = MD5Code.Encode(value + "");
        }
    }

    public int KillBossCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(killBossCount)));
        }
        set {
            killBossCount = MD5Code.Encode(value + "");
        }
    }

    public bool PickUpEquip
    {
        get {
            // Parsed with Boolean.Parse; the setter stores the encoding of value + "", which for a
            // bool is "True" or "False".
            return System.Boolean.Parse(MD5Code.Decode(GetMD5CodeStr(pickUpEquip)));
        }
        set {
            pickUpEquip = MD5Code.Encode(value + "");
        }
    }

    /// <summary>
    /// Read-only: this class never writes the heart maximum.
    /// </summary>
    public int MaxHp
    {
        get {
            return GameDataManager.getVali(G_DataType.TYPE_MAXHEART, false);
        }
    }

    public int CurHp
    {
        get {
            return GameDataManager.getVali(G_DataType.TYPE_HEART, false);
        }
        set {
            GameDataManager.setVal(G_DataType.TYPE_HEART, value);
        }
    }

    /// <summary>
    /// now , red use card , green use heart , blue use marker , cyan use button , yellow use cooker;
    /// 原:红色为攻击 , 绿色为生命 , 蓝色为马克笔 , 青色为按键 , 暂时没用的可以随便填。
    /// </summary>
    public int RedStoneCount
    {
        get {
            return GameConfig.gameInterface.GetPlayerCurrency(RuneType.Red_Rune);
        }
        set {
            // Assigning forwards the value to AddPlayerCurrency, while reading uses
            // GetPlayerCurrency. The getter and setter therefore go through different interface
            // methods for the same rune type, and the four stone properties below work the same
            // way.
            GameConfig.gameInterface.AddPlayerCurrency(RuneType.Red_Rune , value);
        }
    }

    public int GreenStoneCount
    {
        get {
            return GameConfig.gameInterface.GetPlayerCurrency(RuneType.Green_Rune);
        }
        set {
            GameConfig.gameInterface.AddPlayerCurrency(RuneType.Green_Rune , value);
        }
    }

    public int BlueStoneCount
    {
        get {
            return GameConfig.gameInterface.GetPlayerCurrency(RuneType.Blue_Rune);
        }
        set {
            GameConfig.gameInterface.AddPlayerCurrency(RuneType.Blue_Rune , value);
        }
    }

    public int CyanStoneCount
    {
        get {
            return GameConfig.gameInterface.GetPlayerCurrency(RuneType.Cyan_Blue_Rune);
        }
        set {
            GameConfig.gameInterface.AddPlayerCurrency(RuneType.Cyan_Blue_Rune , value);
        }
    }

    public int YellowStoneCount
    {
        get {
            return GameConfig.gameInterface.GetPlayerCurrency(RuneType.Yellow_Rune);
        }
        set {
            GameConfig.gameInterface.AddPlayerCurrency(RuneType.Yellow_Rune , value);
        }
    }

    public int ScrollGreenCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(scrollGreenCount)));
        }
        set {
            scrollGreenCount = MD5Code.Encode(value + "");
        }
    }

    public int ScrollBlueCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(scrollBlueCount)));
        }
        set {
            scrollBlueCount = MD5Code.Encode(value + "");
        }
    }

    public int ScrollPurpleCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(scrollPurpleCount)));
        }
        set {
            scrollPurpleCount = MD5Code.Encode(value + "");
        }
    }

    public int CollectItemCount
    {
        get {
            return GameDataManager.getVali(G_DataType.TYPE_ITEM, false);
        }
        set {
            GameDataManager.setVal(G_DataType.TYPE_ITEM, value);
        }
    }

    public void AddItemCount(int value)
    {
        GameDataManager.addVal(G_DataType.TYPE_ITEM, value);
    }

    public int LastTime
    {
        set
        {
            // Write-only: this class never reads the performance slot.
            GameDataManager.setVal(G_DataType.TYPE_PERFORMANCE, value);
        }
    }

    public int CollectPropCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(collectPropCount)));
        }
        set {
            collectPropCount = MD5Code.Encode(value + "");
        }
    }

    public int MaxStoneCount
    {
        get {
            return System.Int32.Parse(MD5Code.Decode(GetMD5CodeStr(maxStoneCount)));
        }
        set {
            maxStoneCount = MD5Code.Encode(value + "");
        }
    }

    public int LostEnemy
    {
        get
        { 
            // Like coins, lost enemies live only in the GameDataManager slot, and AddLostEnemy
            // adds to it without a read.
            return GameDataManager.getVali(G_DataType.TYPE_LOST, false);
        }
        set
        {
            GameDataManager.setVal(G_DataType.TYPE_LOST, value);
        }
    }

    public void AddLostEnemy(int value)
    {
        GameDataManager.addVal(G_DataType.TYPE_LOST, value);
    }

    private string GetMD5CodeStr(string str)
    {
        // Returns MD5Code.Encode("0") for a null or empty field. That is the same text a setter
        // stores for 0, so each int getter reads a never-assigned counter as 0.
        return str == null || str.Equals("") ? MD5Code.Encode("0") : str;
    }

    /// <summary>
    /// These tracking and wave values are plain fields. ResetAttribute clears them to 0, and they
    /// do not go through GameDataManager.
    /// </summary>
    public float RealDistance
    {
        get
        {
            return realDistance;
        }
        set
        {
            realDistance = value;
        }
    }

    public float MaxRealDistance
    {
        get
        {
            return maxRealDistance;
        }
        set
        {
            maxRealDistance = value;
        }
    }

    public int WaveDefendCount
    {
        get
        {
            return waveDefendCount;
        }
        set
        {
            waveDefendCount = value;
        }
    }

    public float WaveDefendProgress
    {
        get
        {
            return waveDefendProgress;
        }
        set
        {
            waveDefendProgress = value;
        }
    }
}
