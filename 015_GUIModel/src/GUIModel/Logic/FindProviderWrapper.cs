/*
 * Fuzzy search over provider labels. Find trims and lowercases the query, also builds a
 * transliterated copy through Translit, and keeps each provider whose lowercased label
 * StringSimilarComparer finds similar to either form. Duplicates and providers whose parent's id
 * is "hidden" are skipped, and results keep the order of the provider list.
 */
using System.Collections.Generic;
using GUIModel.Model;
using Helpers.Text;

namespace GUIModel.Logic
{
    /// <summary>
    /// Условия поиска
    /// </summary>
    public class FindProviderWrapper
    {
        private static List<ProviderElement> Providers { get; set; }

        public FindProviderWrapper(List<ProviderElement> providers)
        {
            Providers = providers;
        }

        /// <summary>
        /// Поиск
        /// </summary>
        /// <param name="filter"></param>
        public List<GUIElement> Find(string filter)
        {
            var result = new List<GUIElement>();

            // Сравниватель поиска (ignorecase)
            var comparer = new StringSimilarComparer();

            filter = filter.Trim().ToLower();
            // Перевод текста введенного в транслит
            var translit = Translit(filter);

            foreach (var provider in Providers)
            {
                if(comparer.Equals(filter, provider.UIElement.Label.ToLower()) ||
                    comparer.Equals(translit, provider.UIElement.Label.ToLower()))
                {
                    if (!result.Contains(provider))
                    {
                        // Добавление для спсика
                        if(provider.Parent == null || provider.Parent.GetId() != "hidden")
                            result.Add(provider);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Falls back to the query itself when TranslitConverter yields null or empty, so the
        /// second comparison repeats the first instead of comparing against nothing.
        /// </summary>
        private static string Translit(string filter)
        {
            var translit = string.Empty;
            TranslitConverter.ConvertWord(filter, out translit);

            // Если вдруг не прошло преобразование, то просто делаем копию
            if (string.IsNullOrEmpty(translit))
                translit = filter;

            return translit.Trim().ToLower();
        }
    }
}
