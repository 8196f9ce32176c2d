using System;
using System.Net;
using DtmControllerStub;

namespace Tests
{
    /// <summary>The controller stand-in over Modbus TCP on 127.0.0.1 (station 1 with units 0 and 2), its free port in
    /// DTM_MODBUS_TCP_PORT; the tests that use it share one collection, as that variable is process-wide.</summary>
    public abstract class StandInTest : IDisposable
    {
        protected readonly RegisterStore store = new RegisterStore();
        protected readonly ModbusSlave slave;

        protected StandInTest()
        {
            slave = new ModbusSlave(store);
            store.AddUnit(1, 0);
            store.AddUnit(1, 2);
            Environment.SetEnvironmentVariable("DTM_MODBUS_TCP_PORT", slave.StartTcp(IPAddress.Loopback, 0).ToString());
        }

        public virtual void Dispose()
        {
            slave.Dispose();
        }
    }
}
