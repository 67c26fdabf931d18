/*
 * Shows a nickname panel that fills its input with a random name from a built-in list, lets the
 * player reroll it, and saves the chosen name online. Show opens the panel and gives a bool
 * callback to the last-awakened instance. Closing, declining the network prompt, or a successful
 * save each call that callback once and then clear it. A confirm first checks connectivity; when
 * offline it opens a networking prompt, whose answer either retries the confirm or reports false.
 * When the SDK reports that the nickname update succeeded, the name is copied into the shared
 * first-name store and the panel hides.
 */
using UnityEngine;

public class UIRegisteredTwoYears : MonoBehaviour
{
    /// <summary>
    /// Key passed to UIManager for both showing and hiding, so both calls address the same panel.
    /// </summary>
    public const string c_name = "Online_registered_Panel";

    /// <summary>
    /// The input's label text is where random names are written, and confirm reads the same text to
    /// send and save it.
    /// </summary>
    public UIInput m_input;
    /// <summary>
    /// Each read picks a new index with integer Random.Range, whose upper bound is excluded: with a
    /// list of n names the index runs from 0 to n-1. Two reads can return different names, so read
    /// it once per use.
    /// </summary>
    string m_randomName
    {
        get
        {
            return m_stringDefaultName[UnityEngine.Random.Range(0, m_stringDefaultName.Length)];
        }
    }

    /// <summary>
    /// Forwards to UIDataSever.s_firstName, so the saved nickname is held in that static store
    /// rather than in this panel, and it stays there after the panel hides.
    /// </summary>
    public static string s_firstName
    {
        get { return UIDataSever.s_firstName; }
        set { UIDataSever.s_firstName = value; }
    }

    /// <summary>
    /// 当前实例
    /// </summary>
    static UIRegisteredTwoYears instance;
    /// <summary>
    /// Show reaches the panel only through this static, so an awakened instance must exist by the
    /// time init is called; if more than one copy awakes, the last one is used.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 回调
    /// </summary>
    CallBack_Void_B m_callback;


    /// <summary>
    /// Opens the panel by name, then hands the callback to the instance and fills in a fresh random
    /// name. The callback later receives true after a successful save, or false when the player
    /// closes the panel or declines the network prompt.
    /// </summary>
    public static void Show(CallBack_Void_B callback) 
    {
        UIManager.instance.ShowPanel(c_name);
        instance.init(callback);
    }

    /// <summary>
    /// Overwrites any stored callback without calling it, so only the caller of the latest Show is
    /// notified.
    /// </summary>
    void init(CallBack_Void_B callback)
    {
        m_callback = callback;
        Refresh();
    }

    /// <summary>
    /// Writes straight into the label text, which is the value that confirm later validates and
    /// sends.
    /// </summary>
    void Refresh() 
    {
        m_input.label.text = m_randomName;
    }

    /// <summary>
    /// Reports false and clears the callback, so a later close or save cannot report a second time.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name,false);
        if (m_callback != null)
        {
            m_callback(false);
            // Cleared after the call so each Show gets exactly one report.
            m_callback = null;
        }
    }

    /// <summary>
    /// Confirm has two paths. Offline, it defers to a networking prompt and returns. Online, it
    /// checks the label text and asks the SDK to update the nickname, and the result arrives in
    /// OnSureCallBack.
    /// </summary>
    public void OnClickSure()
    {
        if (!AldeniaManager.instance.aldeniaSDK.IsHaveInternet)
        {
            // The prompt's answer decides the next step. True reruns OnClickSure, which checks
            // connectivity again and can show the prompt again, so the player can keep retrying
            // until online. False reports failure to the caller and clears the callback, but this
            // panel stays shown.
            CallBack_Void_B callback = (isOK) =>
            {
                if (isOK)
                {
                    OnClickSure();
                }
                else
                {
                    if (m_callback != null)
                    {
                        m_callback(false);
                        m_callback = null;
                    }
                }
            };

            // Returns right after showing the prompt; the nickname request is only sent on a later
            // pass through OnClickSure while online.
            UINetworkingTwoYears.Show(callback);
            return;
        }
        else
        {
            // Only null or empty text is rejected, so whitespace-only text still reaches the SDK.
            // The alert says the nickname cannot be empty.
            if (string.IsNullOrEmpty(m_input.label.text))
            {
                UIManager.instance.showAlertTip("昵称不能为空!");
                return;
            }
            // Sends the current label text as the new nickname, with an empty second argument; the
            // SDK reports success or failure through OnSureCallBack.
            AldeniaManager.instance.aldeniaSDK.UpdateNickName(m_input.label.text, "", OnSureCallBack);
        }
    }

    /// <summary>
    /// Acts only on success: it stores the label text as s_firstName, hides the panel and reports
    /// true once. On failure nothing happens, so the panel stays open with the callback still
    /// pending, and the player can retry or close. The name stored is whatever the label holds when
    /// the result arrives.
    /// </summary>
    void OnSureCallBack(bool isOk)
    {
        if (isOk)
        {
            s_firstName = m_input.label.text;
            UIManager.instance.HidePanel(c_name,false);
            if (m_callback != null)
            {
                m_callback(true);
                m_callback = null;
            }
        }
    }


    /// <summary>
    /// Reroll button. Picks are independent, so the new name can repeat the current one.
    /// </summary>
    public void OnClickRandom()
    {
        Refresh();
    }

    #region data

    /// <summary>
    /// Pool of suggested names. Every entry can be picked, and its Length is the exclusive upper
    /// bound passed to Random.Range.
    /// </summary>
    string[] m_stringDefaultName = new string[]
    {
            "施端丽",
            "司新雨",
            "陶如波",
            "咎庄雅",
            "裘采绿",
            "公冶新美",
            "邴逸馨",
            "凤易绿",
            "燕语柳",
            "饶语诗",
            "俞娴静",
            "韶罗绮",
            "百里春雁",
            "终安娜",
            "隆诗蕊",
            "麻采文",
            "房玲玲",
            "何冰旋",
            "堵杰秀",
            "俟梧桐",
            "娄童童",
            "湛淑篮",
            "洪紫安",
            "邹芷卉",
            "西门嘉音",
            "鲁山柏",
            "都瑶岑",
            "阳佟琇莹",
            "缑亢瑶瑾",
            "晋楚仙媛",
            "裴雅寒",
            "融奥雅",
            "郭尔风",
            "尉迟闳丽",
            "暴馨香",
            "公思雅",
            "牧盼晴",
            "红窈莹",
            "解佩珍",
            "马代真",
            "麴诗文",
            "穆秋柏",
            "傅银河",
            "闫法曼凝",
            "有琴晓畅",
            "霍家欣",
            "刘琳怡",
            "别吉月",
            "丰含娇",
            "蒯淑贤",
            "莫笑天",
            "马痴旋",
            "夏凝云",
            "堵娟秀",
            "濮阳冰旋",
            "奚颐然",
            "訾冬卉",
            "仇涵雁",
            "养含秀",
            "甘贝莉",
            "茅忆安",
            "沃燕妮",
            "项念双",
            "施听露",
            "伍莺韵",
            "宓元瑶",
            "晁紫易",
            "慎葛菲",
            "奚梦琪",
            "聂洛灵",
            "鲁凡双",
            "汲聪睿",
            "宦醉易",
            "弓玉琲",
            "容芳洲",
            "邵米雪",
            "俞恨寒",
            "国恨之",
            "师韶美",
            "管兰英",
            "荣浩丽",
            "路绮梅",
            "程婉容",
            "熊天荷",
            "江新巧",
            "西门颖娟",
            "钟雁风",
            "姚凝心",
            "宗政靖巧",
            "牧向珊",
            "郝半凡",
            "马如霜",
            "左翠岚",
            "权冷亦",
            "蔚正思",
            "鱼紫丝",
            "邵惠然",
            "羊平绿",
            "何晓楠",
            "裘海冬",
            "秦盼儿",
            "干言文",
            "戴雨琴",
            "闻人春雨",
            "闻雪漫",
            "谈安妮",
            "危之山",
            "后凝天",
            "公良羡丽",
            "詹雨灵",
            "阳佟秀英",
            "红雁菱",
            "广琳瑜",
            "储嘉丽",
            "融盼旋",
            "桓恨瑶",
            "詹蓉城",
            "皮柔静",
            "计秀艳",
            "萧茹婧",
            "饶希慕",
            "闾丘梦云",
            "卓冰彤",
            "贾浩岚",
            "邓雅娴",
            "酆麦冬",
            "荣仪芳",
            "倪诗云",
            "尚曼青",
            "钮笑卉",
            "濮春翠",
            "束洁静",
            "左谷丝",
            "都恨桃",
            "詹夜云",
            "卜颀秀",
            "支向萍",
            "庚又莲",
            "盛嘉惠",
            "殳吉帆",
            "澹台碧琴",
            "伍寒梦",
            "阮文思",
            "伏依柔",
            "唐淳美",
            "井忻欢",
            "倪怡月",
            "武凝芙",
            "师平凡",
            "安丝琦",
            "井饮香",
            "满凝丝",
            "程隽雅",
            "秋静慧",
            "巩云飞",
            "马静丹",
            "许敏丽",
            "弘寄凡",
            "乐香馨",
            "明友梅",
            "濮丝微",
            "平香梅",
            "沃妙芙",
            "全淑华",
            "颛孙吟怀",
            "鲍平莹",
            "秋婉清",
            "杨含之",
            "傅彦芝",
            "季曼荷",
            "吉冰海",
            "钟离含香",
            "蔚白易",
            "太叔书桃",
            "郁凌旋",
            "令狐雨萌",
            "褚冰枫",
            "龚弘丽",
            "巢乐松",
            "崔涵柳",
            "聂娟丽",
            "璩雅云",
            "阮秋珊",
            "桑恨之",
            "赵映安",
            "幸觅风",
            "扈敏丽",
            "阳佟语诗",
            "霍悦人",
            "牛司辰",
            "有琴柔谨",
            "贺灵珊",
            "步丹溪",
            "林孤岚",
            "夔夏月",
            "景韶阳",
            "利忆翠",
            "权彤彤",
            "涂钦谷蓝",
            "詹梓琬",
            "匡婷玉",
            "薄依玉",
            "能幼南",
            "阳佟菲菲",
            "谷粱融雪",
            "居陶宜",
            "郤瑜英",
            "刁梦华",
            "东方施然",
            "全筠心",
            "穆安莲",
            "项婵娟",
            "蓟冬萱",
            "龚水芸",
            "东门梅青",
            "鱼梦玉",
            "熊淑雅",
            "萧沛珊",
            "解素昕",
            "刁凝蕊",
            "白觅珍",
            "陶晓楠",
            "戴芮欢",
            "端木沛萍",
            "方雨灵",
            "高悦畅",
            "齐幻翠",
            "卢安卉",
            "顾梦婷",
            "宰雅萍",
            "左凡桃",
            "凤又夏",
            "葛雅素",
            "卞茹薇",
            "费紫夏",
            "汝鄢姝艳",
            "柴贞芳",
            "陈幻桃",
            "麴梧桐",
            "寿雅柔",
            "秦悦来",
            "刁吉玉",
            "樊源源",
            "幸若灵",
            "寿倩雪",
            "终冷荷",
            "宣寻真",
            "颛孙云亭",
            "蔡尔琴",
            "施琴韵",
            "微生鑫蕾",
            "慎问梅",
            "公西悦宜",
            "暨元槐",
            "东秀慧",
            "卫含双",
            "端木雍雅",
            "栾芷珊",
            "蒲孤兰",
            "赫连怜菡",
            "寿又莲",
            "元乐瑶",
            "柴忆翠",
            "松珊珊",
            "向谷玉",
            "郗尔柳",
            "郏雪珍",
            "轩辕清霁",
            "刁丹扬",
            "戎从云",
            "游清韵",
            "公羊湛恩",
            "利半雪",
            "扈笑妍",
            "姜小萱",
            "须笑南",
            "司嘉宝",
            "国玄素",
            "缪念云",
            "郎沛萍",
            "麻萦怀",
            "简采春",
            "谷粱忆翠",
            "劳依白",
            "索萧曼",
            "石傲芙",
            "晁雁易",
            "呼延凝琴",
            "欧阳妙菱",
            "龚凡桃",
            "充佳雨",
            "终熙柔",
            "郑雅阳",
            "鱼含文",
            "管梦蕾",
            "景淳美",
            "全瑜璟",
            "於春兰",
            "廖幻柏",
            "墨哈山柳",
            "郝小凝",
            "潘小珍",
            "国虹星",
            "隆子怡",
            "燕代萱",
            "贡香娣",
            "申屠如波",
            "仲可佳",
            "景思宸",
            "茹野云",
            "贾怡宁",
            "叶紫蕙",
            "蒯好洁",
            "古晓蓝",
            "项茹云",
            "沙曼丽",
            "虞访云",
            "贾初瑶",
            "邱念珍",
            "衡雪翎",
            "年爱嫔然",
            "夔彗云",
            "羊舌世敏",
            "杜绮菱",
            "连碧巧",
            "宫尔蓉",
            "鲁优瑗",
            "廖紫萱",
            "麴彤彤",
            "袁筠溪",
            "蓬尔雅",
            "韶玄清",
            "殴梦松",
            "咎觅双",
            "江津童",
            "叶依瑶",
            "卫兰馨",
            "满雅爱",
            "扈柔怀",
            "钭华楚",
            "居依风",
            "邵琼思",
            "邴尔丝",
            "任思洁",
            "祖希蓝",
            "衡蕴秀",
            "方以菱",
            "古融雪",
            "唐聪慧",
            "俟千萍",
            "仲孙沈靖",
            "终悠雅",
            "左悠奕",
            "连暮雨",
            "经芮欣",
            "燕石蕾",
            "费翠柔",
            "咸笑槐",
            "何南珍",
            "庚曼凝",
            "阎凝荷",
            "吕幻灵",
            "蓬雅萍",
            "莫楚洁",
            "慎姝好",
            "戈婷美",
            "仰令慧",
            "余代双",
            "蔡清漪",
            "屈幼珊",
            "郜濡霈",
            "雍明艳",
            "支冰烟",
            "闵痴春",
            "亓官思萱",
            "公西秀兰",
            "江音景",
            "高颐真",
            "边淑贞",
            "谢芮安",
            "贾云溪",
            "乐小夏",
            "柯惜萱",
            "訾晶灵",
            "山孟夏",
            "昌慧英",
            "米攸然",
            "闻问丝",
            "巩正思",
            "万绮梅",
            "和文倩",
            "戎雪融",
            "寇怀蕊",
            "殷丰雅",
            "元子怡",
            "公初瑶",
            "艾秋双",
            "阚山彤",
            "屈翠芙",
            "尉迟端雅",
            "管心菱",
            "束雨旋",
            "阚凌香",
            "明秀华",
            "郑夜天",
            "晋楚书语",
            "阚靖荷",
            "咸清芬",
            "阮天慧",
            "仲孙亦绿",
            "巫谷丝",
            "诸琼英",
            "闻紫寒",
            "缪静安",
            "伏优瑗",
            "汲思默",
            "荀忆柏",
            "荣诗怀",
            "危秋柔",
            "栾雨雪",
            "邢翠梅",
            "衡芸芸",
            "鲁新美",
            "胥宁乐",
            "甘云心",
            "苗飞荷",
            "仲孙凝珍",
            "尹竹悦",
            "明白秋",
            "闾丘韶仪",
            "通妙菱",
            "姜怜容",
            "边芮优",
            "纪曼卉",
            "车书仪",
            "贾三春",
            "闫法笑珊",
            "宦如仪",
            "融绿夏",
            "边傲南",
            "狄叶春",
            "幸曼容",
            "刘丹亦",
            "轩辕雨寒",
            "璩淑穆",
            "微生苹飘",
            "百里未央",
            "墨哈灵枫",
            "吴友琴",
            "别珠星",
            "麴饮月",
            "后雪巧",
            "秦哲思",
            "子车锦欣",
            "澹台凌香",
            "倪笑白",
            "童佳楠",
            "轩辕芷若",
            "司空绮琴",
            "终叶农",
            "佘佴佳美",
            "凤映之",
            "薄静淑",
            "雍淑穆",
            "徐璇子",
            "吉思溪",
            "厉丹琴",
            "居姝好",
            "濮阳海瑛",
            "牧问夏",
            "龙梦菡",
            "崔彤云",
            "鲁如仪",
            "车忆远",
            "焦叶舞",
            "符娅静",
            "郗丹南",
            "储雁枫",
            "巫马香蝶",
            "韶雅洁",
            "巩南霜",
            "殷姗玫",
            "长孙寻芳",
            "褚梓倩",
            "苗怀慕",
            "徐倩语",
            "宦雪曼",
            "郤晓畅",
            "麴千亦",
            "逄柔谨",
            "韩笛韵",
            "仇妍丽",
            "应曼丽",
            "罗柔淑",
            "梁丘含巧",
            "红俏丽",
            "阙痴梦",
            "华晓星",
            "雷访旋",
            "廖雁菡",
            "干碧灵",
            "郭恨蝶",
            "殷珑玲",
            "桂清奇",
            "辛雁蓉",
            "邢安静",
            "翟琛丽",
            "堵梦菡",
            "明芳荃",
            "师听露",
            "柯白亦",
            "惠贝莉",
            "葛清奇",
            "姜欣畅",
            "须芝宇",
            "戚迎荷",
            "鱼姿琦",
            "浦微澜",
            "燕韶仪",
            "黄子怡",
            "亓官思菱",
            "逄妍歌",
            "慎芳泽",
            "苗忻乐",
            "令狐语薇",
            "田悠素",
            "东郭思娜",
            "华嘉宝",
            "钟离梦月",
            "东方映雪",
            "有琴洋然",
            "晋楚冰冰",
            "简尔丝",
            "荀子童",
            "鞠茗雪",
            "晋楚幼怡",
            "金南春",
            "东门巧荷",
            "拓拔绮艳",
            "彭丁辰",
            "钟离慕悦",
            "郜文静",
            "匡天薇",
            "甘凡梦",
            "穆子楠",
            "蓝芊丽",
            "终梓欣",
            "翁梦槐",
            "寿清悦",
            "居雅唱",
            "蓝小蕊",
            "申梓瑶",
            "年爱晔晔",
            "邓一南",
            "羊心香",
            "万沛菡",
            "游曲文",
            "平文瑶",
            "胡傲丝",
            "濮阳悠素",
            "娄碧琳",
            "郏言文",
            "西门仙韵",
            "子车音华",
            "陈语芙",
            "宿乐荷",
            "鱼文思",
            "葛亦凝",
            "邓仙韵",
            "佘佴思美",
            "路淑华",
            "岳帅紫杉",
            "勾妙意",
            "谢忆柏",
            "艾灵波",
            "慕容梦寒",
            "鲁春翠",
            "曾谷蕊",
            "井恨寒",
            "樊语诗",
            "沃兰若",
            "韦瑞媛",
            "查文姝",
            "扶友易",
            "裘韶容",
            "艾元槐",
            "钟离梦婷",
            "公羊凌瑶",
            "蒲蕊珠",
            "彭子怡",
            "闻怡悦",
            "涂钦梦竹",
            "隆贞韵",
            "朱桦琳",
            "连盼夏",
            "虞彦露",
            "长孙灵寒",
            "宇文融雪",
            "栾芳泽",
            "毋娴婉",
            "半支烟",
            "逍遥",
            "小虫",
            "我爱小薇",
            "佳佳的老公",
            "打飞机呀",
            "打飞机喽",
            "qingfeng",
            "jflde",
            "q10000001",
            "伤自尊了",
            "我爱碧",
            "胡丫丫",
            "温柔宝贝",
            "哇卡卡",
            "mingshan",
            "caonima",
            "冰儿",
            "BOSS",
            "蓝胖",
            "feiji",
            "我爱美女团长",
            "shaonian",
            "花落何方",
            "林风",
            "jj1000",
            "1000000001",
            "无聊找老婆",
            "shifu",
            "dabuchuzi",
            "玩家007",
            "zhiyuan",
            "00尼玛",
            "魔法骑士"
    };
    #endregion

}
