/*
 * Tests the item encyclopedia module against the game classes. A static constructor loads the
 * module once, and each test's constructor reloads a small world and builds the pages afresh
 * through its own manager. Pages and page view models are reached through the calls the game
 * itself makes, CreateEncyclopediaPages and GoToLink, so assertions see what the module's patches
 * put there. Helpers reduce settlement rows to strings and walk the view's prefab, checking that
 * every bound name is a DataSourceProperty of the view model in scope.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using HarmonyLib;
using SandBox.GauntletUI;
using TaleWorlds.CampaignSystem.Encyclopedia;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace ItemEncyclopedia.Tests
{
    // The game's world is static and the patches hold for the whole process, so the module loads
    // once and the tests of this one class run one at a time.
    public class ModTests
    {
        /// <summary>
        /// This path is four folders above the test binaries' folder, so it depends on where the
        /// build places them.
        /// </summary>
        private static readonly string Module = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../module");
        private readonly EncyclopediaManager manager = new EncyclopediaManager();

        /// <summary>
        /// This runs once per process before the first instance, so the module's load step, and any
        /// patching it does, happens once for all tests.
        /// </summary>
        static ModTests() => World.LoadModule(Module);

        public ModTests()
        {
            // The world is rebuilt before every test. Item order fixes Ids 0 to 4, so
            // ItemObject.All[0] is the blade and All[1] the boots. The axe is marked not
            // initialized, and Ashford prices at 1.5.
            World.Load(XElement.Parse(@"<World>
  <Text id='str_item_tag_name'>Items</Text>
  <Text id='str_encyclopedia_home'>Home</Text>
  <Item id='blade' name='{=x1}Sword' type='OneHandedWeapon' category='weapons' value='100' weight='1.5'>
    <Usage swing='30' thrust='12'/><Usage swing='5' thrust='20'/>
  </Item>
  <Item id='boots' name='Boots' type='LegArmor' category='armor' value='50' weight='2'/>
  <Item id='grain' name='Grain' type='Goods' category='food' value='10' weight='1'/>
  <Item id='fish' name='Fish' type='Goods' category='food' value='20' weight='1'/>
  <Item id='axe' name='Axe' type='OneHandedWeapon' category='weapons' value='5' weight='1' initialized='false'/>
  <Town name='Ashford' prices='1.5'><Stock item='grain' amount='40'/><Stock item='fish' amount='2'/></Town>
  <Town name='Bree' prices='1'><Stock item='blade' amount='1'/></Town>
  <Village name='Brook' prices='1'><Stock item='grain' amount='9'/></Village>
  <Character name='Aldric' hero='true'><Equipment>grain blade</Equipment><Equipment>blade</Equipment></Character>
  <Character name='Spearman' soldier='true'><Equipment>blade</Equipment></Character>
  <Character name='Innkeeper'><Equipment>blade</Equipment></Character>
</World>"));
            manager.CreateEncyclopediaPages();
        }

        private EncyclopediaPage ItemsPage => manager.GetPageOf(typeof(ItemObject));

        /// <summary>
        /// Throws if no item has the id or if the page view model is not an EncyclopediaItemPageVM.
        /// </summary>
        private EncyclopediaItemPageVM Open(string id) => (EncyclopediaItemPageVM)new EncyclopediaData(manager).GoToLink(ItemObject.All.First(i => i.StringId == id));

        /// <summary>
        /// Joins name, buying price, selling price and amount with spaces. An empty value leaves a
        /// double space, as in "Ashford 120  ".
        /// </summary>
        private static string[] Rows(MBBindingList<CustomSettlementVM> rows) => rows.Select(r => $"{r.SettlementName} {r.PriceBuying} {r.PriceSelling} {r.Amount}").ToArray();

        [Fact]
        public void LoadingTheModulePatchesTheGame()
        {
            // Harmony records the id each patch was made under as its owner, so both methods must
            // be patched by ItemEncyclopedia.
            Assert.Contains("ItemEncyclopedia", Harmony.GetPatchInfo(AccessTools.Method(typeof(EncyclopediaManager), "CreateEncyclopediaPages")).Owners);
            Assert.Contains("ItemEncyclopedia", Harmony.GetPatchInfo(AccessTools.Method(typeof(EncyclopediaData), "GetEncyclopediaPageInstance")).Owners);
        }

        [Fact]
        public void ItemsPageListsInitializedItemsByNameWithLinks()
        {
            Assert.Equal(6, ItemsPage.HomePageOrderIndex);
            Assert.Equal("Items", ItemsPage.GetName().ToString());
            // The uninitialized axe is absent, and the list is in displayed-name order, so
            // {=x1}Sword sorts as Sword.
            Assert.Equal(new[] { "Boots", "Fish", "Grain", "Sword" }, ItemsPage.GetListItems().Select(e => e.Name));
            Assert.All(ItemsPage.GetListItems(), e => Assert.Equal("Item-" + ((ItemObject)e.Object).StringId, e.TypeName + "-" + e.Id));
            EncyclopediaFilterGroup group = Assert.Single(ItemsPage.GetFilterItems());
            Assert.Equal("Type", group.Name.ToString());
            // 17 equals the number of ItemTypeEnum members.
            Assert.Equal(17, group.Filters.Count);
        }

        [Fact]
        public void FiltersPickTheirType()
        {
            // Picked applies the named filter's predicate to every item in world order, the
            // uninitialized axe included.
            string[] Picked(string filter) => ItemObject.All.Where(i => ItemsPage.GetFilterItems().Single().Filters.Single(f => f.Name.ToString() == filter).Predicate(i)).Select(i => i.StringId).ToArray();
            Assert.Equal(new[] { "boots" }, Picked("Foot Armor"));
            Assert.Equal(new[] { "grain", "fish" }, Picked("Goods"));
        }

        [Fact]
        public void ItemPageShowsWhereToTradeAndWhoCarriesIt()
        {
            EncyclopediaItemPageVM page = Open("blade");
            Assert.Equal("<a href=\"event:Home\">Home</a> \\ <a href=\"event:ListPage-Items\">Items</a> \\ Sword", page.GetNavigationBarURL());
            Assert.Equal(new[] { "Sword", "OneHandedWeapon", "100", "1.5", "Swing 30, Thrust 12" }, new[] { page.Item.Name, page.Item.TypeName, page.Item.Value, page.Item.Weight, page.Item.Damage });
            // The first price equals GetItemPrice with isSelling true: 100 × 1.5 × 0.8 = 120 in
            // Ashford and 100 × 1 × 0.8 = 80 in Bree and Brook. The second, 100, and the amount 1
            // appear only for Bree, which stocks one blade.
            Assert.Equal(new[] { "Ashford 120  ", "Bree 80 100 1" }, Rows(page.TownsItemData));
            Assert.Equal(new[] { "Brook 80  " }, Rows(page.VillagesItemData));
            // Aldric is a hero and Spearman a soldier, both carrying the blade. The Innkeeper,
            // neither, appears in no list.
            Assert.Equal(new[] { "Aldric" }, page.HeroItemData.Select(h => h.Item));
            Assert.Equal(new[] { "Spearman" }, page.TroopItemData.Select(t => t.Item));
        }

        [Fact]
        public void TradeGoodCountsItsOwnStockAndHasNoCarriers()
        {
            EncyclopediaItemPageVM page = Open("grain");
            // Grain has value 10. Ashford gives 10 × 1.5 × 0.8 = 12 and 10 × 1.5 = 15 and stocks
            // 40; Bree stocks none and shows only 8. Brook stocks 9, yet its amount column stays
            // blank.
            Assert.Equal(new[] { "Ashford 12 15 40", "Bree 8  " }, Rows(page.TownsItemData));
            Assert.Equal(new[] { "Brook 8 10 " }, Rows(page.VillagesItemData));
            // Aldric's first equipment set holds grain, yet no hero is listed for it.
            Assert.Empty(page.HeroItemData);
            Assert.Empty(page.TroopItemData);
        }

        /// <summary>
        /// This page is not one the module defines, so it shows what the patched
        /// GetEncyclopediaPageInstance does for pages outside the module.
        /// </summary>
        private class OtherPage : EncyclopediaPage
        {
            public OtherPage() => HomePageOrderIndex = 3;
        }

        [Fact]
        public void DataPatchLeavesOtherPagesToTheGame()
        {
            MethodInfo pageInstance = AccessTools.Method(typeof(EncyclopediaData), "GetEncyclopediaPageInstance");
            // The method is private, so it is invoked by reflection. Its own body returns null, so
            // null here is the game's result passed through.
            Assert.Null(pageInstance.Invoke(new EncyclopediaData(manager), new object[] { new OtherPage(), ItemObject.All[0] }));
        }

        [Fact]
        public void HeaderDamageFollowsTheUsageIndex()
        {
            var header = new CustomItemVM();
            // All[0] is the blade, whose second usage is 5 and 20. All[1] is the boots, which have
            // no weapon component.
            header.SetItem(ItemObject.All[0], 1);
            Assert.Equal("Swing 5, Thrust 20", header.Damage);
            header.SetItem(ItemObject.All[1], 0);
            Assert.Equal("", header.Damage);
        }

        [Fact]
        public void ViewBindsOnlyDataSourceProperties()
        {
            // The prefab is found the same way the example program finds it: by the page's view
            // name under GUI/Prefabs.
            CheckBindings(XElement.Load(Path.Combine(Module, "GUI", "Prefabs", ItemsPage.GetViewFullyQualifiedName() + ".xml")), typeof(EncyclopediaItemPageVM));
        }

        /// <summary>
        /// Walks the prefab as Show does, but on types. A DataSource moves to the bound property's
        /// type, and @ texts are checked. A ListPanel's template is checked against the list type's
        /// first generic argument, such as CustomSettlementVM for
        /// MBBindingList&lt;CustomSettlementVM&gt;; a non-generic list type makes that index throw.
        /// </summary>
        private static void CheckBindings(XElement widget, Type vm)
        {
            string source = (string)widget.Attribute("DataSource"), text = (string)widget.Attribute("Text");
            if (source != null)
                vm = Bound(vm, source.Trim('{', '}')).PropertyType;
            if (text != null && text.StartsWith("@"))
                Bound(vm, text.Substring(1));
            if (widget.Name == "ListPanel")
            {
                vm = vm.GetGenericArguments()[0];
                widget = widget.Element("ItemTemplate");
            }
            foreach (XElement child in widget.Elements())
                CheckBindings(child, vm);
        }

        private static PropertyInfo Bound(Type vm, string name)
        {
            PropertyInfo property = vm.GetProperty(name);
            // The null-conditional keeps an unknown name from throwing before the assertion, which
            // then fails with the view model's name and the bound name.
            Assert.True(property?.GetCustomAttribute<DataSourcePropertyAttribute>() != null, vm.Name + " binds no [DataSourceProperty] " + name);
            return property;
        }
    }
}
