// Stands in for the game: its view model base, text, object manager and module base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TaleWorlds.Core;

namespace TaleWorlds.Library
{
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class DataSourcePropertyAttribute : Attribute { }

    public class MBBindingList<T> : List<T> { }
}

namespace TaleWorlds.Core.ViewModelCollection
{
    public class BindingListStringItem : Library.ViewModel
    {
        public BindingListStringItem(string value) { Item = value; }

        [Library.DataSourceProperty]
        public string Item { get; set; }
    }
}

namespace TaleWorlds.Localization
{
    public class TextObject
    {
        private readonly string value;

        public TextObject(string value) { this.value = value; }

        /// <summary>
        /// Unlike the game, which localizes by the id and fills in text variables, this stub only
        /// drops a leading {=id} tag, so {=x1}Sword reads Sword.
        /// </summary>
        public override string ToString() => value.StartsWith("{=") ? value.Substring(value.IndexOf('}') + 1) : value;
    }
}

namespace TaleWorlds.ObjectSystem
{
    public class MBObjectManager
    {
        private readonly Dictionary<Type, string> prefixes = new Dictionary<Type, string> { { typeof(ItemObject), "Item" } };

        public static MBObjectManager Instance { get; } = new MBObjectManager();

        public string FindRegisteredClassPrefix(Type type) => prefixes[type];
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected virtual void OnSubModuleLoad() { }

        internal void Load() => OnSubModuleLoad();
    }
}
