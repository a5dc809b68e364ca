using System.Linq;
using Game.Ui;
using HarmonyLib;
using StandIn;
using StringTables;
using Xunit;

namespace DALRABEX.Tests
{
    public class ModMainTests : TestWorld
    {
        [Fact]
        public void InitPatchesOnceAndDestroyRemovesItsHandlers()
        {
            DramaFunctionTool.OptionsFunction(Cmd(StringTable.GetString106(), "7"));
            Assert.Equal(7, g.data.obj.GetInt(SettingsStore.ToggleKey, SettingsStore.ModeKey));

            mod.Destroy();
            Assert.Equal(0, g.events.Count(EGameType.OpenUIEnd) + g.events.Count(EGameType.WorldRunStart) + g.events.Count(EGameType.WorldRunEnd));
            Assert.Equal(0, g.timer.Count);

            mod.Init();
            mod.Init();
            var patched = Harmony.GetAllPatchedMethods().ToList();
            Assert.Equal(6, patched.Count);
            Assert.All(patched, m =>
            {
                var info = Harmony.GetPatchInfo(m);
                Assert.Equal(1, info.Prefixes.Count + info.Postfixes.Count);
            });
        }
    }
}
