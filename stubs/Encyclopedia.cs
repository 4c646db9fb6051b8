// Stands in for the game: its encyclopedia pages, their view models and the screen data that opens them.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem.Encyclopedia;
using TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem.Encyclopedia
{
    public class EncyclopediaModelAttribute : Attribute
    {
        public EncyclopediaModelAttribute(Type type) { }
    }

    public abstract class EncyclopediaPage
    {
        protected IEnumerable<EncyclopediaListItem> _items;
        protected IEnumerable<EncyclopediaFilterGroup> _filters;

        public int HomePageOrderIndex { get; protected set; }

        public virtual string GetViewFullyQualifiedName() => null;

        public virtual TextObject GetName() => null;

        public virtual TextObject GetDescriptionText() => null;

        public virtual string GetImageID() => null;

        public virtual bool IsValidEncyclopediaItem(object o) => false;

        public IEnumerable<EncyclopediaListItem> GetListItems() => _items;

        public IEnumerable<EncyclopediaFilterGroup> GetFilterItems() => _filters;
    }

    public class EncyclopediaListItem
    {
        public EncyclopediaListItem(object obj, string name, string description, string id, string typeName)
        {
            Object = obj;
            Name = name;
            Id = id;
            TypeName = typeName;
        }

        public object Object { get; }
        public string Name { get; }
        public string Id { get; }
        public string TypeName { get; }
    }

    public class EncyclopediaFilterItem
    {
        public EncyclopediaFilterItem(TextObject name, Predicate<object> predicate)
        {
            Name = name;
            Predicate = predicate;
        }

        public TextObject Name { get; }
        public Predicate<object> Predicate { get; }
    }

    public class EncyclopediaFilterGroup
    {
        public EncyclopediaFilterGroup(List<EncyclopediaFilterItem> filters, TextObject name)
        {
            Filters = filters;
            Name = name;
        }

        public List<EncyclopediaFilterItem> Filters { get; }
        public TextObject Name { get; }
    }

    public class EncyclopediaManager
    {
        private Dictionary<Type, EncyclopediaPage> _pages;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateEncyclopediaPages() => _pages = new Dictionary<Type, EncyclopediaPage>();

        public IEnumerable<EncyclopediaPage> GetEncyclopediaPages() => _pages.Values;

        public EncyclopediaPage GetPageOf(Type type) => _pages[type];
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.Encyclopedia
{
    public class EncyclopediaViewModelAttribute : Attribute
    {
        public EncyclopediaViewModelAttribute(Type type) { }
    }

    public class EncyclopediaPageArgs
    {
        public EncyclopediaPageArgs(object obj, object data) { Obj = obj; }

        public object Obj { get; }
    }

    public abstract class EncyclopediaPageVM : ViewModel
    {
        protected EncyclopediaPageVM(EncyclopediaPageArgs args) { Obj = args.Obj; }

        public object Obj { get; }

        public virtual string GetName() => null;

        public virtual string GetNavigationBarURL() => null;
    }
}

namespace SandBox.GauntletUI
{
    public class EncyclopediaData
    {
        private readonly EncyclopediaManager manager;

        public EncyclopediaData(EncyclopediaManager manager) { this.manager = manager; }

        public EncyclopediaPageVM GoToLink(object o) => GetEncyclopediaPageInstance(manager.GetPageOf(o.GetType()), o);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private EncyclopediaPageVM GetEncyclopediaPageInstance(EncyclopediaPage page, object o) => null;
    }
}
