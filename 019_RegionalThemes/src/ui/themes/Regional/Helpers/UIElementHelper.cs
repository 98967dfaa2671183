/*
 * Builds the WPF visuals for the regional theme's provider and payment screens: clickable tiles
 * for providers, saved payment templates and past payments, plus note rows and an instruction
 * picture. The block builders return a Border whose Tag holds the source object and whose
 * MouseDown runs the caller's handler, so one handler can serve every tile by reading the sender's
 * Tag. DrawProviderGrid clears a grid with Clear, lays out four columns and fills them row by row
 * with GetProviderBlock tiles. The two GetPaymentBlock overloads share one layout for requisites:
 * a single line for one-field providers, or a name/value table cut off after five fields. Font
 * sizes and some widths depend on ScreenHelper.IsSmallScreen, and SetNotes and SetInstruction do
 * nothing on small screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Core.Finances.Payments.Model;
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;
using Core.Helper;
using GUIModel.Logic;
using ui.Shared.Helpers;
using Helpers.Text;

namespace ui.themes.Regional.Helpers
{
    static class UIElementHelper
    {
        /// <summary>
        /// Provider ids whose tiles get the blue border and blue label in GetProviderBlock;
        /// IsHighlighted matches an id only when it equals an entry exactly.
        /// </summary>
        private static String[] HighlightedBorder = new String[] { "addprv", "alreadypay" };

        /// <summary>
        /// Removes children and all row and column definitions so the grid can be rebuilt from
        /// nothing; DrawProviderGrid calls it first, so redrawing never stacks new tiles over old
        /// ones.
        /// </summary>
        public static void Clear(Grid grid)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            grid.RowDefinitions.Clear();
        }

        public static void CenterAlign(Grid grid)
        {
            grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            grid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        }

        public static void Stretch(Grid grid)
        {
            grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            grid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
        }

        /// <summary>
        /// Builds one provider tile: a white Border holding a two-column grid split 2:3, with the
        /// logo in the left column and the wrapped label in the right. The element goes into Tag
        /// and the handler is attached to the Border's MouseDown, so a click anywhere on the logo
        /// or label reaches the handler with the tile as sender. Providers listed in
        /// HighlightedBorder get a 3-pixel blue rounded border and a blue label.
        /// </summary>
        public static UIElement GetProviderBlock(GUIElement element, MouseButtonEventHandler handler)
        {
            Border container = new Border
            {
                Background = System.Windows.Media.Brushes.White,
                Margin = new System.Windows.Thickness(10)
            };

            Grid grid = new Grid();

            ColumnDefinition column = new ColumnDefinition
            {
                Width = new System.Windows.GridLength(2, GridUnitType.Star)
            };

            ColumnDefinition column2 = new ColumnDefinition
            {
                Width = new System.Windows.GridLength(3, GridUnitType.Star)
            };

            grid.ColumnDefinitions.Add(column);
            grid.ColumnDefinitions.Add(column2);

            Image logo = new Image
            {
                Source = Shared.Helpers.BitmapLoader.GetProviderImage(element.UIElement.Image)
            };

            grid.Children.Add(logo);

            // On small screens the label uses 16-point text with 16-pixel lines, otherwise
            // 22-point text with 24-pixel lines; BlockLineHeight keeps every wrapped line at that
            // fixed height.
            TextBlock label = new TextBlock
            {
                Text = element.UIElement.Label,
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(label);

            Grid.SetColumn(label, 1);

            container.MouseDown += handler;
            container.Tag = element;
            container.Child = grid;

            // Highlighting is applied last and only adds a border and text color, so highlighted
            // and plain tiles keep the same inner layout.
            if (IsHighlighted(element))
            {
                container.BorderBrush = new System.Windows.Media.SolidColorBrush(UIConstants.Blue);
                container.BorderThickness = new Thickness(3);
                container.CornerRadius = new CornerRadius(7);
                label.Foreground = new System.Windows.Media.SolidColorBrush(UIConstants.Blue);
            }

            return container;
        }

        /// <summary>
        /// Always creates four equal columns, and creates rows only while the loop index is below
        /// rowCount, so the grid gets min(rowCount, 4) equal rows; with the default of 4 that is a
        /// 4×4 grid.
        /// </summary>
        public static void DrawProviderGrid(Grid providersGrid, IList<GUIElement> elements, MouseButtonEventHandler handler, int rowCount = 4)
        {
            Clear(providersGrid);

            for (int i = 0; i < 4; i++)
            {
                providersGrid.ColumnDefinitions.Add(new ColumnDefinition());

                if (i < rowCount)
                {
                    providersGrid.RowDefinitions.Add(new RowDefinition());
                }
            }

            int currentRow = 0;
            int currentColumn = 0;

            // Tiles are placed left to right and wrap to the next row after the fourth column. For
            // six elements the positions (row, column) are (0,0), (0,1), (0,2), (0,3), (1,0),
            // (1,1).
            for (int index = 0; index < elements.Count; index++)
            {
                UIElement providerBlock = GetProviderBlock(elements[index], handler);

                providersGrid.Children.Add(providerBlock);

                Grid.SetColumn(providerBlock, currentColumn);
                Grid.SetRow(providerBlock, currentRow);

                currentColumn++;

                if (currentColumn == 4)
                {
                    currentColumn = 0;
                    currentRow++;
                }
            }
        }

        /// <summary>
        /// Adds one auto-created row per note to the caller's grid, with a 32×32 warning or
        /// information icon in column 0 and the wrapped note text in column 1. The grid is neither
        /// cleared nor given columns here, and each note's row index is its position in the list
        /// starting at zero. On small screens nothing is added.
        /// </summary>
        public static void SetNotes(IList<ProviderNote> notes, Grid grid)
        {
            if (!ScreenHelper.IsSmallScreen)
            {
                for (int i = 0; i < notes.Count; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition());

                    Image image = new Image
                    {
                        Source = BitmapLoader.GetImage(notes[i].NoteType == NoteType.Warning ? "Warning.png" : "Information.png"),
                        Width = 32,
                        Height = 32,
                        VerticalAlignment = System.Windows.VerticalAlignment.Top
                    };

                    // The bottom margin of 20 spaces consecutive notes, and the fixed 20-pixel
                    // line height keeps wrapped text aligned with the top-aligned icon.
                    TextBlock noteText = new TextBlock
                    {
                        Text = notes[i].NoteText,
                        FontSize = 18,
                        TextWrapping = TextWrapping.Wrap,
                        VerticalAlignment = System.Windows.VerticalAlignment.Top,
                        Margin = new Thickness(10, 0, 0, 20),
                        LineHeight = 20,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                    };

                    grid.Children.Add(image);
                    grid.Children.Add(noteText);

                    Grid.SetRow(image, i);
                    Grid.SetRow(noteText, i);

                    Grid.SetColumn(noteText, 1);
                }
            }
        }

        /// <summary>
        /// Replaces the grid's children with the fixed PayInstruction.png picture spanning two
        /// columns and returns true. The instrutionImage argument is loaded into a hidden image
        /// that is never added to the grid. It returns false on small screens, and also when
        /// loading or building the images throws, because the empty catch swallows any exception.
        /// </summary>
        public static bool SetInstruction(string instrutionImage, Grid grid)
        {
            if (!ScreenHelper.IsSmallScreen)
            {
                try
                {
                    Image staticImage = new Image
                    {
                        Source = BitmapLoader.GetImage("PayInstruction.png")
                    };

                    Image dynamicImage = new Image
                    {
                        Source = BitmapLoader.GetImage(instrutionImage),
                        Visibility = Visibility.Hidden
                    };

                    if ((dynamicImage != null) && (staticImage != null))
                    {
                        // Only the children are cleared, so existing row definitions stay and one
                        // more row is appended on each successful call.
                        grid.Children.Clear();
                        grid.RowDefinitions.Add(new RowDefinition());
                        grid.Children.Add(staticImage);

                        Grid.SetColumnSpan(staticImage, 2);
                        return true;
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a template tile: a 2:3 column split with logo and provider label in the top row,
        /// and the saved requisites in the bottom row spanning both columns. The rows are sized
        /// 1:2, so the requisites get two thirds of the height. The template goes into Tag, so the
        /// click handler can recover which template was pressed.
        /// </summary>
        public static UIElement GetPaymentBlock(PaymentTemplate template, MouseButtonEventHandler handler)
        {
            // контейнер и сетка с содержимым
            Border container = new Border
           {
               Background = System.Windows.Media.Brushes.White,
               Margin = new System.Windows.Thickness(10)
           };

            Grid grid = new Grid();

            ColumnDefinition column = new ColumnDefinition
            {
                Width = new System.Windows.GridLength(2, GridUnitType.Star)
            };

            ColumnDefinition column2 = new ColumnDefinition
            {
                Width = new System.Windows.GridLength(3, GridUnitType.Star)
            };

            grid.ColumnDefinitions.Add(column);
            grid.ColumnDefinitions.Add(column2);

            RowDefinition row = new RowDefinition
            {
                Height = new System.Windows.GridLength(1, GridUnitType.Star)
            };

            RowDefinition row2 = new RowDefinition
            {
                Height = new System.Windows.GridLength(2, GridUnitType.Star)
            };

            grid.RowDefinitions.Add(row);
            grid.RowDefinitions.Add(row2);

            Image logo = new Image
            {
                Source = Shared.Helpers.BitmapLoader.GetProviderImage(template.Provider.UIElement.Image)
            };

            grid.Children.Add(logo);

            TextBlock label = new TextBlock
            {
                Text = template.Provider.UIElement.Label,
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(label);

            Grid.SetColumn(label, 1);

            // Граница
            Border requisitesBorder = new Border
            {
                BorderThickness = new Thickness(0, 1, 0, 0),
                BorderBrush = Brushes.Black,
                Margin = new Thickness(5, 5, 5, 0)
            };

            // A provider with exactly one field shows its requisites as one centered line; any
            // other field count goes through CompositeNumber to build a name/value table.
            if (template.Provider.Provider.Fields.Count == 1)
            {
                // A single mobile-phone field is shown through CellularMaskFormatter.FormatPhone,
                // while any other single field type shows the stored string unchanged.
                String requisites = (template.Provider.Provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone) ?
                    CellularMaskFormatter.FormatPhone(template.Requisites) :
                    template.Requisites;

                TextBlock requisitesLine = new TextBlock
                {
                    Text = requisites,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontWeight = FontWeights.DemiBold,
                    FontSize = 20
                };

                requisitesBorder.Child = requisitesLine;
            }
            else
            {
                // The table's first column holds field names at a fixed 120 pixels on small
                // screens or 150 otherwise, and the second column sizes itself to the values.
                Grid requisitesGrid = new Grid
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };

                requisitesGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(ScreenHelper.IsSmallScreen ? 120 : 150)
                });

                requisitesGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
                // Реквизиты
                CompositeNumber compNumber = new CompositeNumber(template.Requisites, template.Provider.Provider);

                Dictionary<String, String> fields = compNumber.Fields;

                int i = 0;
                // Each key adds an auto-height row with "name:" in column 0 and the bold value in
                // column 1, and i tracks the next free row index.
                foreach (String key in fields.Keys)
                {
                    requisitesGrid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto
                    });

                    TextBlock fieldName = new TextBlock
                    {
                        Text = key + ":",
                        FontSize = 15,
                        LineHeight = 25,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                    };

                    TextBlock fieldValue = new TextBlock
                    {
                        Text = fields[key],
                        FontSize = 15,
                        FontWeight = FontWeights.DemiBold,
                        LineHeight = 25,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                    };

                    requisitesGrid.Children.Add(fieldName);
                    requisitesGrid.Children.Add(fieldValue);

                    Grid.SetRow(fieldName, i);
                    Grid.SetRow(fieldValue, i);

                    Grid.SetColumn(fieldValue, 1);

                    i++;

                    // После 5 полей показываем многоточие
                    if (((i == 5) && (fields.Count > i)))
                    {
                        requisitesGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        TextBlock dottedLine = new TextBlock
                        {
                            Text = ". . . . . . . . . . .",
                            FontWeight = FontWeights.Bold,
                            FontSize = 18,
                            LineHeight = 25,
                            LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };

                        requisitesGrid.Children.Add(dottedLine);
                        Grid.SetRow(dottedLine, i);
                        Grid.SetColumnSpan(dottedLine, 2);

                        break;
                    }
                }

                requisitesBorder.Child = requisitesGrid;
            }

            // The requisites border is added after the logo and label, and its top edge of 1 pixel
            // draws a rule that separates the requisites from the provider header.
            grid.Children.Add(requisitesBorder);

            Grid.SetRow(requisitesBorder, 1);
            Grid.SetColumnSpan(requisitesBorder, 2);

            container.MouseDown += handler;
            container.Tag = template;
            container.Child = grid;

            return container;
        }

        /// <summary>
        /// Builds a tile for a completed payment: a fixed 100-pixel-high grey Border with a 1:3:1
        /// column split and two equal rows. Column 0 shows the date above the time, column 2 shows
        /// the total amount across both rows, and column 1 shows the provider label above the
        /// account requisites. The provider is looked up by the payment's ProviderId, so the label
        /// and field layout come from the current provider definition, not from the payment itself.
        /// </summary>
        public static UIElement GetPaymentBlock(Payment payment, MouseButtonEventHandler handler)
        {
            // контейнер и сетка с содержимым
            Border paymentBorder = new Border
            {
                Height = 100,
                Background = Brushes.WhiteSmoke,
                Margin = new Thickness(30, 10, 30, 10),
                BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(2),
                BorderBrush = Brushes.Gray
            };

            Grid grid = new Grid();

            ColumnDefinition column = new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            };

            ColumnDefinition column2 = new ColumnDefinition
            {
                Width = new GridLength(3, GridUnitType.Star)
            };

            ColumnDefinition column3 = new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            };

            grid.ColumnDefinitions.Add(column);
            grid.ColumnDefinitions.Add(column2);
            grid.ColumnDefinitions.Add(column3);

            RowDefinition row = new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            };

            RowDefinition row2 = new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            };

            grid.RowDefinitions.Add(row);
            grid.RowDefinitions.Add(row2);

            ProviderElement provider = GUIModelWrapper.GetProviderById(payment.ProviderId);

            // The date sits at the bottom of the top row and the time at the top of the bottom
            // row, so together they read as one centered two-line stamp in column 0.
            TextBlock paymentDate = new TextBlock
            {
                Text = payment.PaymentDate.ToString("dd.MM.yyyy"),
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(paymentDate);

            // The time uses the "HH.mm" pattern: a 24-hour clock with a dot separator, for example
            // 14.05.
            TextBlock paymentTime = new TextBlock
            {
                Text = payment.PaymentDate.ToString("HH.mm"),
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(paymentTime);

            Grid.SetRow(paymentTime, 1);

            // The amount is AmountAll converted with its default ToString, followed by a space and
            // the ruble letter; it spans both rows so it is centered vertically in the tile.
            TextBlock amount = new TextBlock
            {
                Text = payment.AmountAll.ToString() + " Р",
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(amount);

            Grid.SetColumn(amount, 2);
            Grid.SetRowSpan(amount, 2);

            // The label is bottom-aligned in the top row so it sits directly above the requisites
            // placed in row 1 of the same column.
            TextBlock providerLabel = new TextBlock
            {
                Text = provider.UIElement.Label,
                FontWeight = FontWeights.DemiBold,
                FontSize = ScreenHelper.IsSmallScreen ? 16 : 22,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                TextWrapping = TextWrapping.Wrap,
                LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                LineHeight = ScreenHelper.IsSmallScreen ? 16 : 24
            };

            grid.Children.Add(providerLabel);

            Grid.SetColumn(providerLabel, 1);

            // Граница
            Border requisitesBorder = new Border
            {
                BorderThickness = new Thickness(0, 1, 0, 0),
                BorderBrush = Brushes.Black,
                Margin = new Thickness(5, 5, 5, 0)
            };

            // The requisites use the same rules as the template tile, but they are built from
            // payment.Account and the looked-up provider: one field gives a single line, more
            // fields give a table truncated after five entries.
            if (provider.Provider.Fields.Count == 1)
            {
                // Only a single mobile-phone field is run through
                // CellularMaskFormatter.FormatPhone; other single-field accounts are shown as
                // stored.
                String requisites = (provider.Provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone)
                    ? CellularMaskFormatter.FormatPhone(payment.Account)
                    : payment.Account;

                TextBlock requisitesLine = new TextBlock
                {
                    Text = requisites,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontWeight = FontWeights.DemiBold,
                    FontSize = 20
                };

                requisitesBorder.Child = requisitesLine;
            }
            else
            {
                Grid requisitesGrid = new Grid
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };

                requisitesGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(ScreenHelper.IsSmallScreen ? 120 : 150)
                });

                requisitesGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
                // Реквизиты
                CompositeNumber compNumber = new CompositeNumber(payment.Account, provider.Provider);

                Dictionary<String, String> fields = compNumber.Fields;

                int i = 0;
                foreach (String key in fields.Keys)
                {
                    requisitesGrid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = GridLength.Auto
                    });

                    TextBlock fieldName = new TextBlock
                    {
                        Text = key + ":",
                        FontSize = 15,
                        LineHeight = 25,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                    };

                    TextBlock fieldValue = new TextBlock
                    {
                        Text = fields[key],
                        FontSize = 15,
                        FontWeight = FontWeights.DemiBold,
                        LineHeight = 25,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                    };

                    requisitesGrid.Children.Add(fieldName);
                    requisitesGrid.Children.Add(fieldValue);

                    Grid.SetRow(fieldName, i);
                    Grid.SetRow(fieldValue, i);

                    Grid.SetColumn(fieldValue, 1);

                    i++;

                    // После 5 полей показываем многоточие
                    if (((i == 5) && (fields.Count > i)))
                    {
                        requisitesGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });

                        TextBlock dottedLine = new TextBlock
                        {
                            Text = ". . . . . . . . . . .",
                            FontWeight = FontWeights.Bold,
                            FontSize = 18,
                            LineHeight = 25,
                            LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };

                        requisitesGrid.Children.Add(dottedLine);
                        Grid.SetRow(dottedLine, i);
                        Grid.SetColumnSpan(dottedLine, 2);

                        break;
                    }
                }

                requisitesBorder.Child = requisitesGrid;
            }

            // Unlike the template tile, the requisites stay in column 1 only, leaving the
            // date/time and amount columns free on both sides.
            grid.Children.Add(requisitesBorder);

            Grid.SetRow(requisitesBorder, 1);
            Grid.SetColumn(requisitesBorder, 1);

            // The payment object goes into Tag, so the shared click handler can tell which payment
            // was pressed from the sender.
            paymentBorder.MouseDown += handler;
            paymentBorder.Tag = payment;
            paymentBorder.Child = grid;

            return paymentBorder;
        }

        /// <summary>
        /// True only for a ProviderElement whose provider's ProviderId exactly equals an entry in
        /// HighlightedBorder; any other GUIElement type is never highlighted.
        /// </summary>
        private static bool IsHighlighted(GUIElement element)
        {
            return ((element is ProviderElement) && HighlightedBorder.Contains(((ProviderElement)element).Provider.ProviderId));
        }
    }
}
