/*
 * Wraps a pointer to a native status object and exposes its code, description and success, failure
 * and pending flags by reading them from that object. The wrapper owns the native object, which is
 * destructed and freed by Dispose or, if that is never called, by the finalizer.
 */
using System;
using System.Runtime.ExceptionServices;

namespace BelneNex.GenICam
{
	public unsafe class DtStatus : IDisposable
	{
		private unsafe LandeTixSDK.GenICam.DtStatus* ptr;

		~DtStatus()
		{
			this.Dispose(false);
		}

		public unsafe DtStatusCode Code
		{
			get
			{
				// The native getter returns a pointer to the code; it is dereferenced and then
				// cast to the managed enum.
				return (DtStatusCode)(*ptr->get_Code());
			}
		}

		public unsafe string Description
		{
			get
			{
				// Each read copies the native character buffer into a new managed string.
				return new string(ptr->get_Description()->c_str());
			}
		}

		public unsafe bool IsSuccess
		{
			get
			{
				return ptr->get_IsSuccess();
			}
		}

		public unsafe bool IsFailure
		{
			get
			{
				return ptr->get_IsFailure();
			}
		}

		public unsafe bool IsPending
		{
			get
			{
				return ptr->get_IsPending();
			}
		}

		/// <summary>
		/// The wrapper takes ownership of the passed pointer, so it is freed when this object is
		/// disposed.
		/// </summary>
		internal unsafe DtStatus(LandeTixSDK.GenICam.DtStatus* _Status)
		{
			this.ptr = _Status;
		}

		private unsafe void ReleaseNative()
		{
			LandeTixSDK.GenICam.DtStatus* status = this.ptr;
			if (status != null)
			{
				status->Destruct();
				NativeMethods.delete(status, 4u);
				// Clearing the pointer makes a later Dispose or finalizer call skip the release.
				this.ptr = null;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			this.ReleaseNative();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
