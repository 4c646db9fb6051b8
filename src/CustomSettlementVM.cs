/*
 * Holds one settlement's row for the item page: its name, two prices and a stock count, all as
 * display strings. EncyclopediaItemPageVM.FindItem builds one per town and village and adds it to
 * a binding list. Each setter raises a change notification only when the new value differs, so
 * assigning the same text again sends nothing.
 */
using TaleWorlds.Library;

namespace ItemEncyclopedia
{
    public class CustomSettlementVM : ViewModel
    {
        /// <summary>
        /// These backing fields start null. FindItem leaves the selling price and amount unset when
        /// the settlement's roster lacks the item, and it never sets amount for villages.
        /// </summary>
        private string settlementName;
        private string priceBuying;
        private string priceSelling;
        private string amount;

        public CustomSettlementVM()
        {
        }

        [DataSourceProperty]
        public string SettlementName
        {
            get => settlementName;
            set
            {
                if (value != settlementName)
                {
                    settlementName = value;
                    OnPropertyChanged("SettlementName");
                }
            }
        }

        [DataSourceProperty]
        public string PriceBuying
        {
            get => priceBuying;
            set
            {
                if (value != priceBuying)
                {
                    priceBuying = value;
                    OnPropertyChanged("PriceBuying");
                }
            }
        }

        [DataSourceProperty]
        public string PriceSelling
        {
            get => priceSelling;
            set
            {
                if (value != priceSelling)
                {
                    priceSelling = value;
                    OnPropertyChanged("PriceSelling");
                }
            }
        }

        [DataSourceProperty]
        public string Amount
        {
            get => amount;
            set
            {
                if (value != amount)
                {
                    amount = value;
                    OnPropertyChanged("Amount");
                }
            }
        }
    }
}
