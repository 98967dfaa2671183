using System;
using System.Collections.Generic;
using System.Linq;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;
using Core.Finances.Payments.Model;
using Helpers;

namespace Core.Checks.Encashments
{
    /// <summary>
    /// Фабрика сбора чеков выемки
    /// </summary>
    public class EncashmentCheckFactory
    {
        private readonly int[] banknoteNominals;

        private readonly int[] coinNominals;

        private readonly string currencyName;

        private string ReceiptText { get; set; }

        public EncashmentCheckFactory(int[] banknoteNominals, int[] coinNominals, string currencyName)
        {
            this.banknoteNominals = banknoteNominals;
            this.coinNominals = coinNominals;
            this.currencyName = currencyName;
        }

        /// <summary>
        /// Текст чека выемки по текущему составу инкассации
        /// </summary>
        public string CurrentEncashmentText(CurrentEncashment encashment, EncashmentTypeEnum type, int terminal, string performer, string address, string additionalText)
        {
            return GetText(EncashmentBuilder.BuildEncashment(encashment, type), "Инкассация " + type.GetTypeDescription(), terminal, performer, address, additionalText);
        }

        /// <summary>
        /// Текст чека выемки по инкассации из хранилища
        /// </summary>
        public string EncashmentText(Encashment encashment, int terminal, string performer, string address, string additionalText)
        {
            return GetText(encashment, string.Format("Инкассация № {0}", encashment.Id), terminal, performer, address, additionalText);
        }

        private string GetText(Encashment encashment, string title, int terminal, string performer, string address, string additionalText)
        {
            ReceiptText = string.Empty;

            AddLine("<center><b>*** ЧЕК ВЫЕМКИ ***</b></center>");
            AddLine(string.Format("<center>{0}</center>", title));
            AddLine("<hr />");
            AddLine(string.Format("Номер терминала: {0}", terminal));
            AddLine(string.Format("Адрес: {0}", address));
            AddLine(string.Format("Дата/время: {0:dd.MM.yyyy HH:mm:ss}", encashment.EncashmentDate));
            AddLine(string.Format("Инкассатор: {0}", performer));

            AddTable("Купюры", banknoteNominals, encashment.Details.Where(x => x.MoneyType == MoneyTypeEnum.Banknote).ToList(), encashment.BanknoteCount, encashment.BanknoteSum);
            AddTable("Монеты", coinNominals, encashment.Details.Where(x => x.MoneyType == MoneyTypeEnum.Coin).ToList(), encashment.CoinCount, encashment.CoinSum);

            AddLine("<hr />");
            AddLine(string.Format("<b>Итого: {0} {1}</b>", encashment.TotalSum, currencyName));
            AddLine("<hr />");
            AddLine("Подпись инкассатора: ____________");

            if (!string.IsNullOrEmpty(additionalText))
            {
                AddLine("<hr />");
                AddLine(additionalText);
            }

            return ReceiptText;
        }

        private void AddTable(string name, IEnumerable<int> nominals, List<EncashmentDetail> details, int count, int sum)
        {
            if (details.Count == 0)
            {
                return;
            }

            AddLine("<hr />");
            AddLine(string.Format("<b>{0}</b>", name));
            foreach (int nominal in nominals.Union(details.Select(x => x.Nominal)).OrderBy(x => x))
            {
                int nominalCount = details.Where(x => x.Nominal == nominal).Sum(x => x.Count);
                AddLine(string.Format("{0} {1} x {2} = {3} {1}", nominal, currencyName, nominalCount, nominal * nominalCount));
            }

            AddLine(string.Format("Количество: {0}, сумма: {1} {2}", count, sum, currencyName));
        }

        private void AddLine(string line)
        {
            ReceiptText += line + Environment.NewLine;
        }
    }
}
