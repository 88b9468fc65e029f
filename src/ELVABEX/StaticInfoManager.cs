/*
 * Static flags shared across scenes without any object holding them. They start false and keep
 * their values between scene loads.
 */
namespace ELVABEX
{
    public static class StaticInfoManager
    {
        public static bool DoCreateNewMap = false;
        public static bool ClearInventoryAndEquipment;
        public static bool IsOnRestSite;
        public static bool IsRelicCure;
        public static bool isRelicGold;
        public static bool isRelicReputation;
        public static bool IsRelicSuprise;
    }
}
