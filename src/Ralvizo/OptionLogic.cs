/*
 * Stores the spring input direction in PlayerPrefs as an int under KeySpringInputType; reading it
 * returns Normal (0) when nothing is stored, and Reverse is 1.
 */
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
    public class Option
    {
        public enum SpringInputType
        {
            Normal = 0,
            Reverse,
        }
        public static readonly string KeySpringInputType = "KeySpringInputType";
    }

    public static class OptionLogic
    {
        public static Option.SpringInputType GetSpringInputType()
        {
            var value = PlayerPrefs.GetInt(Option.KeySpringInputType, (int)Option.SpringInputType.Normal);
            return (Option.SpringInputType)value;
        }
        public static void SetSpringInputType(Option.SpringInputType type)
        {
            PlayerPrefs.SetInt(Option.KeySpringInputType, (int)type);
        }

    }
}
