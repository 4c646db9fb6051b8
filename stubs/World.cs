// Stands in for the game: fills its lists from a world file and loads a module from its SubModule.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.MountAndBlade
{
    public static class World
    {
        public static void Load(XElement world)
        {
            GameTexts.Texts = world.Elements("Text").ToDictionary(t => (string)t.Attribute("id"), t => t.Value);
            ItemObject.All = world.Elements("Item").Select((x, i) => new ItemObject
            {
                Id = i,
                StringId = (string)x.Attribute("id"),
                Name = new TextObject((string)x.Attribute("name")),
                ItemType = (ItemObject.ItemTypeEnum)Enum.Parse(typeof(ItemObject.ItemTypeEnum), (string)x.Attribute("type")),
                Value = (int)x.Attribute("value"),
                Weight = (float)x.Attribute("weight"),
                IsInitialized = (bool?)x.Attribute("initialized") ?? true,
                WeaponComponent = x.Elements("Usage").Any() ? new WeaponComponent { Usages = x.Elements("Usage").Select(u => new WeaponUsage { SwingDamage = (int)u.Attribute("swing"), ThrustDamage = (int)u.Attribute("thrust") }).ToList() } : null
            }).ToList();
            var items = ItemObject.All.ToDictionary(i => i.StringId);
            Town.AllTowns = world.Elements("Town").Select(x => Fill(new Town(), x, items)).ToList();
            Village.All = world.Elements("Village").Select(x => Fill(new Village(), x, items)).ToList();
            CharacterObject.All = world.Elements("Character").Select(x => new CharacterObject
            {
                Name = new TextObject((string)x.Attribute("name")),
                IsHero = (bool?)x.Attribute("hero") ?? false,
                IsSoldier = (bool?)x.Attribute("soldier") ?? false,
                AllEquipments = x.Elements("Equipment").Select(e =>
                {
                    var equipment = new Equipment();
                    var ids = e.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ids.Length; i++)
                        equipment[i] = new EquipmentElement(items[ids[i]]);
                    return equipment;
                }).ToList()
            }).ToList();
        }

        public static void LoadModule(string folder)
        {
            foreach (XElement subModule in XElement.Load(Path.Combine(folder, "SubModule.xml")).Descendants("SubModule"))
            {
                // Unlike the game, which loads each submodule DLL from the module's bin folder and
                // calls further lifecycle methods, this stub loads the assembly by name through
                // the runtime's usual probing and calls only OnSubModuleLoad.
                Assembly assembly = Assembly.Load(Path.GetFileNameWithoutExtension((string)subModule.Element("DLLName").Attribute("value")));
                ((MBSubModuleBase)Activator.CreateInstance(assembly.GetType((string)subModule.Element("SubModuleClassType").Attribute("value")))).Load();
            }
        }

        private static T Fill<T>(T place, XElement x, Dictionary<string, ItemObject> items) where T : SettlementComponent
        {
            place.Name = new TextObject((string)x.Attribute("name"));
            place.PriceFactor = (double)x.Attribute("prices");
            place.Settlement.ItemRoster.AddRange(x.Elements("Stock").Select(s => new ItemRosterElement(items[(string)s.Attribute("item")], (int)s.Attribute("amount"))));
            return place;
        }
    }
}
