/*
 * Groups four nested on/off enums, each with Off = 0 and On = 1, so each setting can be cast to or
 * from a 0/1 integer.
 */
using UnityEngine;
using Lorroren.Localize;

namespace Ralvizo
{
    public class ChatCode
    {
        public enum AllowPushNotifacation
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// ChatSettings flags, with the same 0/1 values.
        /// </summary>
        public enum AllowChat
        {
            Off = 0,
            On = 1,
        }

        public enum AcceptGroup
        {
            Off = 0,
            On = 1,
        }

        public enum AcceptDirect
        {
            Off = 0,
            On = 1,
        }
    }
}
