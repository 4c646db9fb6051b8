using HarmonyLib;
using SandBox.GauntletUI;
using TaleWorlds.CampaignSystem.Encyclopedia;
using TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace ItemEncyclopedia
{
    internal class IESubModule : MBSubModuleBase
    {
        protected override void OnSubModuleLoad()
        {
            // PatchAll applies every HarmonyPatch class in this assembly, including the two below.
            var harmony = new Harmony("ItemEncyclopedia");
            harmony.PatchAll();
        }
    }

    //dummy page is not matched with a VM correctly and default value is null, seems to be inserted before encyclopedia data page loading workflow
    [HarmonyPatch(typeof(EncyclopediaData))]
    internal class DataPatch
    {
        [HarmonyPostfix] //prefix does no good because we want the pages to be loaded first, so no changes at all in the actual game here
        [HarmonyPatch("GetEncyclopediaPageInstance")]
        public static void AddVM(ref EncyclopediaPageVM __result, EncyclopediaPage page, object o)
        {
            // Pages are matched by HomePageOrderIndex 6, the value set in
            // DefaultEncyclopediaItemPage. Any other page with that index would also receive this
            // view model.
            if (6 == page.HomePageOrderIndex)
            {
                // The second page argument is passed as null.
                EncyclopediaPageArgs args = new EncyclopediaPageArgs(o, null);
                __result = new EncyclopediaItemPageVM(args);
            }
        }
    }

    //dummy page is not added properly, as in its non existent in the first place and the encyclopedia just ignores it
    //as it is created as such in encyclopedia manager
    [HarmonyPatch(typeof(EncyclopediaManager))]
    internal class ManagerPatch
    {
        [HarmonyPostfix]
        [HarmonyPatch("CreateEncyclopediaPages")]
        public static void AddPage(EncyclopediaManager __instance)
        {
            // This runs after the game has created its own pages, so the dictionary already
            // exists. Add throws if an ItemObject page is already registered.
            DefaultEncyclopediaItemPage newPg = new DefaultEncyclopediaItemPage();
            //just as an example to bypass access to _pages through harmony as it is private here
            var pagesField = typeof(EncyclopediaManager).GetField("_pages", System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
            var pages = pagesField.GetValue(__instance);

            ((System.Collections.Generic.Dictionary<System.Type, EncyclopediaPage>)pages).Add(typeof(ItemObject), newPg);
            // The dictionary is changed in place; writing it back stores the same reference again.
            pagesField.SetValue(__instance, pages);
        }
    }
}
