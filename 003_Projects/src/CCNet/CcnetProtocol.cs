/*
 * Byte codes for the CCNet exchange. CCNetCommand values are sent as command codes, and CCNetState
 * values are compared with byte 3 of a poll reply. ResponseType is only the local class that
 * ReadResponse gives each read; it is not sent to the device.
 */
namespace CCNet
{
    internal enum CCNetCommand : byte
    {
        ACK = 0,
        NACK = 0xFF,
        RESET = 0x30,
        POLL = 0x33,
        ENABLE_BILL_TYPES = 0x34,
        STACK = 0x35,
        RETURN = 0x36,
        IDENTIFICATION = 0x37,
        UPDATE = 0x50,
        GET_BILL_TABLE = 0x41
    }

    internal enum CCNetState : byte
    {
        POWER_UP = 0x10,
        POWER_UP_IN_VALIDATOR = 0x11,
        POWER_UP_IN_STACKER = 0x12,
        INITIALIZE = 0x13,
        IDLING = 0x14,
        ACCEPTING = 0x15,
        STACKING = 0x17,
        RETURNING = 0x18,
        DISABLED = 0x19,
        HOLDING = 0x1A,
        DEVICE_BUSY = 0x1B,
        REJECTING = 0x1C,
        CASSETE_FULL = 0x41,
        DROP_CASSETE = 0x42,
        JAM_ACCEPTOR = 0x43,
        JAM_STACKER = 0x44,
        CHEATED = 0x45,
        PAUSE = 0x46,
        FAILURE = 0x47,
        ESCROW = 0x80,
        STACKED = 0x81,
        RETURNED = 0x82,
    }

    internal enum ResponseType : byte
    {
        NO_ANSWER = 0x00,
        ACK = 0x01,
        NACK = 0x02,
        WRONG_COMMAND = 0x03,
        DATA = 0x04,
        WRONG_CRC = 0x05
    }
}
