// Stands in for the game: towns, villages, their markets, parties and characters.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem
{
    public class Settlement
    {
        public ItemRoster ItemRoster { get; } = new ItemRoster();
    }

    public class ItemRoster : List<ItemRosterElement>
    {
        public new bool Contains(ItemRosterElement element) => this.Any(e => e.Item == element.Item);

        public int GetItemNumber(ItemObject item) => this.Where(e => e.Item == item).Sum(e => e.Amount);
    }

    public class SettlementComponent
    {
        public TextObject Name { get; set; }
        public Settlement Settlement { get; } = new Settlement();
        public double PriceFactor { get; set; }

        /// <summary>
        /// Unlike the game, which prices through its market model, this stub ignores the party and
        /// returns Value × PriceFactor, times 0.8 when selling, rounded.
        /// </summary>
        public int GetItemPrice(ItemObject item, MobileParty party, bool isSelling) => (int)Math.Round(item.Value * PriceFactor * (isSelling ? 0.8 : 1));
    }

    public class Town : SettlementComponent
    {
        public static List<Town> AllTowns { get; set; } = new List<Town>();
    }

    public class Village : SettlementComponent
    {
        public static List<Village> All { get; set; } = new List<Village>();
    }

    public class MobileParty
    {
        public static MobileParty MainParty { get; } = new MobileParty();
    }

    public class CharacterObject
    {
        public static List<CharacterObject> All { get; set; } = new List<CharacterObject>();
        public TextObject Name { get; set; }
        public bool IsHero { get; set; }
        public bool IsSoldier { get; set; }
        public List<Equipment> AllEquipments { get; set; }
    }
}
