/*
 * Reads the DLL name and submodule class type from the value attributes in SubModule.xml beside
 * the executable, creates that class from the DLL and calls its load hook, then its
 * pre-root-screen hook. It then starts a fresh game with two minor clans and the non-minor empire,
 * registers four leader templates per clan and gives sea_raiders one existing hero. Finally it
 * runs the minor-faction hero creation and prints each clan's hero count and leader.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

// Plays the game's part: loads the module that SubModule.xml names and runs a small campaign.
public class Program
{
    public static void Main()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        XElement subModule = XElement.Load(Path.Combine(folder, "SubModule.xml"));
        // Single throws unless the element appears exactly once.
        string Value(string name) => subModule.Descendants(name).Single().Attribute("value").Value;
        MBSubModuleBase module = (MBSubModuleBase)Activator.CreateInstanceFrom(Path.Combine(folder, Value("DLLName")), Value("SubModuleClassType")).Unwrap();
        module.OnSubModuleLoad();
        module.OnBeforeInitialModuleScreenSetAsRoot();

        Game.Current = new Game();
        foreach (string id in new[] { "looters", "sea_raiders", "empire" })
        {
            Clan.All.Add(new Clan { StringId = id, IsMinorFaction = id != "empire" });
            for (int i = 0; i < 4; i++)
                Game.Current.ObjectManager.RegisterObject(new CharacterObject { StringId = "spc_" + id + "_leader_" + i, Occupation = (Occupation)2 });
        }
        Hero.All.Add(new Hero { Clan = Clan.All[1], CharacterObject = new CharacterObject { StringId = "raider", Occupation = (Occupation)1 } });
        new HeroSpawnCampaignBehavior().CreateMinorFactionHeroes();
        foreach (Clan clan in Clan.All)
            Console.WriteLine(clan.StringId + ": " + Hero.All.Count(hero => hero.Clan == clan) + " heroes, leader " + clan.Leader?.CharacterObject.StringId);
    }
}
