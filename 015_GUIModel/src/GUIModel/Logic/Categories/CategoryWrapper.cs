/*
 * Finds related provider ids to offer alongside a chosen provider. GetBindingServices classifies
 * the provider with GetCategory, first by looking its id up in a fixed category table and
 * otherwise by its place under the internet or transport groups of the GUIModelWrapper tree. It
 * then returns the ids of the paired category. Games and social networks point to each other,
 * internet points to both, and each country's cellular category points to its money-transfer
 * category and back. All other categories yield an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using GUIModel.Model;

namespace GUIModel.Logic.Categories
{
    /// <summary>
    /// Связывает категорию с множеством провайдеров
    /// </summary>
    public static class CategoryWrapper
    {
        /// <summary>
        /// Category to provider-id table, filled once by the static constructor and only read
        /// afterwards. No id appears in two lists, so GetCategory finds at most one match whatever
        /// the key order.
        /// </summary>
        private static Dictionary<Category, string[]> Bindings { get; set; }

        /// <summary>
        /// Internet, Transport, Fines, Taxes and None get no entry, so indexing Bindings with them
        /// would throw KeyNotFoundException; GetBindingServices indexes only keys added here.
        /// </summary>
        static CategoryWrapper()
        {
            var map = new Dictionary<Category, string[]>();

            map.Add(Category.Games, new[] { "4321", "420", "4399", "407", "4523" });
            map.Add(Category.SocialNetworks, new[] { "409", "406", "408", "439" });

            map.Add(Category.CellularTJK, new[] { "4051", "4437", "4045", "4159", "4047" });
            map.Add(Category.CellularUZB, new[] { "4042", "4446", "46" });
            map.Add(Category.CellularKAZ, new[] { "4465", "4004", "48" });
            map.Add(Category.CellularBLR, new[] { "4049" });
            map.Add(Category.CellularKGZ, new[] { "4043", "4158", "4464" });
            map.Add(Category.CellularGEO, new[] { "4044" });
            map.Add(Category.CellularMDA, new[] { "43" });
            

            map.Add(Category.MoneyTransferTJK, new[] { "6063" });
            map.Add(Category.MoneyTransferUZB, new[] { "6076" });
            map.Add(Category.MoneyTransferKAZ, new[] { "6061" });
            map.Add(Category.MoneyTransferBLR, new[] { "6058" });
            map.Add(Category.MoneyTransferKGZ, new[] { "6060" });
            map.Add(Category.MoneyTransferGEO, new[] { "6062" });
            map.Add(Category.MoneyTransferMDA, new[] { "6059" });

            // Внимание!
            // Транспорта пока ненет
            // Штрафов пока нет
            // Налогов и прочего нет

            Bindings = map;
        }

        /// <summary>
        /// Returns a new list on each call, filled from the partner category's array, so callers
        /// may change it without touching the table. Example: a provider with id "4049" is
        /// classified CellularBLR and gets ["6058"], while "6063" is MoneyTransferTJK and gets the
        /// five CellularTJK ids.
        /// </summary>
        public static List<string> GetBindingServices(ProviderElement provider)
        {
            var bindings = new List<string>();

            switch (GetCategory(provider))
            {
                // Internet has no table entry and comes only from group membership; it receives
                // both the Games and SocialNetworks ids.
                case Category.Internet:
                    bindings.AddRange(Bindings[Category.Games]);
                    bindings.AddRange(Bindings[Category.SocialNetworks]);
                    break;
                case Category.SocialNetworks:
                    bindings.AddRange(Bindings[Category.Games]);
                    break;
                case Category.Games:
                    bindings.AddRange(Bindings[Category.SocialNetworks]);
                    break;
                // Биндинги для сотовой связи
                case Category.CellularTJK:
                    bindings.AddRange(Bindings[Category.MoneyTransferTJK]);
                    break;
                case Category.CellularUZB:
                    bindings.AddRange(Bindings[Category.MoneyTransferUZB]);
                    break;
                case Category.CellularKAZ:
                    bindings.AddRange(Bindings[Category.MoneyTransferKAZ]);
                    break;
                case Category.CellularBLR:
                    bindings.AddRange(Bindings[Category.MoneyTransferBLR]);
                    break;
                case Category.CellularKGZ:
                    bindings.AddRange(Bindings[Category.MoneyTransferKGZ]);
                    break;
                case Category.CellularGEO:
                    bindings.AddRange(Bindings[Category.MoneyTransferGEO]);
                    break;
                case Category.CellularMDA:
                    bindings.AddRange(Bindings[Category.MoneyTransferMDA]);
                    break;

                // Биндинги денежных переводов
                case Category.MoneyTransferTJK:
                    bindings.AddRange(Bindings[Category.CellularTJK]);
                    break;
                case Category.MoneyTransferUZB:
                    bindings.AddRange(Bindings[Category.CellularUZB]);
                    break;
                case Category.MoneyTransferKAZ:
                    bindings.AddRange(Bindings[Category.CellularKAZ]);
                    break;
                case Category.MoneyTransferBLR:
                    bindings.AddRange(Bindings[Category.CellularBLR]);
                    break;
                case Category.MoneyTransferKGZ:
                    bindings.AddRange(Bindings[Category.CellularKGZ]);
                    break;
                case Category.MoneyTransferGEO:
                    bindings.AddRange(Bindings[Category.CellularGEO]);
                    break;
                case Category.MoneyTransferMDA:
                    bindings.AddRange(Bindings[Category.CellularMDA]);
                    break;

                // None, Fines, Taxes, Transport and any value not named in the switch add nothing,
                // so the result is empty.
                case Category.None:
                    break;
                // биндинги для недефиннированных категорий (их еще нет)
                case Category.Fines:
                    break;
                case Category.Taxes:
                    break;
                case Category.Transport:
                    break;
            }

            return bindings;
        }

        /// <summary>
        /// Checks the table first, so a listed id wins over group membership. Unlisted providers
        /// are then tested for the internet group, then transport, and otherwise fall back to None.
        /// Fines and Taxes are never returned here.
        /// </summary>
        private static Category GetCategory(ProviderElement provider)
        {
            foreach (var category in Bindings.Keys)
            {
                if (Bindings[category].Contains(provider.Provider.ProviderId))
                {
                    return category;
                }
            }


            // IncludedInGroup climbs the Parent chain and stops at Root, so a provider counts as
            // internet if any ancestor group below the root has that code.
            if (GUIModelWrapper.IncludedInGroup(provider, "internet"))
            {
                return Category.Internet;
            }

            if (GUIModelWrapper.IncludedInGroup(provider, "transport"))
            {
                return Category.Transport;
            }

            return Category.None;
        }
    }
}
