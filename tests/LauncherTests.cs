/*
 * Checks the launcher against the module's own SubModule.xml and item data. A game type other than
 * a campaign must register no behavior. A 300-day campaign must leave each town holding exactly
 * one of each quiver expected for its culture.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using Xunit;

public class LauncherTests
{
    private static readonly string ModuleFolder = AppContext.BaseDirectory + "../../../..";

    [Fact]
    public void OtherGameAddsNoBehavior()
    {
        Assert.Empty(Launcher.StartGame(ModuleFolder, new GameType()).Behaviors);
    }

    [Fact]
    public void CampaignStocksEachTownWithOneOfEachQuiverOfItsCulture()
    {
        Launcher.Main(new[] { ModuleFolder, "300" });
        foreach (var settlement in Settlement.All)
        {
            var cultureCode = settlement.Culture.GetCultureCode();
            var expected = "double_arrows triple_arrows dblsbod_arrows trpsbod_arrows"
                + (cultureCode == CultureCode.Khuzait ? " dblsstp_arrows trpsstp_arrows" : "")
                + (cultureCode is CultureCode.Empire or CultureCode.Vlandia ? " double_bolts triple_bolts" : "");
            // Sorting both sides ignores order but keeps duplicates, so a quiver stocked twice, or
            // one that is missing, fails the test.
            Assert.Equal(expected.Split(' ').Select(id => "paladin_" + id).Order(), settlement.Town.Owner.ItemRoster.Select(item => item.StringId).Order());
        }
    }
}
