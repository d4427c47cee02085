/*
 * Formats a cost as a thousands-separated whole number with an RU suffix, for int or long values.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public static class StarText

    {
        public static string RUText(int cost)
        {
            return string.Format("{0:N0} RU", cost);
        }

        public static string RUText(long cost)
        {
            return string.Format("{0:N0} RU", cost);
        }
    }
}
