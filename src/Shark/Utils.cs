/*
 * Helpers that turn a show-type row into a bitmask and pass product lookups and payments to
 * PaySDK.
 */
namespace Shark
{
    public static class Utils
    {
        public const string Day = "d";
        public const string Hour = "h";
        public const string Minute = "m";
        public const string Second = "s";

        /// <summary>
        /// The OR of 1 &lt;&lt; n over the ShowTypeList of ItemShowType row id; 0 without a row.
        /// </summary>
        public static int GetBitNumOfItemShowTypeList(int id)
        {
            Tab_ItemShowType tab = DataInstance<Tab_ItemShowType>.Instance.GetDataById(id);
            int bits = 0;
            if (tab != null)
            {
                foreach (int showType in tab.ShowTypeList)
                {
                    // ShowTypeList [1, 3] gives 2 | 8 = 10; an int shift count is taken mod 32, so
                    // 32 lands on bit 0.
                    bits |= 1 << showType;
                }
            }
            return bits;
        }

        public static ProductInfoData GetProductInfoDataByRMBTab(Tab_RMB tab)
        {
            // Returns whatever PaySDK.GetProductInfo gives for the row's PlatformProductId.
            return PaySDK.GetProductInfo(tab.PlatformProductId);
        }

        public static void Pay(string productName, int rmbId, int count, int price, string desc, int yuanBao, string roleId, int level,
            string roleName, string serverId, string serverName, string vipLevel, string platformProductId, int shopId, string number)
        {
            // All fifteen arguments are passed in the same order, and PaySDK.Pay's result is
            // discarded.
            PaySDK.Pay(productName, rmbId, count, price, desc, yuanBao, roleId, level, roleName, serverId, serverName, vipLevel,
                platformProductId, shopId, number);
        }
    }
}
