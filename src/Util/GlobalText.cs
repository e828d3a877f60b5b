/*
 * Central table of the game's Chinese UI text: static fields and getters that screens read, often
 * passing them to string.Format to fill the numbered placeholders. Every getter picks between two
 * variants by reading PGIAPManager.sharedInstance, either its MobileType (3 gets a version with
 * the price highlighted) or its Declaration (1 swaps purchase wording and greys colours). Because
 * these are properties, the choice is made on every read, not when the class loads. A change in
 * the manager's values therefore shows up the next time a label is built. Bracketed six-digit hex
 * codes closed by [-] are colour markup embedded in the text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏中用到的文字
/// </summary>
public class GlobalText
{
    /// <summary>
    /// Maps a quest type key to its goal template. Kill, Escape, Survive and Boss wrap {0} in fixed
    /// wording, while Defense, Money and Endless are a bare {0}, so the caller's own argument is
    /// shown unchanged; for example string.Format(QuestText["Kill"], 30) yields the line asking the
    /// player to kill 30 zombies. Indexing with a key not listed here throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> QuestText = new Dictionary<string, string>()
    {
        {"Escape", "前进{0}米!"},
        {"Survive","存活{0}秒!"},
        {"Defense","{0}"},
        {"Boss","击杀{0}!"},
        {"Money","{0}"},
        {"Endless","{0}"},
        {"Kill","击杀{0}只僵尸!"}
    };

    //提示语句
    public static string[] TipsText = new string[]
    {
        "关卡又失败了？何不去武器商店购买新武器？",
        "留心观察僵尸的类型，然后选择合适的武器对付它们。",
        "机枪和步枪攻击Boss时有额外伤害，对其它僵尸也有不错的伤害。",
        "霰弹枪适合攻击普通僵尸和大型的僵尸，但对护甲僵尸的伤害有限。",
        "木棒和刀能攻击范围内所有的僵尸，而且它们没有弹药的限制。",
        "火箭筒能造成范围性杀伤，并且能对大型的僵尸造成致命打击。",
        "激光枪可以通过弹射攻击多名敌人，而且能有效地减速敌人。",
        "狙击枪能对直线上所有敌人造成伤害，这使得护甲僵尸的护甲毫无作用。",
        "为喜爱的武器升级吧！这能大幅提升它的性能。",
        "你有尝试新角色吗？那些属性和天赋俱佳的角色在战斗中有更大优势。",
        "在逃离模式使用速度快的角色能更轻松地摆脱僵尸的包围。",
        "生命值和护甲越高，你在生存模式中越能存活下来。",
        "角色拥有不同的天赋技能和得意武器，活用它们来取得战斗优势吧！",
        "角色升级不仅能增加属性，还可能使角色的天赋技能和得意武器发生变化！",
        "按住攻击键可以连续攻击！",
        "同时按住摇杆和攻击键可以一边移动一边进行持续攻击！",
        "战斗并不意味着一直向前，一边后退一边攻击会让你更安全。",
        "试试把僵尸引到油桶边，然后打爆油桶！",
        "有些敌人正在做梦呢，请悄悄地走过去，别打扰它们。",
        "有些关卡的地面上会有箭头，它会指引你避开大部分僵尸。",
        "贪婪是原罪。关卡中有些金币是敌人的诱饵！",
        "有些时候你需要一直跑，千万别停下来。",
        "时刻关注着Boss的举动，以便躲开它们的技能",
        "关卡失败并不可怕，可怕的是没有从中得到启示。",
        "被僵尸包围确实很糟糕，更糟糕的是，你毫不抵抗地就认输了。",
        "记得时常查看你的成就和每日任务，它们会给予你丰厚的奖励。",
        "不要因为游戏失败而不开心，出去散散心吧，一切都会好的。"
    };

    //购买武器解锁Tip
    public static string UnlockWeaponTip = "解锁：第[ffe400]{0}[-]章,[ffe400]{1}[-]\n花费[ffe400]{2}{3}[-]立即获取!";

    /// <summary>
    /// {0} is the price in yuan and {1} the gold amount. This getter reads sharedInstance without
    /// the null check the later getters use, so the IAP manager must already exist when it is read.
    /// </summary>
    public static string Not_Enough_Golds
    {
        get
        {

            // MobileType 3 is the only value that gets the variant with the price padded by spaces
            // and coloured yellow; any other value takes the plain one.
            if (PGIAPManager.sharedInstance.MobileType == 3)
            {
                return "当前金币不足，是否花费 [ffff00]{0}[-] 元购买{1}金币?";
            }
            else
            {
                return "当前金币不足，是否花费{0}元购买{1}金币?";
            }
        }
    }
    /// <summary>
    /// Same two-variant rule, precondition and placeholder order as Not_Enough_Golds, for gems
    /// instead of gold.
    /// </summary>
    public static string Not_Enough_Gems
    {
        get
        {

            if (PGIAPManager.sharedInstance.MobileType == 3)
            {
                return "当前钻石不足，是否花费 [ffff00]{0}[-] 元购买{1}钻石?";
            }
            else
            {
                return "当前钻石不足，是否花费{0}元购买{1}钻石?";
            }
        }
    }


    //货币
    public static string GoldString = "金币";
    public static string GemString = "钻石";

    //武器相关
    public static string FavoriteWeaponText = "使用[00d2ff]{1}[-]时提高[ff5400]{0}[-]伤害";

    //点击打开礼包图标提示TEXT
    public static string DailyAwardsTitle = "第{0}天";

    public static string DialogTitleTip = "提示";

    public static string Purchase_Success = "购买成功";
    public static string Purchase_Fail = "购买失败";
    public static string Please_Try_Again = "真遗憾，您的购买失败了，何不再试一次？";

    /// <summary>
    /// This getter and the next four share one test: a live manager with Declaration equal to 1
    /// gets neutral wording (confirm, upgrade, obtain, claim now, one-tap max level) instead of the
    /// buy wording.
    /// </summary>
    public static string GouMaiQueding
    {
        get
        {
            // The null check must come first; && stops before Declaration is read, so a missing
            // manager falls back to the buy text instead of throwing.
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "确定";
            }
            else
            {
                return "购买";
            }
        }
    }

    public static string GouMaiShengji
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "升级";
            }
            else
            {

                return "购买";
            }
        }
    }

    public static string GouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "获得";
            }
            else
            {
                return "购买";
            }
        }
    }

    public static string LijiGouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "立即领取";
            }
            else
            {
                return "立即购买";
            }
        }
    }

    public static string OneKey
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "一键满级";
            }
            else
            {
                return "购买满级";
            }
        }
    }

    public static string New_Hero_Selected = "新角色已使用！";
    public static string New_Weapon_Buy = "武器购买成功！快装备上吧！";
    public static string New_Weapon_Equiped = "新武器已装备！";
    public static string New_Weapon_Unlocked = "有新武器解锁，去商店看看吧!";
    public static string New_Hero_Unlocked = "有新角色解锁，去商店看看吧!";
    public static string Receive_Success = "领取成功";
    /// <summary>
    /// Price label, with {0} as an amount in yuan.
    /// </summary>
    public static string BuyPrice = "{0}元";
    /// <summary>
    /// Discount label in the Chinese convention, where a {0} of 8 means paying 80% of the price.
    /// </summary>
    public static string BuyOffSet = "{0}折";


    /// <summary>
    /// Greyed at 0.4 per channel (about 102 of 255) when Declaration is 1, opaque white otherwise;
    /// a null manager also gives white.
    /// </summary>
    public static Color TipColor
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
               return new Color(0.4f, 0.4f, 0.4f, 1f);
            }
            else
            {
                return new Color(1, 1, 1, 1f);
            }
        }
    }


    /// <summary>
    /// Same rule as TipColor, with a slightly lighter grey of 0.44 per channel.
    /// </summary>
    public static Color UpgradeColor
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.Declaration == 1)
            {
                return new Color(0.44f, 0.44f, 0.44f, 1f);
            }
            else
            {
                return new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// 碎片文字
    /// </summary>
    public static string HeroFragmentName = "DNA";

    /// <summary>
    /// 碎片文字
    /// </summary>
    public static string WeaponFragmentName = "部件";

    /// <summary>
    /// 通用通用
    /// </summary>
    public static string Congratulations_Success_Receive = "恭喜您成功领取";

    /// <summary>
    /// 急速通缉
    /// </summary>
    public static string TJL = "急速通缉";

    /// <summary>
    /// 兑换
    /// </summary>
    public static string DuiHuan = "兑换";
    /// <summary>
    /// 获得
    /// </summary>
    public static string Huode = "获得";
    /// <summary>
    /// 升级
    /// </summary>
    public static string ShengJi = "升级";
    /// <summary>
    /// 立即获得
    /// </summary>
    public static string LijiHuode = "立即获得";
    /// <summary>
    /// 立即领取
    /// </summary>
    public static string LijiLingqu = "立即领取";
    
        /// <summary>
    /// 领取
    /// </summary>
    public static string Lingqu = "领取";
    /// <summary>
    /// 已拥有
    /// </summary>
    public static string YongYou = "已拥有";

    /// <summary>
    /// 构建
    /// </summary>
    public static string GouJian = "构建";
    /// <summary>
    /// 立即
    /// </summary>
    public static string Liji = "立即";
    /// <summary>
    /// 确定
    /// </summary>
    public static string Queding = "确定";
    /// <summary>
    /// 立即构建
    /// </summary>
    public static string LijiGouJian = "立即构建";
    /// <summary>
    /// 免费
    /// </summary>
    public static string FREE = "免费";
    /// <summary>
    /// 抽取
    /// </summary>
    public static string Chouqu = "抽取";
    /// <summary>
    /// 您还缺{0}个DNA来构建角色,您可以通过以下方式获得
    /// </summary>
    public static string DNABuildText = "您还缺[ffd200]{0}[-]个DNA来构建角色\n您可以通过[ffd200]以下方式[-]获得";
    /// <summary>
    /// 第{0}章 {1}难度{2}
    /// </summary>
    public static string DNABuildTJLText = "[通缉令][ffd200]第{0}章 {1}[-]难度{2}";
    /// <summary>
    /// 第{0}章 {1}
    /// </summary>
    public static string DNABuildMapText = "[关 卡][ffd200]第{0}章 {1}[-]";
    /// <summary>
    /// 第{0}章 {1}战后翻牌获得
    /// </summary>
    public static string DNABuildEndSlotText = "[ffd200]第{0}章 {1}[-]战后翻牌获得";
    /// <summary>
    /// 抽奖可获得
    /// </summary>
    public static string DNABuildSlotText = "[ffd200]抽奖[-]可获得";
    /// <summary>
    /// 您可以立即构建！
    /// </summary>
    public static string DNABuildFullText = "您可以立即构建！";
    /// <summary>
    /// 是否将多余DNA兑换为：{0}金币
    /// </summary>
    public static string DNADUIHUAN = "是否将多余[ffd200]DNA[-]兑换为：[ffd200]{0}[-]金币";
    /// <summary>
    /// 需要获得部件才能解锁武器,您可以通过以下方式获得
    /// </summary>
    public static string WeaponBuildText = "需要获得[ffd200]部件[-]才能解锁武器\n您可以通过[ffd200]以下方式[-]获得";
    /// <summary>
    /// 第{0}章
    /// </summary>
    public static string TJLTitle = "第{0}章";
    /// <summary>
    /// 概率获得
    /// </summary>
    public static string FragmentGET1 = "概率获得";
    /// <summary>
    /// 没有掉落
    /// </summary>
    public static string FragmentGET2 = "没有掉落";
    /// <summary>
    /// 解锁条件：收集{0}颗星星
    /// </summary>
    public static string TJLLockTip = "解锁条件：收集[ffd200]{0}[-]颗星星";
    /// <summary>
    /// 官方客服电话：
    /// </summary>
    public static string TousuText1 = "官方客服电话：[ffd200]400-000-0000[-]";
    /// <summary>
    /// 官方客服QQ：
    /// </summary>
    public static string TousuText2 = "官方客服QQ：[ffd200]100000000[-]";
    /// <summary>
    /// 官方唯一投诉热线.
    /// </summary>
    public static string TousuText3 = "官方唯一投诉热线.";
    /// <summary>
    /// 上述字样需要单独提亮，其他正常字体
    /// </summary>
    public static string TousuText4 = "[ffd200]7X24[-]小时为您服务！";
    //杀100个僵尸
    public static string TargetKill = "[ffd200]目标:[-]还需消灭[ffd200]{0}[-]个僵尸";
    //生存300秒
    public static string TargetSurvive = "[ffd200]目标:[-]还需生存[ffd200]{0}[-]秒";
    //前进
    public static string TargetEscape = "[ffd200]目标:[-]还需前进[ffd200]{0}[-]米";
    //击杀急速通缉名单
    public static string TargetTJL = "[ffd200]目标:[-]击杀[ffd200]{0}[-]";
    //击杀3个boss
    public static string TargetBoss = "[ffd200]目标:[-]还需击杀[ffd200]{0}[-]个Boss";

    /// <summary>
    /// Starter pack confirmation with the price in {0}. It switches on MobileType like
    /// Not_Enough_Golds but guards against a null manager, which falls back to the plain text.
    /// </summary>
    public static string XinshouText
    {
        get
        {
            if (PGIAPManager.sharedInstance != null&&PGIAPManager.sharedInstance.MobileType == 3)
            {
                return "新手礼包仅需 [ffff00]{0}[-] 元，确认购买？";
            }
            else
            {
                return "新手礼包仅需{0}元，确认购买？";
            }
            }
        }

        /// <summary>
        /// The price and the bonus gold are written into the text rather than passed as
        /// placeholders. This string needs no Format call, and the text must be edited here if the
        /// offer changes.
        /// </summary>
        public static string OneKeyText
        {
        get
        {
            if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.MobileType == 3)
            {
                return "一键满级仅需 [ffff00]15[-] 元，确认购买？赠送1000金币！";
            }
            else
            {
                return "一键满级仅需15元，确认购买？赠送1000金币！";
            }
        }
    }
}
