/*
 * Redeems a code. A code with no definition, or one the player has already redeemed, shows a
 * dialog and returns false. Otherwise the player system records the redemption and true is
 * returned.
 */
using UnityEngine;
using System.Security.Cryptography;



    public class CDKSystem
    {
        public static bool Redeem(string ID)
        {
            GameDef.CDKDefine cdk = GlobalConfig.GetCDKDefineByKey(ID);

            if (cdk == null)
            {
                Global.Instance.ShowDialog(156);
                return false;
            }

            if (PlayerSys.Instance.CDKHasRedeemed(ID))
            {
                Global.Instance.ShowDialog(157);
                return false;
            }

            PlayerSys.Instance.Redeem(cdk);

            return true;
        }
    }
