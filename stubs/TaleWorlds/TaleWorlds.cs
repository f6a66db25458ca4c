// A plain stand-in for the game's TaleWorlds.* assemblies, not the game.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TaleWorlds.Core;

[assembly: InternalsVisibleTo("example")]

namespace TaleWorlds.Library
{
    public struct Color
    {
        public uint Value;

        public static Color FromUint(uint value) => new Color { Value = value };
    }

    public class InformationMessage
    {
        public string Text;

        /// <summary>
        /// Here the colour is appended to the text as eight hex digits, whereas the game's
        /// InformationMessage keeps text and colour apart.
        /// </summary>
        public InformationMessage(string text, Color color) => Text = text + " (#" + color.Value.ToString("X8") + ")";
    }

    public static class InformationManager
    {
        /// <summary>
        /// Prints to the console, where the game shows the message in its interface.
        /// </summary>
        public static void DisplayMessage(InformationMessage message) => Console.WriteLine(message.Text);
    }
}

namespace TaleWorlds.Core
{
    public enum Occupation { }

    public class MBObjectBase
    {
        public string StringId;
    }

    public class MBObjectManager
    {
        readonly Dictionary<string, MBObjectBase> objects = new Dictionary<string, MBObjectBase>();

        public void RegisterObject(MBObjectBase obj) => objects[obj.StringId] = obj;

        public T GetObject<T>(string id) where T : MBObjectBase => objects.TryGetValue(id, out MBObjectBase obj) ? obj as T : null;
    }

    public class Game
    {
        public static Game Current;
        public MBObjectManager ObjectManager = new MBObjectManager();
    }
}

namespace TaleWorlds.CampaignSystem
{
    public interface IFaction
    {
        Hero Leader { get; }
        bool IsKingdomFaction { get; }
    }

    public class Clan : MBObjectBase, IFaction
    {
        public static List<Clan> All = new List<Clan>();
        public bool IsMinorFaction;
        public Kingdom Kingdom;
        public Hero Leader { get; private set; }
        public bool IsKingdomFaction => false;

        public void SetLeader(Hero hero) => Leader = hero;
    }

    public class Kingdom : IFaction
    {
        public Clan RulingClan;
        public Hero Leader => RulingClan?.Leader;
        public bool IsKingdomFaction => true;
    }

    public class CharacterObject : MBObjectBase
    {
        public Occupation Occupation;
    }

    public class Hero
    {
        public enum CharacterStates { Active, NotSpawned }

        public static List<Hero> All = new List<Hero>();
        public CharacterObject CharacterObject;
        public Clan Clan;
        public bool IsTemplate, IsMinorFactionHero;
        public CharacterStates State;
        public IFaction MapFaction => (IFaction)Clan?.Kingdom ?? Clan;

        public void ChangeState(CharacterStates state) => State = state;
    }

    public static class HeroCreator
    {
        /// <summary>
        /// Ignores the settlement, supporter clan and age, which the game's HeroCreator uses to set
        /// up the hero.
        /// </summary>
        public static Hero CreateSpecialHero(CharacterObject template, object bornSettlement, Clan clan, Clan supporterOfClan, int age)
        {
            Hero hero = new Hero { CharacterObject = template, Clan = clan };
            Hero.All.Add(hero);
            return hero;
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors
{
    public class HeroSpawnCampaignBehavior
    {
        // The game's own creation, which the patch replaces, is not rebuilt here.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateMinorFactionHeroes() { }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad() { }
        protected internal virtual void OnBeforeInitialModuleScreenSetAsRoot() { }
    }
}
