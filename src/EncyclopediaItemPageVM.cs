/*
 * Builds the detail view model for one item: a header from CustomItemVM, plus lists of towns,
 * villages, heroes and soldiers. The constructor reads the item from the page args and creates all
 * four binding lists. It then runs FindItem, which clears and fills those lists, so the lists must
 * exist before FindItem is called. DataPatch creates this view model for any page whose
 * HomePageOrderIndex is 6. Data is gathered once, at construction, so later price or stock changes
 * do not show until a new instance is built.
 */
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia;
using TaleWorlds.Core;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace ItemEncyclopedia
{
    [EncyclopediaViewModel(typeof(ItemObject))]
    //implements the vm as searched by the dummy page named as "EncyclopediaItemPage**VM**"
    public class EncyclopediaItemPageVM : EncyclopediaPageVM
    {
        //Towns, Villages, Heroes and Troops that own this item
        private MBBindingList<CustomSettlementVM> townsItemData;
        private MBBindingList<CustomSettlementVM> villagesItemData;
        private MBBindingList<BindingListStringItem> heroItemData;
        private MBBindingList<BindingListStringItem> troopItemData;
        //this is based on argument provided in the constructor, using the CustomItemVM for nice header values
        private readonly ItemObject itemObj;
        private CustomItemVM item;
        //these are the name and description in the title i guess
        private string _descriptionText;
        private string _nameText;

        public EncyclopediaItemPageVM(EncyclopediaPageArgs args)
        : base(args)
        {
            // Precondition: base.Obj must be an ItemObject. The as-cast gives null otherwise, and
            // SetItem, FindItem and GetName all use itemObj.
            itemObj = base.Obj as ItemObject;
            TownsItemData = new MBBindingList<CustomSettlementVM>();
            VillagesItemData = new MBBindingList<CustomSettlementVM>();
            TroopItemData = new MBBindingList<BindingListStringItem>();
            HeroItemData = new MBBindingList<BindingListStringItem>();
            // The header is assigned to the field directly, so no Item change notification is
            // raised during construction.
            item = new CustomItemVM();
            item.SetItem(itemObj, 0);
            FindItem();
        }

        public override string GetName() => this.itemObj.Name.ToString();

        public override string GetNavigationBarURL()
        {
            // Builds a breadcrumb of three parts joined by backslashes: a Home link, a link to the
            // ListPage-Items page, and the item's plain name.
            return HyperlinkTexts.GetGenericHyperlinkText("Home", GameTexts.FindText("str_encyclopedia_home").ToString()) + " \\ " + HyperlinkTexts.GetGenericHyperlinkText("ListPage-Items", GameTexts.FindText("str_item_tag_name").ToString()) + " \\ " + this.GetName();
        }

        private void FindItem()
        {
            // Clearing first lets FindItem run again without duplicating rows.
            TownsItemData.Clear();
            VillagesItemData.Clear();
            HeroItemData.Clear();
            TroopItemData.Clear();
            // Every town gets a row, whether or not it stocks the item.
            foreach (Town town in Town.AllTowns)
            {
                CustomSettlementVM sellItemVM = new CustomSettlementVM();
                sellItemVM.SettlementName = town.Name.ToString();
                // The roster check uses an ItemRosterElement built from the item with amount 0.
                // Only when it passes is GetItemPrice called with false and the stock count read;
                // otherwise both stay null.
                if (town.Settlement.ItemRoster.Contains(new ItemRosterElement(itemObj, 0)))
                {
                    sellItemVM.PriceSelling= town.GetItemPrice(itemObj, MobileParty.MainParty, false).ToString();
                    // Stock is the quantity of this item in the town's roster.
                    sellItemVM.Amount = town.Settlement.ItemRoster.GetItemNumber(itemObj).ToString();
                }
                // The price from GetItemPrice called with true is set for every town, stocked or
                // not.
                sellItemVM.PriceBuying = town.GetItemPrice(itemObj, MobileParty.MainParty, true).ToString();
                TownsItemData.Add(sellItemVM);
            }
            foreach (Village village in Village.All)
            {
                CustomSettlementVM sellItemVM = new CustomSettlementVM();
                sellItemVM.SettlementName = village.Name.ToString();
                // Villages follow the same rule as towns, but they never get an Amount.
                if (village.Settlement.ItemRoster.Contains(new ItemRosterElement(itemObj, 0)))
                {
                    sellItemVM.PriceSelling = village.GetItemPrice(itemObj, MobileParty.MainParty, false).ToString();
                }
                sellItemVM.PriceBuying = village.GetItemPrice(itemObj, MobileParty.MainParty, true).ToString();
                VillagesItemData.Add(sellItemVM);
            }
            // Only armor, horse, saddle or weapon items are searched for in character equipment.
            // For any other item the hero and troop lists stay empty.
            if (itemObj.HasArmorComponent || itemObj.HasHorseComponent || itemObj.HasSaddleComponent || itemObj.WeaponComponent != null)
            {
                foreach (CharacterObject troop in CharacterObject.All)
                {
                    // escapeAll carries a match out of the slot loop, so the character's remaining
                    // equipment sets are skipped and each character is listed at most once.
                    bool escapeAll = false;
                    foreach (Equipment equip in troop.AllEquipments)
                    {
                        // Slot indexes 0 through 11 are checked. Empty slots are skipped before
                        // Item is read, and items are compared by Id.
                        for (int i = 0; i < 12; i++)
                            if (!equip[i].IsEmpty)
                                if (equip[i].Item.Id == itemObj.Id)
                                {
                                    // A hero goes to HeroItemData and a non-hero soldier to
                                    // TroopItemData. A character that is neither is never added,
                                    // and its scan carries on through its other equipment sets.
                                    if (troop.IsHero)
                                    {
                                        HeroItemData.Add(new BindingListStringItem(troop.Name.ToString()));
                                        escapeAll = true;
                                        break;
                                    }
                                    else if (troop.IsSoldier)
                                    {
                                        TroopItemData.Add(new BindingListStringItem(troop.Name.ToString()));
                                        escapeAll = true;
                                        break;
                                    }
                                }
                        if (escapeAll)
                        {
                            break;
                        }
                    }
                }
            }
        }
        [DataSourceProperty]
        public string NameText
        {
            get => _nameText;
            set
            {
                if (value != _nameText)
                {
                    _nameText = value;
                    OnPropertyChanged("NameText");
                }
            }
        }

        [DataSourceProperty]
        public string DescriptionText
        {
            get => _descriptionText;
            set
            {
                if (value != _descriptionText)
                {
                    _descriptionText = value;
                    OnPropertyChanged("DescriptionText");
                }
            }
        }

        [DataSourceProperty]
        public CustomItemVM Item
        {
            get => item;
            set
            {
                if (value != item)
                {
                    item = value;
                    OnPropertyChanged("Item");
                }
            }
        }

        /// <summary>
        /// The list setters notify only when a different list instance is assigned. Adding or
        /// clearing rows goes through the list itself.
        /// </summary>
        [DataSourceProperty]
        public MBBindingList<CustomSettlementVM> TownsItemData
        {
            get => townsItemData;
            set
            {
                if (value != townsItemData)
                {
                    townsItemData = value;
                    OnPropertyChanged("TownsItemData");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<CustomSettlementVM> VillagesItemData
        {
            get => villagesItemData;
            set
            {
                if (value != villagesItemData)
                {
                    villagesItemData = value;
                    OnPropertyChanged("VillagesItemData");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<BindingListStringItem> HeroItemData
        {
            get => heroItemData;
            set
            {
                if (value != heroItemData)
                {
                    heroItemData = value;
                    OnPropertyChanged("HeroItemData");
                }
            }
        }

        [DataSourceProperty]
        public MBBindingList<BindingListStringItem> TroopItemData
        {
            get => troopItemData;
            set
            {
                if (value != troopItemData)
                {
                    troopItemData = value;
                    OnPropertyChanged("TroopItemData");
                }
            }
        }
    }
}
