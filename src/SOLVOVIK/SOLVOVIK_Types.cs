/*
 * Types shared with the native Android channel layer: the ad kinds, given by their numeric codes;
 * the channel features the game can request; and the player-role record passed with role calls.
 * ZXGameRoleInfo starts with every field empty, and ToStrings flattens it into an array in a fixed
 * order.
 */
namespace SOLVOVIK
{
    /// <summary>
    /// Ad kinds, sent to the native side as their int value (the native codes).
    /// </summary>
    public enum ADsType
    {
        /// <summary>
        /// The native side matches on these numbers, so renumbering them breaks that mapping.
        /// </summary>
        VerticalRewardVideoAD = 1,
        VerticalInterstitialAD = 2
    }

    //渠道功能类型
    public enum AndroidFuncType
    {
        /// <summary>
        /// These values are implicit, running from Login = 0 to Exit = 3.
        /// </summary>
        Login, Logout, Pay, Exit
    }

    //角色信息
    public class ZXGameRoleInfo
    {
        public string serverName;
        public string serverID;
        public string gameRoleName;
        public string gameRoleID;
        public string gameRoleBalance;
        public string vipLevel;
        public string gameRoleLevel;
        public string partyName;
        public string roleCreateTime;
        public string gameRoleGender;
        public string gameRolePower;
        public string partyId;
        public string professionId;
        public string profession;
        public string partyRoleId;
        public string partyRoleName;
        public string friendlist;

        /// <summary>
        /// Every field starts as an empty string, so an untouched field reaches ToStrings as empty
        /// rather than null.
        /// </summary>
        public ZXGameRoleInfo()
        {
            serverName = string.Empty;
            serverID = string.Empty;
            gameRoleName = string.Empty;
            gameRoleID = string.Empty;
            gameRoleBalance = string.Empty;
            vipLevel = string.Empty;
            gameRoleLevel = string.Empty;
            partyName = string.Empty;
            roleCreateTime = string.Empty;
            gameRoleGender = string.Empty;
            gameRolePower = string.Empty;
            partyId = string.Empty;
            professionId = string.Empty;
            profession = string.Empty;
            partyRoleId = string.Empty;
            partyRoleName = string.Empty;
            friendlist = string.Empty;
        }

        /// <summary>
        /// The 17 fields in the order the native role calls take them.
        /// </summary>
        public string[] ToStrings()
        {
            // Each field's position in this array carries its meaning on the native side. A field
            // that is added or moved here must therefore match the native order.
            return new string[]
            {
                serverName, serverID, gameRoleName, gameRoleID, gameRoleBalance, vipLevel, gameRoleLevel, partyName,
                roleCreateTime, gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId,
                partyRoleName, friendlist
            };
        }
    }
}
