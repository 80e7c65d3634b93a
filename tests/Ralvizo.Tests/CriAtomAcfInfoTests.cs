/*
 * Checks the cue catalogue that CriAtomAcfInfo.GetCueInfo builds: its fixed contents (the acf
 * path, 16 AISAC control names, 27 cue sheets with ids 0 to 26 in order, and the cue counts of
 * chosen sheets), and that a call without forcing keeps the loaded object.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Ralvizo.Tests
{
    // The cue catalogue that the sound code loads.
    public class CriAtomAcfInfoTests
    {
        [Fact]
        public void GetCueInfoBuildsTheFixedCatalogueAndReloadsOnlyWhenForced()
        {
            Assert.True(CriAtomAcfInfo.GetCueInfo(true));
            var info = CriAtomAcfInfo.acfInfo;
            Assert.Equal("RalvizoSound.acf", info.acfPath);
            Assert.Equal(16, info.aisacControlNameList.Count);
            Assert.Equal("AisacControl15", info.aisacControlNameList[15]);
            Assert.Equal(27, info.acbInfoList.Count);
            Assert.Equal(Enumerable.Range(0, 27), info.acbInfoList.Select(a => a.id));
            Assert.Equal(15, info.acbInfoList.Single(a => a.name == "Unit_100012_30").cueInfoList.Count);
            Assert.Equal(40, info.acbInfoList.Single(a => a.name == "Main_Preset").cueInfoList.Count);
            Assert.Equal("Bgm_Battle", info.acbInfoList.Single(a => a.name == "Battle_Night").cueInfoList.Values.Single().name);

            // Unforced, the catalogue already in acfInfo stays the same object; forcing builds a
            // new one even though its contents are the same.
            Assert.True(CriAtomAcfInfo.GetCueInfo(false));
            Assert.Same(info, CriAtomAcfInfo.acfInfo);
            Assert.True(CriAtomAcfInfo.GetCueInfo(true));
            Assert.NotSame(info, CriAtomAcfInfo.acfInfo);
        }
    }
}
