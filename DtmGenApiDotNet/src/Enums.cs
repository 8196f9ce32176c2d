namespace DtmGenApiDotNet
{
    /// <summary>Result of the port's last transaction.</summary>
    public enum ModbusStatus
    {
        OK = 0,
        Fail = 1,
        TimeOut = 2,
        CRCOrLRCError = 3,
        WriteBad = 4,
        Disconnect = 5,
        scanned = 6,
    }

    /// <summary>Link kind (rs485, usb, ethernet: the protocol setting) or access mode of the port. Online (0, the name it prints): nodes reach the device; Offline (1): nodes work on the Map; Buffered (3): node reads come from the Map.</summary>
    public enum ConnectMode
    {
        Online = 0, rs485 = Online,
        usb = 1, Offline = usb,
        ethernet = 2,
        Buffered = 3,
        ModbusACK = 4,
        DTMMultiplePoint = 5,
        DTMSinglePoint = 6,
    }

    /// <summary>Held by the port for the caller; the program names no value of it.</summary>
    public enum SyncMode { }

    public enum SignalSwitch { Off = 0, On = 1 }
}
