/*
 * These are row types for DataInstance<T>. It matches each header name of the file to a public
 * field of the same name, so a field must be spelled exactly as its column. Columns absent from a
 * file leave the field at its default. Only int, List<int> and string fields are parsed.
 * StrDictionary looks up a text row and formats it with arguments.
 */
using System.Collections.Generic;
using Shark;

// Rows of the game's data tables; DataInstance<T> fills them from Tables/.

public class Tab_ContinuousGiftBags
{
    public int Id;
    public int RMBID;
    public int Type;
    public int ImportantItemId;
    public int ImportantItemNum;
    public int DisplayType;
    public List<int> FakeObjIDList;
    public string Texture;
    public int Combat;
    public List<int> StrDicIDList;
    public List<int> AttrIdList;
    public List<int> AttrValueList;
    public List<int> ItemIdList;
    public List<int> ItemNumList;
}

public class Tab_RMB
{
    public int ID;
    public string Name;
    public int Price;
    public int MDId;
    public int RefreshType;
    public int LimitValue;
    public int ShopId;
    public string PlatformProductId;
}

public class Tab_SkillEx
{
    public int Id;
    public string Name;
    public string Icon;
}

public class Tab_CharModel
{
    public int Id;
    public string ResPath;
}

/// <summary>
/// This type has no id field, so GetDataById keys its rows by whatever column the file puts first.
/// </summary>
public class Tab_TimeLimitBag
{
    public int OpenType;
    public int OpenServerDay;
}

public class Tab_TaoZhuangBase
{
    public int ID;
    public string Name;
    public int Quantity;
    public int Icon;
    public List<int> ItemIdList;
    public List<int> MenPaiHairList;
    public List<int> MenPaiClothesList;
    public List<int> MenPaiWeaponList;
}

public class Tab_TaoZhuangAttr
{
    public int Id;
    public int Quantity;
}

public class Tab_StrDictionary
{
    public int Id;
    public string Content;
}

public class Tab_ItemShowType
{
    public int Id;
    public List<int> ShowTypeList;
}

public static class StrDictionary
{
    /// <summary>
    /// The row's text formatted with args; "" when there is no row.
    /// </summary>
    public static string GetClientDictionaryString(int id, params object[] args)
    {
        Tab_StrDictionary tab = DataInstance<Tab_StrDictionary>.Instance.GetDataById(id);
        // If Content is "Level {0}", the argument 45 gives "Level 45"; a placeholder with no
        // matching argument makes string.Format throw.
        return tab == null ? "" : string.Format(tab.Content, args);
    }
}

namespace DataTable
{
    /// <summary>
    /// DataInstance uses the bare type name, so this reads Tables/OperationActivityGift.txt
    /// regardless of namespace.
    /// </summary>
    public class Tab_OperationActivityGift
    {
        public int ID;
        public int ShowType;
        public int showModel;
        public int Power;
        public List<int> GiftJobIDList;
        public int GiftJobNum;
        public List<int> GiftIDList;
        public List<int> GiftNumList;
        public int Param;
        public int MDId;
    }

    public class Tab_ChapterCardBase
    {
        public int Id;
        public string CardIconName;
    }
}
