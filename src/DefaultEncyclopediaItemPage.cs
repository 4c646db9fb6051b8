/*
 * Registers an encyclopedia list page for every initialized game item, sorted by name and
 * filterable by item type. ManagerPatch constructs it after the manager creates its pages and
 * stores it under typeof(ItemObject). The HomePageOrderIndex of 6 set here is also the value
 * DataPatch checks before it returns an EncyclopediaItemPageVM for an entry. The list and filters
 * are built once, in the constructor, from ItemObject.All as it stands at that moment.
 */
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.Encyclopedia;
using TaleWorlds.Core;
using System.Linq;
using TaleWorlds.Localization;
using System.Collections.Generic;

namespace ItemEncyclopedia
{
    //you need this dummy page to access VM field instances, don't remove
    [EncyclopediaModel(typeof(ItemObject))]
    internal class DefaultEncyclopediaItemPage : EncyclopediaPage
    {
        public override string GetViewFullyQualifiedName()
        {//when clicking into an item, will look for view : EncyclopediaItemPage
            return "EncyclopediaItemPage";
        }

        public override TextObject GetName()
        {
            // GetName and GetDescriptionText return the same game text, so the page title and
            // description read alike.
            return GameTexts.FindText("str_item_tag_name");
        }

        public override TextObject GetDescriptionText()
        {
            return GameTexts.FindText("str_item_tag_name");
        }

        public override string GetImageID()
        {
            // This page uses the settlement image id.
            return "EncyclopediaSettlement";
        }

        public override bool IsValidEncyclopediaItem(object o)
        {//every item in game should do for us :)
            // The pattern match rejects null and any object that is not an item, and uninitialized
            // items are also left out, including from the list the constructor builds.
            return o is ItemObject obj && obj.IsInitialized;
        }

        public DefaultEncyclopediaItemPage()
        {
            List<EncyclopediaFilterGroup> filterGroups = new List<EncyclopediaFilterGroup>();
            List<EncyclopediaListItem> listItems = new List<EncyclopediaListItem>();
            HomePageOrderIndex = 6;// is what makes it appear on the main encyclopedia page as the 7th menu button, check index of what you need
            // The item registry is scanned only once, so items added after this page is built are
            // not listed.
            foreach (ItemObject obj in ItemObject.All)
            {
                if (IsValidEncyclopediaItem(obj))
                {
                    // Each entry carries the item itself, its name as text, an empty description,
                    // its StringId and the class prefix that MBObjectManager registered for
                    // ItemObject.
                    listItems.Add(new EncyclopediaListItem(obj, obj.Name.ToString(), "", obj.StringId, MBObjectManager.Instance.FindRegisteredClassPrefix(typeof(ItemObject))));
                }
            }
            // This is a deferred LINQ query over listItems, so the sort by name string runs each
            // time _items is enumerated, not once here.
            _items = from h in listItems
                     orderby h.Name
                     select h;
            // Each predicate casts its argument straight to ItemObject, which holds because only
            // ItemObject entries are listed. Every filter returns true on an exact ItemType match
            // except Goods, which tests IsTradeGood instead.
            List<EncyclopediaFilterItem> filterItems = new List<EncyclopediaFilterItem>();
            //Hard to find any useful predicates, this is about all that is worth it to filter ItemObject list by
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=I2YhWaIt}Goods"), (object o) => ((ItemObject)o).IsTradeGood));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=iFg5N7r3}One Handed Weapon"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.OneHandedWeapon));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=baHmYsx3}Two Handed Weapon"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.TwoHandedWeapon));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=haax8kMa}Polearm"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Polearm));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=MW8rlyfL}Thrown"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Thrown));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=5rj7xQE4}Bow"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Bow));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=TTWL7RLe}Crossbow"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Crossbow));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=gFtu0j4T}Arrows"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Arrows));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=wrbea2oa}Bolts"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Bolts));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=O3dhjtOS}Head Armor"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.HeadArmor));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=HkfY3Ds5}Body Armor"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.BodyArmor));
            // The Foot Armor filter matches ItemTypeEnum.LegArmor.
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=11aiaODt}Foot Armor"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.LegArmor));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=7Xynf4IA}Hand Armor"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.HandArmor));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=LwfILaRH}Horse"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Horse));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=b5t34yLX}Horse Harness"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.HorseHarness));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=Jd0Kq9lD}Shield"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Shield));
            filterItems.Add(new EncyclopediaFilterItem(new TextObject("{=7a3aryUB}Animal"), (object o) => ((ItemObject)o).ItemType == ItemObject.ItemTypeEnum.Animal));
            // All of these filters sit in a single group titled Type.
            filterGroups.Add(new EncyclopediaFilterGroup(filterItems, new TextObject("{=zMMqgxb1}Type")));
            _filters = filterGroups;
        }

    }

}
