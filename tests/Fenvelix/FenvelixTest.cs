using System;
using System.Net;
using FENVELIX.ViewModels;

namespace Tests.Fenvelix
{
    /// <summary>A Presenter as the program builds it, its port reaching the controller stand-in over Modbus TCP on 127.0.0.1
    /// (station 1 with units 0 and 2).</summary>
    public abstract class FenvelixTest : StandInTest
    {
        protected readonly Presenter p = new Presenter { Ethernet = "127.0.0.1" };

        /// <summary>The Ethernet link UpLoad and DownLoad open: connect to Presenter.Ethernet, LRC mode 2, retries on, station 1.</summary>
        protected void Connect()
        {
            p.myPort.Connect(0, BitConverter.ToInt32(IPAddress.Parse(p.Ethernet).GetAddressBytes(), 0));
            p.LRC_mode = 2;
            p.myPort.RetryFlag = true;
            p.myPort.ModbusAddress = "01";
        }

        public override void Dispose()
        {
            p.myPort.Dispose();
            base.Dispose();
        }
    }
}
