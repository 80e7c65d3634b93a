// The start: does the host's part for the first scene and no more.
using System;

namespace Ralvizo.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool loaded = CriAtomAcfInfo.GetCueInfo(false);
            Console.WriteLine("cue catalogue loaded: " + loaded + ", " + CriAtomAcfInfo.acfInfo.acbInfoList.Count + " cue sheets");
            return loaded ? 0 : 1;
        }
    }
}
