/*
 * Replaces the game's creation of minor-faction heroes with a version that tops each minor clan up
 * to three heroes. A Harmony prefix runs in place of
 * HeroSpawnCampaignBehavior.CreateMinorFactionHeroes. For each minor clan it counts the existing
 * matching heroes and gives the faction a leader if it has none. It then creates only as many new
 * heroes from the clan's numbered templates as are needed to reach three. Main applies the patch
 * when the module loads and shows a message before the first module screen.
 */
using HarmonyLib;
using System;
using System.Windows.Forms;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace FewerMinorFactionParties
{
    [HarmonyPatch(typeof(HeroSpawnCampaignBehavior), "CreateMinorFactionHeroes")]
    class FewerMinorFactionPartiesPatch
    {
        public static bool Prefix()
        {
            foreach (Clan faction in Clan.All)
            {
                if (faction.IsMinorFaction)
                {
                    // This is the target of three heroes per clan, and each matching hero lowers
                    // it: a clan with two heroes gets one more, and a clan with three or more goes
                    // to zero or below and gets none.
                    int spawnCount = 3;
                    foreach (Hero hero in Hero.All)
                    {
                        // A hero counts only if it has one of three occupation values, belongs to
                        // this clan's map faction and is not a template.
                        if ((hero.CharacterObject.Occupation == (Occupation)2 ||
                            hero.CharacterObject.Occupation == (Occupation)1 ||
                            hero.CharacterObject.Occupation == (Occupation)21) &&
                            hero.MapFaction == faction && !hero.IsTemplate)
                        {
                            spawnCount -= 1;
                            // If the faction has no leader, a clan makes this hero its leader,
                            // while a kingdom makes this clan its ruling clan instead.
                            if (hero.MapFaction.Leader == null)
                            {
                                if (!hero.MapFaction.IsKingdomFaction)
                                {
                                    (hero.MapFaction as Clan).SetLeader(hero);
                                }
                                else
                                {
                                    (hero.MapFaction as Kingdom).RulingClan = faction;
                                }
                            }
                        }
                    }
                    if (spawnCount > 0)
                    {
                        for (int i = 0; i < spawnCount; i++)
                        {
                            // The suffix is i modulo 4, so with at most three spawns it is 0, 1,
                            // 2, e.g. "spc_<clan id>_leader_0".
                            string templateString = "spc_" + faction.StringId.ToLower() + "_leader_" + i % 4;
                            // A template missing from the object manager returns null and is
                            // skipped, so that clan ends up with fewer than three heroes.
                            CharacterObject characterObject = Game.Current.ObjectManager.GetObject<CharacterObject>(templateString);
                            if (characterObject != null)
                            {
                                Hero hero = HeroCreator.CreateSpecialHero(characterObject, null, faction, null, -1);
                                // The new hero starts out not spawned and is flagged as a
                                // minor-faction hero.
                                hero.ChangeState(Hero.CharacterStates.NotSpawned);
                                hero.IsMinorFactionHero = true;
                                // This is the same leader fallback used for existing heroes above.
                                if (hero.MapFaction.Leader == null)
                                {
                                    if (!hero.MapFaction.IsKingdomFaction)
                                    {
                                        (hero.MapFaction as Clan).SetLeader(hero);
                                    }
                                    else
                                    {
                                        (hero.MapFaction as Kingdom).RulingClan = faction;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Returning false makes Harmony skip the original method, so this logic replaces it.
            return false;
        }
    }

    public class Main : MBSubModuleBase
    {
        protected override void OnBeforeInitialModuleScreenSetAsRoot()
        {
            InformationManager.DisplayMessage(new InformationMessage("Fewer Minor Faction Parties", Color.FromUint(0xFF42D472)));
        }

        protected override void OnSubModuleLoad()
        {
            try
            {
                Harmony harmony = new Harmony("FewerMinorFactionParties");
                // PatchAll applies every HarmonyPatch-attributed class in this assembly, including
                // the prefix above.
                harmony.PatchAll();
            }
            catch (Exception e)
            {
                // If patching fails, a dialog shows the exception message and any inner message,
                // and the exception is not rethrown.
                MessageBox.Show("Error patching:\n" + e.Message + "\n\n" + e.InnerException?.Message);
            }
        }
    }
}
