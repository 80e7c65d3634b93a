using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Hands out lists of T. Nothing gives lists back here, so each call makes a fresh list.
    /// </summary>
    public static class ListPool<T>
    {
        public static List<T> Alloc()
        {
            return new List<T>();
        }
    }
}
