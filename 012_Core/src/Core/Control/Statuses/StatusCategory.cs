/*
 * Status groups by device area, explicitly numbered 0 (Common) to 4.
 */
using Core.Control.Statuses;

namespace Core.Control.Statuses {
    public enum StatusCategory {
        Common      = 0,
        Printer     = 1,
        BillAcceptor= 2,
        Network     = 3,
        Cashregister= 4
    }
}
