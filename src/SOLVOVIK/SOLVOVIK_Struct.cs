/*
 * Plain data holders for a login result and a purchase order. Each one can flatten itself into a
 * fixed-order array and rebuild itself from such an array. ToStrings or ToObjects writes the array
 * and SetDate reads it back by the same positions, so all three must keep the same field order.
 */
using UnityEngine;

namespace SOLVOVIK
{
	//登录返回
    public class ZXUserInfo
    {
        public string uid;
        public string userName;
        public string token;
        public string errMsg;

        /// <summary>
        /// Every field starts as an empty string, so ToStrings returns no nulls before SetDate
        /// runs.
        /// </summary>
        public ZXUserInfo()
        {
            uid = string.Empty;
            userName = string.Empty;
            token = string.Empty;
            errMsg = string.Empty;
        }

        public string[] ToStrings()
        {
            return new string[]
            {
                uid, userName, token, errMsg
            };
        }

        public object[] ToObjects()
        {
            return new object[]
            {
                uid, userName, token, errMsg
            };
        }

        /// <summary>
        /// Reads positions 0 to 3 in ToStrings order and ignores any extra entries. Fewer than four
        /// entries throw IndexOutOfRangeException, and a null entry throws NullReferenceException
        /// on ToString.
        /// </summary>
        public void SetDate(params object[] objs)
        {
            uid = objs[0].ToString();
            userName = objs[1].ToString();
            token = objs[2].ToString();
            errMsg = objs[3].ToString();
        }
    }
    
	//订单信息
    public class ZXOrderInfo
    {
        public string goodsID;
        public string goodsName;
        public string goodsDesc;
        public string quantifier;
        public string cpOrderID;
        public string callbackUrl;
        public string extrasParams;

        public double price;//人民币总价
        public double amount;//数字货币总价
        public int count;//数量  充值渠道里面已有

        public ZXOrderInfo()
        {
            goodsID = string.Empty;
            goodsName = string.Empty;
            goodsDesc = string.Empty;
            quantifier = string.Empty;
            cpOrderID = string.Empty;
            callbackUrl = string.Empty;
            extrasParams = string.Empty;
            price = 0;
            amount = 0;
            count = 0;
        }

        /// <summary>
        /// Ten entries in the order SetDate reads them; the three numbers become text, so a price
        /// of 6.5 appears as "6.5".
        /// </summary>
        public string[] ToStrings()
        {
            return new string[]
            {
                goodsID, goodsName, goodsDesc, quantifier, cpOrderID, callbackUrl, extrasParams, price.ToString(),
                amount.ToString(), count.ToString()
            };
        }

        /// <summary>
        /// Holds the same ten values as ToStrings, with the numbers still as strings rather than a
        /// boxed double or int.
        /// </summary>
        public object[] ToObjects()
        {
            return new object[]
            {
                goodsID, goodsName, goodsDesc, quantifier, cpOrderID, callbackUrl, extrasParams, price.ToString(),
                amount.ToString(), count.ToString()
            };
        }

        /// <summary>
        /// Positions 7 to 9 go through double.Parse and int.Parse, so they must hold numeric text:
        /// "3" sets count to 3, while "3.0" or "" throws FormatException.
        /// </summary>
        public void SetDate(params object[] objs)
        {
            goodsID = objs[0].ToString();
            goodsName = objs[1].ToString();
            goodsDesc = objs[2].ToString();
            quantifier = objs[3].ToString();
            cpOrderID = objs[4].ToString();
            callbackUrl = objs[5].ToString();
            extrasParams = objs[6].ToString();
            price = double.Parse(objs[7].ToString());
            amount = double.Parse(objs[8].ToString());
            count = int.Parse(objs[9].ToString());
        }
    }
}
