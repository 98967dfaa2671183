/*
 * Lists three kinds of lottery click: Field, MultipleDraw and Multiplier.
 */
namespace ui.advert.NormeVo.Helpers
{
    public enum LotteryClickType { Field, MultipleDraw, Multiplier }
}
