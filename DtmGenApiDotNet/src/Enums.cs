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

    /// <summary>Link kind / access mode of the port. Online (0, the name it prints): nodes reach the device; Offline (1): nodes work on the Map; Buffered (3): node reads come from the Map.</summary>
    public enum ConnectMode
    {
        Online = 0, rs485 = Online, Normal = rs485, RS485 = rs485, Stop = rs485, Device = rs485, Uncached = rs485, Serial = rs485,
        SINGLE = rs485, MonitorMode = rs485, Direct = rs485, DeviceNormal = rs485,
        usb = 1, Offline = usb, NoConnection = usb,
        ethernet = 2, TCP = ethernet,
        Buffered = 3, Monitor_Diff = Buffered, Cached = Buffered, Tcp = Buffered, Try = Buffered, MULTI = Buffered,
        NonMonitorMode = Buffered, Buffer = Buffered,
        ModbusACK = 4,
        DTMMultiplePoint = 5,
        DTMSinglePoint = 6,
    }

    /// <summary>Held by the port for the caller; the program names no value of it.</summary>
    public enum SyncMode { }

    public enum SignalSwitch { Off = 0, On = 1 }
}
