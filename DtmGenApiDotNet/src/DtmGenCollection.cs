/*
 * Wraps an inner parameter collection and a native port pointer as one object. The indexers, typed
 * lists, InvalidateCache and Poll forward to the collection. Connection, upload, download, reads,
 * flags and the Map buffer act on iPort, either through Module1 calls or by direct field access.
 * Strings bound for the port go to the unmanaged heap as ANSI, are measured, passed with their
 * length and then freed. Dispose(true) releases the collection and then calls ace, while
 * Dispose(false) calls only ace.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using BelneNex.GenICam;
using DtmGenApi;

namespace DtmGenApiDotNet
{
	public partial class DtmGenCollection : IGenCollection, IDisposable
	{
		private unsafe _IPort* iPort;

		private unsafe DtmGenApi.DtmGenCollection* d_ptr;

		/// <summary>
		/// Target of every parameter accessor below; DisposeCollectionAndPort sets it to null.
		/// </summary>
		private DtGenCollection collection;

		/// <summary>
		/// The collection is disposed only if it implements IDisposable, and nulling it makes a
		/// repeat call skip that step; ace runs on every call.
		/// </summary>
		private void DisposeCollectionAndPort()
		{
			if (collection != null)
			{
				(collection as IDisposable)?.Dispose();
				collection = null;
			}
			ace();
		}

		public virtual int CategoryCount
		{
			get
			{
				return collection.CategoryCount;
			}
		}

		public virtual int Count
		{
			get
			{
				return collection.Count;
			}
		}

		public virtual IGenParameter this[int _Index]
		{
			get
			{
				return collection[_Index];
			}
		}

		public virtual IGenParameter this[string _Name]
		{
			get
			{
				return collection[_Name];
			}
		}

		public virtual ListS<IGenCategory> Category
		{
			get
			{
				return collection.Category;
			}
		}

		public virtual ListS<DtGenBoolean> Boolean
		{
			get
			{
				return collection.Boolean;
			}
		}

		public virtual ListS<DtGenCommand> Command
		{
			get
			{
				return collection.Command;
			}
		}

		public virtual ListS<DtGenEnum> Enum
		{
			get
			{
				return collection.Enum;
			}
		}

		public virtual ListS<DtGenFloat> Float
		{
			get
			{
				return collection.Float;
			}
		}

		public virtual ListS<DtGenInteger> Integer
		{
			get
			{
				return collection.Integer;
			}
		}

		public virtual ListS<DtGenRegister> Register
		{
			get
			{
				return collection.Register;
			}
		}

		public virtual ListS<DtGenString> String
		{
			get
			{
				return collection.String;
			}
		}

		public virtual void InvalidateCache()
		{
			collection.InvalidateCache();
		}

		public virtual void Poll(long _ElapsedTime)
		{
			collection.Poll(_ElapsedTime);
		}

		/// <summary>
		/// Both Connect overloads and DisConnect act only on iPort and leave the collection
		/// untouched.
		/// </summary>
		public unsafe void Connect(int conn_num, int ipaddr)
		{
			Module1.ui(iPort, conn_num, ipaddr);
		}

		public unsafe void Connect(string portname, int baudrate, int databits, string parity, string stopbits, int LRC_mode)
		{
			Module1.ui(iPort, portname, baudrate, databits, parity, stopbits, LRC_mode);
		}

		public unsafe void DisConnect()
		{
			Module1.uj(iPort);
		}

		public unsafe ModbusStatus ModbusStatus
		{
			get
			{
				return Module1.py(&iPort->Status).ModbusStatus;
			}
		}

		public unsafe ConnectMode ConnectMode
		{
			get
			{
				// The raw int is cast with no range check, so an unlisted stored value comes back
				// as an undefined enum value.
				return (ConnectMode)iPort->ConnectMode;
			}
			set
			{
				iPort->ConnectMode = (int)value;
			}
		}

		public unsafe SyncMode SyncMode
		{
			get
			{
				return (SyncMode)iPort->SyncMode;
			}
			set
			{
				iPort->SyncMode = (int)value;
			}
		}

		public unsafe string ModbusAddress
		{
			get
			{
				return iPort->ModbusAddress.ToString();
			}
			set
			{
				sbyte* ptr;
				sbyte* text;
				uint length;
				// StringToHGlobalAnsi appends a terminating zero, and the loop counts bytes up to
				// it: "12" gives length 2, and an empty string gives 0 without entering the loop.
				// The buffer is freed right after qv, so the pointer is valid only during that
				// call.
				IntPtr intPtr = Marshal.StringToHGlobalAnsi(value);
				text = (sbyte*)intPtr.ToPointer();
				if (*text == 0)
				{
					length = 0;
				}
				else
				{
					ptr = text;
					// The first byte is already known to be nonzero, so the scan starts one byte
					// in.
					do
					{
						ptr = ptr + 1;
					}
					while (*ptr != 0);
					length = (uint)(ptr - text);
				}
				Module1.qv(&iPort->ModbusAddress, text, length);
				Marshal.FreeHGlobal(intPtr);
			}
		}

		public unsafe bool RetryFlag
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Reads the raw byte, so any nonzero value counts as true.
				return iPort->RetryFlag != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// The U1 attributes marshal the bool as one byte, and the field stores exactly 1
				// or 0.
				iPort->RetryFlag = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool RecordMap2Flag
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				iPort->RecordMap2Flag = (byte)(value ? 1 : 0);
			}
		}

		public unsafe string RegisterName
		{
			set
			{
				sbyte* ptr;
				sbyte* text;
				uint length;
				IntPtr intPtr = Marshal.StringToHGlobalAnsi(value);
				text = (sbyte*)intPtr.ToPointer();
				// Same as ModbusAddress, but the target is RegisterName.
				if (*text == 0)
				{
					length = 0;
				}
				else
				{
					ptr = text;
					do
					{
						ptr = ptr + 1;
					}
					while (*ptr != 0);
					length = (uint)(ptr - text);
				}
				Module1.qv(&iPort->RegisterName, text, length);
				Marshal.FreeHGlobal(intPtr);
			}
		}

		public unsafe void UpLoad(short OnlineDTconfig)
		{
			Module1.um(iPort, OnlineDTconfig);
		}

		public unsafe void UpLoadSubProcess(int CanBus)
		{
			Module1.un(iPort, CanBus);
		}

		public unsafe void DownLoad(int CanBus)
		{
			Module1.uo(iPort, CanBus);
		}

		public unsafe short[] MultiRead(long Address, int length)
		{
			return Module1.up(iPort, Address, length);
		}

		public unsafe short SingleRead(long Address)
		{
			return Module1.uq(iPort, Address);
		}

		public unsafe short[] Map
		{
			get
			{
				std.bw* ptr = &iPort->Map;
				// The length is end minus begin. Marshal.Copy gives a separate array, so edits to
				// it reach the port only when assigned back through the setter.
				short[] result = new short[ptr->end - ptr->begin];
				Marshal.Copy(new IntPtr(ptr->begin), result, 0, result.Length);
				return result;
			}
			set
			{
				std.bw* ptr = &iPort->Map;
				int count = (int)(ptr->end - ptr->begin);
				// The setter overwrites the existing buffer in place and cannot resize it. A
				// buffer of 10 therefore rejects an array of 9.
				if (value.Length != count)
				{
					throw new Exception("Invalid Parameter");
				}
				IntPtr intPtr = new IntPtr(ptr->begin);
				Marshal.Copy(value, 0, intPtr, value.Length);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			// With disposing false, the managed collection is not touched, because it may already
			// have been finalized; only ace runs.
			if (disposing)
			{
				DisposeCollectionAndPort();
			}
			else
			{
				ace();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose, finalization is skipped, so ace is not run a second time
			// through that path.
			GC.SuppressFinalize(this);
		}
	}
}
