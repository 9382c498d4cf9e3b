/*
 * Holds three order strings and converts them to and from arrays in the fixed order cpOrderId,
 * orderId, extraParam, so SetDate accepts ToObjects output.
 */
using UnityEngine;

namespace SOLVOVIK
{
    public class ZXPayResult
    {
        public string cpOrderId;
        public string orderId;
        public string extraParam;

        public ZXPayResult()
        {
            this.cpOrderId = string.Empty;
            this.orderId = string.Empty;
            this.extraParam = string.Empty;
        }

        public string[] ToStrings()
        {
            string[] strings = new string[3];
            strings[0] = this.cpOrderId;
            strings[1] = this.orderId;
            strings[2] = this.extraParam;
            return strings;
        }

        public object[] ToObjects()
        {
            object[] objs = new object[3];
            objs[0] = this.cpOrderId;
            objs[1] = this.orderId;
            objs[2] = this.extraParam;
            return objs;
        }

        /// <summary>
        /// Needs at least three non-null elements: fewer throws IndexOutOfRangeException, and a
        /// null element throws NullReferenceException when ToString is called.
        /// </summary>
        public void SetDate(params object[] objs)
        {
            this.cpOrderId = objs[0].ToString();
            this.orderId = objs[1].ToString();
            this.extraParam = objs[2].ToString();
        }
    }
}
