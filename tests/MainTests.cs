/*
 * The static constructor captures console output in a StringWriter and runs Program.Main once
 * before any test. Three of the facts therefore check what loading the module and the sample
 * campaign printed or registered under the Harmony id. The last fact replaces the global game,
 * clan and hero lists and checks the hero creation directly.
 */
using System;
using System.IO;
using System.Linq;
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using Xunit;

public class MainTests
{
    static readonly StringWriter Output = new StringWriter();

    static MainTests()
    {
        Console.SetOut(Output);
        Program.Main();
    }

    /// <summary>
    /// Only "empire" is non-minor. Template ids use the lowercased id, so "Bandits" with 1 and 2
    /// registers spc_bandits_leader_1 and spc_bandits_leader_2.
    /// </summary>
    static Clan AddClan(string id, params int[] templates)
    {
        Clan clan = new Clan { StringId = id, IsMinorFaction = id != "empire" };
        Clan.All.Add(clan);
        foreach (int i in templates)
            Game.Current.ObjectManager.RegisterObject(new CharacterObject { StringId = "spc_" + id.ToLower() + "_leader_" + i });
        return clan;
    }

    [Fact]
    public void LoadingAppliesThePatch() => Assert.True(Harmony.HasAnyPatches("FewerMinorFactionParties"));

    [Fact]
    public void StartUpNoticeIsShownInItsColour() => Assert.StartsWith("Fewer Minor Faction Parties (#FF42D472)", Output.ToString());

    [Fact]
    public void MinorClansAreToppedUpToThreeHeroes() =>
        Assert.EndsWith("looters: 3 heroes, leader spc_looters_leader_0\nsea_raiders: 3 heroes, leader raider\nempire: 0 heroes, leader \n", Output.ToString());

    [Fact]
    public void OnlyTheClansOwnHeroesCountMissingTemplatesGiveNoneAndLeadersAreKept()
    {
        Game.Current = new Game();
        Clan.All.Clear();
        Hero.All.Clear();
        Clan bandits = AddClan("Bandits", 1, 2);
        foreach (int occupation in new[] { 21, 5, 1, 2 })
            Hero.All.Add(new Hero { Clan = bandits, CharacterObject = new CharacterObject { Occupation = (Occupation)occupation } });
        Hero.All[2].IsTemplate = true;
        Hero leader = Hero.All[3];
        leader.Clan = AddClan("empire");
        Clan monks = AddClan("monks", 0);
        monks.SetLeader(leader);
        Clan mercenaries = AddClan("mercenaries", 0);
        mercenaries.Kingdom = new Kingdom();
        new HeroSpawnCampaignBehavior().CreateMinorFactionHeroes();
        // The order is bandits, empire, monks, mercenaries. Bandits keeps three of its own heroes,
        // one a template, after the fourth moves to empire, yet it is expected to end with four.
        Assert.Equal(new[] { 4, 1, 1, 1 }, Clan.All.Select(clan => Hero.All.Count(hero => hero.Clan == clan)));
        // The first four heroes were added by hand, so only the created ones are checked.
        Assert.All(Hero.All.Skip(4), hero => Assert.True(hero.IsMinorFactionHero && hero.State == Hero.CharacterStates.NotSpawned));
        Assert.Same(leader, monks.Leader);
        Assert.Same(mercenaries, mercenaries.Kingdom.RulingClan);
    }
}
