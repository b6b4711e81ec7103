// A stand-in for Mount & Blade II: Bannerlord, not the game.
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Core
{
    public enum CultureCode { Empire, Sturgia, Aserai, Vlandia, Khuzait, Battania }
    public class BasicCultureObject { public CultureCode CultureCode; public CultureCode GetCultureCode() => CultureCode; }
    public class ItemObject { public string StringId; }
    /// <summary>
    /// Adding here appends one list entry per unit, so a count of 3 gives three entries, and a
    /// negative count throws. The game's roster instead keeps one element per item with a summed
    /// count, and a negative count removes units.
    /// </summary>
    public class ItemRoster : List<ItemObject> { public int FindIndexOfItem(ItemObject item) => IndexOf(item); public void AddToCounts(ItemObject item, int number) => AddRange(Enumerable.Repeat(item, number)); }
    public class GameType { }
    public class Game { public GameType GameType; }
    public interface IGameStarter { }
}

namespace TaleWorlds.ObjectSystem
{
    public class MBObjectManager { public static MBObjectManager Instance { get; } = new(); public Dictionary<string, object> Objects { get; } = new(); public T GetObject<T>(string id) where T : class => Objects.GetValueOrDefault(id) as T; }
}

namespace TaleWorlds.CampaignSystem
{
    public interface IDataStore { }
    public class Campaign : GameType { }
    public abstract class CampaignBehaviorBase { public abstract void RegisterEvents(); public abstract void SyncData(IDataStore dataStore); }
    /// <summary>
    /// The owner argument is ignored here. The game keeps it so that an owner's listeners can be
    /// cleared later.
    /// </summary>
    public class MbEvent { private Action listeners; public void AddNonSerializedListener(object owner, Action action) => listeners += action; public void Invoke() => listeners?.Invoke(); }
    public static class CampaignEvents { public static MbEvent AfterDailyTickEvent { get; } = new(); }
    public class CampaignGameStarter : IGameStarter { public List<CampaignBehaviorBase> Behaviors { get; } = new(); public void AddBehavior(CampaignBehaviorBase behavior) => Behaviors.Add(behavior); }
    public class PartyBase { public ItemRoster ItemRoster { get; } = new(); }
    public class Town { public PartyBase Owner { get; } = new(); }
    public class Settlement { public static List<Settlement> All { get; } = new(); public BasicCultureObject Culture; public Town Town; public bool IsTown => Town != null; }
}

namespace TaleWorlds.Library { }
namespace TaleWorlds.CampaignSystem.GameMenus { }

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase { protected virtual void OnGameStart(Game game, IGameStarter gameStarterObject) { } }

    public static class Launcher
    {
        public static CampaignGameStarter StartGame(string moduleFolder, GameType gameType)
        {
            var module = XDocument.Load(Path.Combine(moduleFolder, "SubModule.xml"));
            foreach (var xmlName in module.Descendants("XmlName"))
                foreach (var item in XDocument.Load(Path.Combine(moduleFolder, "ModuleData", xmlName.Attribute("path").Value + ".xml")).Descendants("Item"))
                    MBObjectManager.Instance.Objects[item.Attribute("id").Value] = new ItemObject { StringId = item.Attribute("id").Value };
            var starter = new CampaignGameStarter();
            foreach (var classType in module.Descendants("SubModuleClassType"))
                typeof(MBSubModuleBase).GetMethod("OnGameStart", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Activator.CreateInstance(Type.GetType(classType.Attribute("value").Value)), new object[] { new Game { GameType = gameType }, starter });
            foreach (var behavior in starter.Behaviors)
                behavior.RegisterEvents();
            return starter;
        }

        public static void Main(string[] args)
        {
            foreach (var cultureCode in Enum.GetValues<CultureCode>())
                Settlement.All.Add(new Settlement { Culture = new BasicCultureObject { CultureCode = cultureCode }, Town = new Town() });
            StartGame(args[0], new Campaign());
            for (var day = 0; day < int.Parse(args[1]); day++)
                CampaignEvents.AfterDailyTickEvent.Invoke();
            foreach (var settlement in Settlement.All)
                Console.WriteLine($"{settlement.Culture.GetCultureCode()}: {string.Join(" ", settlement.Town.Owner.ItemRoster.Select(item => item.StringId))}");
        }
    }
}
