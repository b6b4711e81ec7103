/*
 * Adds a campaign behavior that, after each daily tick, may stock towns with extra arrow and bolt
 * items. The submodule attaches it only when a campaign starts. The behavior visits every town and
 * rolls a separate chance for each item ID, using IDs chosen by culture plus a set shared by all
 * towns. A successful roll adds one unit, and only if the town owner's roster holds none of that
 * item.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.MountAndBlade;

namespace DoubleAndTripleQuivers
{
    class DoubleAndTripleQuiversBaseBehavior : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            CampaignEvents.AfterDailyTickEvent.AddNonSerializedListener(this, DoExtendedProduction);
        }
        private System.Random rnd = new System.Random();
        private void DoExtendedProduction()
        {
            // Each item rolls on its own with this percentage, so a town can gain several items in
            // one day or none.
            int percentChance = 10;
            foreach (Settlement settlement in Settlement.All)
            {
                if (settlement.IsTown)
                {
                    var cultureCode = settlement.Culture.GetCultureCode();
                    // Empire and Vlandia towns roll for the same two bolt items, Khuzait towns
                    // roll for their own arrow pair, and other cultures get only the shared items
                    // below.
                    if (cultureCode == CultureCode.Empire)
                    {                        
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_double_bolts");
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_triple_bolts");
                    }
                    if (cultureCode == CultureCode.Khuzait)
                    {
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_dblsstp_arrows");
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_trpsstp_arrows");
                    }
                    if (cultureCode == CultureCode.Vlandia)
                    {
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_double_bolts");
                        if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_triple_bolts");
                    }
                    // These four rolls happen in every town, whatever its culture.
                    if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_double_arrows");
                    if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_triple_arrows");
                    if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_dblsbod_arrows");
                    if (RandomChance(percentChance)) ProduceItem(settlement.Town, "paladin_trpsbod_arrows");
                }
            }
        }
        private bool RandomChance(int chance)
        {
            // rnd.Next(100) yields 0 to 99, so a chance of 10 is true for the ten values 0 to 9,
            // which is 10 percent; 0 never succeeds and 100 or more always does.
            if (rnd.Next(100) < chance) return true;
            return false;
        }
        private bool DoesItemExist(Town town, string itemID)
        {
            var item = MBObjectManager.Instance.GetObject<ItemObject>(itemID);
            if (town.Owner.ItemRoster.FindIndexOfItem(item) == -1)
                return false;
            return true;
        }
        /// <summary>
        /// Unknown IDs are skipped. The count rises by exactly one only when the item is absent, so
        /// repeated successful rolls never stack copies.
        /// </summary>
        private void ProduceItem(Town town, string itemID)
        {
            var item = MBObjectManager.Instance.GetObject<ItemObject>(itemID);
            if (item == null) return;
            if (!DoesItemExist(town, itemID))
                town.Owner.ItemRoster.AddToCounts(item, 1);
        }
        public override void SyncData(IDataStore dataStore)
        {
            // None
        }
    }
    public class SubModule : MBSubModuleBase
    {
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            var campaign = game.GameType as Campaign;
            // Games that are not campaigns get no behavior, and the cast below runs only for
            // campaigns.
            if (campaign == null)
                return;
            CampaignGameStarter campaignGameStarter = (CampaignGameStarter)gameStarterObject;
            campaignGameStarter.AddBehavior(new DoubleAndTripleQuiversBaseBehavior());
        }
    }
}
