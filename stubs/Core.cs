// Stands in for the game: items, their equipment slots and the game's texts.
using System.Collections.Generic;
using TaleWorlds.Localization;

namespace TaleWorlds.Core
{
    public class ItemObject
    {
        public enum ItemTypeEnum { Goods, OneHandedWeapon, TwoHandedWeapon, Polearm, Thrown, Bow, Crossbow, Arrows, Bolts, Shield, HeadArmor, BodyArmor, LegArmor, HandArmor, Horse, Animal, HorseHarness }

        public static List<ItemObject> All { get; set; } = new List<ItemObject>();
        public TextObject Name { get; set; }
        public string StringId { get; set; }
        public int Id { get; set; }
        public bool IsInitialized { get; set; }
        public ItemTypeEnum ItemType { get; set; }
        public int Value { get; set; }
        public float Weight { get; set; }
        public WeaponComponent WeaponComponent { get; set; }
        public bool IsTradeGood => ItemType == ItemTypeEnum.Goods;
        /// <summary>
        /// Unlike the game, where these flags test whether the item has an armor, horse or saddle
        /// component, this stub derives them from ItemType alone.
        /// </summary>
        public bool HasArmorComponent => ItemType >= ItemTypeEnum.HeadArmor && ItemType <= ItemTypeEnum.HandArmor;
        public bool HasHorseComponent => ItemType == ItemTypeEnum.Horse || ItemType == ItemTypeEnum.Animal;
        public bool HasSaddleComponent => ItemType == ItemTypeEnum.HorseHarness;
    }

    public class WeaponComponent
    {
        public List<WeaponUsage> Usages { get; set; }
    }

    public class WeaponUsage
    {
        public int SwingDamage { get; set; }
        public int ThrustDamage { get; set; }
    }

    public class Equipment
    {
        private readonly EquipmentElement[] slots = new EquipmentElement[12];

        public EquipmentElement this[int index] { get => slots[index]; set => slots[index] = value; }
    }

    public struct EquipmentElement
    {
        public EquipmentElement(ItemObject item) { Item = item; }

        public ItemObject Item { get; }
        public bool IsEmpty => Item == null;
    }

    public struct ItemRosterElement
    {
        public ItemRosterElement(ItemObject item, int amount) { Item = item; Amount = amount; }

        public ItemObject Item { get; }
        public int Amount { get; }
    }

    public static class GameTexts
    {
        public static Dictionary<string, string> Texts { get; set; } = new Dictionary<string, string>();

        public static TextObject FindText(string id) => new TextObject(Texts[id]);
    }

    public static class HyperlinkTexts
    {
        public static string GetGenericHyperlinkText(string link, string name) => $"<a href=\"event:{link}\">{name}</a>";
    }
}
