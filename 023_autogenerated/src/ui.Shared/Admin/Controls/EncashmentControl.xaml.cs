/*
 * Shows the current encashment as per-nominal counts of banknotes and coins, each in its own
 * two-column grid, with a summary text below. The constructor reads both nominal lists once from
 * EncashmentBaseWrapper, adds the same number of rows to both grids and then draws. Redraw repeats
 * the drawing, which clears both grids and re-reads EncashmentBaseWrapper.CurrentEncashment each
 * time. Rows are added only in the constructor, so the nominal lists must stay as they were read
 * then.
 */
namespace ui.Shared.Admin.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Core.Finances.Encashments;
    using Core.Finances.Encashments.Model;
    using Core.Finances.Payments.Model;

    /// <summary>
    /// Interaction logic for EncashmentControl.xaml
    /// </summary>
    public partial class EncashmentControl
    {
        /// <summary>
        /// Номиналы купюр
        /// </summary>
        private int[] BanknoteNominals { get; set; }

        /// <summary>
        /// Номиналы монет
        /// </summary>
        private int[] CoinNominals { get; set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EncashmentControl"/>.
        /// </summary>
        public EncashmentControl()
        {
            this.InitializeComponent();

            this.BanknoteNominals = EncashmentBaseWrapper.GetNominals(MoneyTypeEnum.Banknote);
            this.CoinNominals = EncashmentBaseWrapper.GetNominals(MoneyTypeEnum.Coin);

            var maxRowCount = this.BanknoteNominals.Length > this.CoinNominals.Length
                ? this.BanknoteNominals.Length
                : this.CoinNominals.Length;

            // This is half the longer list, rounded up, since each grid has two columns. With 7
            // banknote and 5 coin nominals, maxRowCount is 7 and both grids get 4 rows, so the
            // coin grid's rows line up with the banknote grid.
            var maxRowCount2 = maxRowCount % 2 == 0 ? maxRowCount / 2 : maxRowCount / 2 + 1;

            for (var i = 0; i < maxRowCount2; i++)
            {
                this.BanknoteGrid.RowDefinitions.Add(new RowDefinition());
                this.CoinGrid.RowDefinitions.Add(new RowDefinition());
            }

            this.DrawEncashment();
        }

        /// <summary>
        /// Перерисовывает данные.
        /// </summary>
        public void Redraw()
        {
            this.DrawEncashment();
        }

        /// <summary>
        /// Рисует инкассацию.
        /// </summary>
        private void DrawEncashment()
        {
            // Clearing first keeps a Redraw from stacking new panels on the old ones. Row
            // definitions are left in place.
            this.BanknoteGrid.Children.Clear();
            this.CoinGrid.Children.Clear();

            this.CreateGrid(this.BanknoteNominals, MoneyTypeEnum.Banknote, this.BanknoteGrid);
            this.CreateGrid(this.CoinNominals, MoneyTypeEnum.Coin, this.CoinGrid);

            this.SetEncashmentResult();
        }

        /// <summary>
        /// Создает сеточку с номиналами и количеством наличных.
        /// </summary>
        /// <param name="nominals">
        /// Список номиналов.
        /// </param>
        /// <param name="type">
        /// Тип наличных.
        /// </param>
        /// <param name="grid">
        /// Сеточка, куда все будет вставлено.
        /// </param>
        private void CreateGrid(IEnumerable<int> nominals, MoneyTypeEnum type, Grid grid)
        {
            var currentEncashment = EncashmentBaseWrapper.CurrentEncashment;
            int[] nominalsArray = nominals.ToArray();

            // Each list is split at its own half, rounded up. For example, 5 coin nominals give 3,
            // so items 0–2 go to column 0, rows 0–2, and items 3–4 go to column 1, rows 0–1. This
            // never exceeds the row count the constructor added.
            var maxRowCount = nominalsArray.Length % 2 == 0
                ? nominalsArray.Length / 2
                : (nominalsArray.Length / 2) + 1;

            var row = 0;
            var column = 0;

            for (var i = 0; i < nominalsArray.Length; i++)
            {
                // Reaching the half point moves to the second column and restarts from the top
                // row.
                if (i == maxRowCount)
                {
                    row = 0;
                    column = 1;
                }

                // A nominal with no matching detail shows 0. If several details match, only the
                // first one's Count is shown.
                var count =
                    currentEncashment.Details.FirstOrDefault(x => x.Nominal == nominalsArray[i] && x.MoneyType == type)
                    == null
                        ? 0
                        : currentEncashment.Details.FirstOrDefault(
                            x => x.Nominal == nominalsArray[i] && x.MoneyType == type).Count;

                // создаем лэйбы с номиналом и количеством наличных
                var nominalLabel = new Label
                                       {
                                           Content = nominalsArray[i].ToString() + ":",
                                           FontSize = 18,
                                           FontWeight = FontWeights.DemiBold,
                                           Margin = new Thickness(0, -5, 0, -5)
                                       };

                var countLabel = new Label
                                     {
                                         Content = count,
                                         FontSize = 18,
                                         Margin = new Thickness(-5, -5, 10, -5)
                                     };

                // создаем стэк-панельку
                var stackPanel = new StackPanel
                                     {
                                         Orientation = Orientation.Horizontal
                                     };

                stackPanel.Children.Add(nominalLabel);
                stackPanel.Children.Add(countLabel);

                // добавляем в сеточку
                grid.Children.Add(stackPanel);

                Grid.SetRow(stackPanel, row);
                Grid.SetColumn(stackPanel, column);

                // Only the row advances here; the column changes just at the half point above.
                row++;
            }
        }

        /// <summary>
        /// Устанавливает строку с результатом инкассации.
        /// </summary>
        private void SetEncashmentResult()
        {
            var text = string.Empty;

            var currentEncashment = EncashmentBaseWrapper.CurrentEncashment;

            // Each summary line appears only when its count is non-zero. With no banknotes and no
            // coins the text stays empty, which also clears the previous result.
            if (currentEncashment.BanknoteCount != 0)
            {
                text += string.Format(
                    "Всего купюр: {0}, на сумму {1} {2}",
                    currentEncashment.BanknoteCount,
                    currentEncashment.BanknoteSum,
                    EncashmentBaseWrapper.CurrencyName);
            }

            if (currentEncashment.CoinCount != 0)
            {
                // The line break is added only when a banknote line comes before it, so a
                // coins-only result has no leading blank line.
                if (!string.IsNullOrEmpty(text))
                {
                    text += Environment.NewLine;
                }

                text += string.Format(
                    "Всего монет: {0}, на сумму {1} {2}",
                    currentEncashment.CoinCount,
                    currentEncashment.CoinSum,
                    EncashmentBaseWrapper.CurrencyName);
            }

            // The total line is shown only when both kinds are present. With only one kind, its
            // own line already gives the sum.
            if (currentEncashment.BanknoteCount != 0 && currentEncashment.CoinCount != 0)
            {
                text += Environment.NewLine;

                text += string.Format("Общая сумма: {0} {1}", currentEncashment.TotalSum, EncashmentBaseWrapper.CurrencyName);
            }

            this.EncashmentResult.Text = text;
        }
    }
}
