// Does the game's part: loads the world and the module, creates the encyclopedia pages and shows the Items page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SandBox.GauntletUI;
using TaleWorlds.CampaignSystem.Encyclopedia;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Main reads args[0] as the module folder, args[1] as the world file, args[2] as an
            // optional item StringId to open and args[3] as an optional filter name. It returns 1
            // when args[2] names no item and 0 otherwise.
            World.Load(XElement.Load(args[1]));
            World.LoadModule(args[0]);
            var manager = new EncyclopediaManager();
            // This runs after LoadModule, so any patch the module applies in its load step is
            // already in place when the pages are built.
            manager.CreateEncyclopediaPages();
            Console.WriteLine("Home:");
            foreach (EncyclopediaPage page in manager.GetEncyclopediaPages().OrderBy(p => p.HomePageOrderIndex))
                Console.WriteLine("  " + page.HomePageOrderIndex + " " + page.GetName());
            // GetPageOf indexes a dictionary by type, so this throws if no page was registered for
            // ItemObject.
            EncyclopediaPage items = manager.GetPageOf(typeof(ItemObject));
            // First throws when no filter in any group has that name. Names are compared as
            // displayed, after TextObject.ToString.
            EncyclopediaFilterItem filter = args.Length > 3 ? items.GetFilterItems().SelectMany(g => g.Filters).First(f => f.Name.ToString() == args[3]) : null;
            Console.WriteLine(items.GetName() + (filter == null ? "" : " (" + filter.Name + ")") + ":");
            // With no filter every list entry prints; otherwise only entries whose Object the
            // predicate accepts.
            foreach (EncyclopediaListItem entry in items.GetListItems().Where(e => filter == null || filter.Predicate(e.Object)))
                Console.WriteLine("  " + entry.Name + " [" + entry.TypeName + "-" + entry.Id + "]");
            // With no id the page's first list entry is opened, which throws on an empty list. An
            // unknown id gives null and exit code 1.
            object item = args.Length > 2 ? ItemObject.All.FirstOrDefault(i => i.StringId == args[2]) : items.GetListItems().First().Object;
            if (item == null)
            {
                Console.WriteLine("Unknown item: " + args[2]);
                return 1;
            }
            var vm = new EncyclopediaData(manager).GoToLink(item);
            Console.WriteLine();
            Console.WriteLine(vm.GetNavigationBarURL());
            // The view's prefab is found by the page's view name under GUI/Prefabs in the module
            // folder, and rendering starts outside any list row.
            Show(XElement.Load(Path.Combine(args[0], "GUI", "Prefabs", items.GetViewFullyQualifiedName() + ".xml")), vm, null);
            return 0;
        }

        // Prints each text the widget shows; the texts of a list row are gathered into one line.
        private static void Show(XElement widget, object vm, List<string> row)
        {
            // A DataSource such as {Item} moves the binding context to that property of the
            // current view model, for this widget and all its children.
            string source = (string)widget.Attribute("DataSource");
            if (source != null)
                vm = Property(vm, source.Trim('{', '}'));
            string text = (string)widget.Attribute("Text");
            if (text != null)
            {
                // A Text starting with @ is read from the view model property of that name; any
                // other text prints as written.
                text = text.StartsWith("@") ? (string)Property(vm, text.Substring(1)) : text;
                if (row == null)
                    Console.WriteLine(text);
                else
                    row.Add(text);
            }
            // A ListPanel's view model must be enumerable. Each row's ItemTemplate children bind
            // to that row and print as one line joined by " | ". Below a row, other widgets pass
            // the same list down, so nested texts join that row.
            if (widget.Name == "ListPanel")
                foreach (object rowVM in (IEnumerable)vm)
                {
                    var cells = new List<string>();
                    foreach (XElement child in widget.Element("ItemTemplate").Elements())
                        Show(child, rowVM, cells);
                    Console.WriteLine("  " + string.Join(" | ", cells));
                }
            else
                foreach (XElement child in widget.Elements())
                    Show(child, vm, row);
        }

        /// <summary>
        /// This reads the property from the runtime type. For a name with no such property,
        /// GetProperty gives null and the call throws a NullReferenceException.
        /// </summary>
        private static object Property(object vm, string name) => vm.GetType().GetProperty(name).GetValue(vm);
    }
}
