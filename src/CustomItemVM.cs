/*
 * Holds the item page's header as display strings for the view to bind. SetItem fills all five
 * properties from an ItemObject. Each setter raises PropertyChanged only when the new string
 * differs from the stored one, so setting the same item again notifies nothing. Damage is built
 * from the one weapon usage chosen by the caller's index.
 */
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace ItemEncyclopedia
{
    /// <summary>
    /// The header of the item page. Values are preformatted strings so the view binds them
    /// directly; Damage stays blank for items without a weapon component.
    /// </summary>
    public class CustomItemVM : ViewModel
    {
        private string name;
        private string typeName;
        private string value;
        private string weight;
        private string damage;

        public CustomItemVM()
        {
        }

        /// <summary>
        /// When the item has a weapon component, alternativeUsageIndex must be a valid index into
        /// its Usages, or the list indexer throws; otherwise the index is never read. Example:
        /// usages (30, 12) and (5, 20) with index 1 give "Swing 5, Thrust 20".
        /// </summary>
        public void SetItem(ItemObject item, int alternativeUsageIndex)
        {
            Name = item.Name.ToString();
            TypeName = item.ItemType.ToString();
            Value = item.Value.ToString();
            // Value and Weight are formatted with the current culture, so a weight of 1.5 reads
            // 1,5 under a culture with a decimal comma.
            Weight = item.Weight.ToString();
            if (item.WeaponComponent != null)
            {
                WeaponUsage usage = item.WeaponComponent.Usages[alternativeUsageIndex];
                Damage = "Swing " + usage.SwingDamage + ", Thrust " + usage.ThrustDamage;
            }
            else
            {
                Damage = "";
            }
        }

        /// <summary>
        /// Every property here carries DataSourceProperty, which the tests require of each name the
        /// view binds.
        /// </summary>
        [DataSourceProperty]
        public string Name
        {
            get => name;
            set
            {
                // String inequality compares contents, so assigning an equal string raises no
                // PropertyChanged.
                if (value != name)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [DataSourceProperty]
        public string TypeName
        {
            get => typeName;
            set
            {
                if (value != typeName)
                {
                    typeName = value;
                    OnPropertyChanged("TypeName");
                }
            }
        }

        [DataSourceProperty]
        public string Value
        {
            get => value;
            set
            {
                // Inside this setter, value names the incoming argument, so the field can only be
                // reached as this.value.
                if (value != this.value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        [DataSourceProperty]
        public string Weight
        {
            get => weight;
            set
            {
                if (value != weight)
                {
                    weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        [DataSourceProperty]
        public string Damage
        {
            get => damage;
            set
            {
                if (value != damage)
                {
                    damage = value;
                    OnPropertyChanged("Damage");
                }
            }
        }
    }
}
