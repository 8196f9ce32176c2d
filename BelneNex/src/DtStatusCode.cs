namespace BelneNex {

  /// <summary>Enumeration of the library's status codes.</summary>
	public enum DtStatusCode
	{
		/// <summary>
		/// Values are explicit and not contiguous; they are matched against codes returned by
		/// device operations, so none may be renumbered.
		/// </summary>
		OK = 0,                            ///< No error
		ABORTED = 1,                       ///< Sesqence is requested to stop
		BUFFER_TOO_SMALL = 4,              ///< given buffer is too small to hold the desired data
		/// <summary>
		/// Codes from 16384 upward form a separate group: GENERIC_ERROR 16384, INVALID_PARAMETER
		/// 16385, CANCEL 16386.
		/// </summary>
		CANCEL = 16386,                    ///< Sesqence is canceled
		CANNOT_OPEN_FILE = 6,              ///< Requested file cannot be opened
		CORRUPTED_DATA = 771,              ///< Data read from stream is incorrect
		FILE_ERROR = 16,                   ///< File error
		GENERIC_ERROR = 16384,             ///< Unclassified error
		GENICAM_XML_ERROR = 2308,          ///< Unable to retrieve GenICam XML file
		IMAGE_ERROR = 37,                  ///< Image does not contain the asked part
		INVALID_DATA_FORMAT = 1281,        ///< data format is not supported
		INVALID_PARAMETER = 16385,         ///< Invalid parameter
		MISSING_PACKETS = 39,              ///< Image decoding is not possible
		NETWORK_ERROR = 19,                ///< network error
		NO_AVAILABLE_DATA = 20,            ///< data cannot be read
		/// <summary>
		/// NO_MORE_ENTRY, NOT_IMPLEMENTED and NOT_INITIALIZED occupy 1539 to 1541.
		/// </summary>
		NO_MORE_ENTRY = 1539,              ///< not enough resources to execute command
		NO_MORE_ITEM = 21,                 ///< not enough resources to execute command
		NOT_CONNECTED = 23,                ///< Device is not connected
		NOT_ENOUGH_MEMORY = 24,            ///< not enough resources to execute command
		NOT_FOUND = 25,                    ///< The required information cannot be found
		NOT_IMPLEMENTED = 1540,            ///< feature is not implemented by the library
		NOT_INITIALIZED = 1541,            ///< function or instance has not been initialized
		NOT_SUPPORTED = 26,                ///< feature is not supported by the hardware
		BUSY = 514,                        ///< Connection already occupied
		BAD_VERSION = 513,                 ///< protocol version not supported
        ERR_OVERFLOW = 27,                  ///< internal overflow
        /// <summary>
        /// The resend codes run from 2816 to 2819: TOO_MANY_RESENDS, RESENDS_FAILURE, AUTO_ABORTED,
        /// TOO_MANY_CONSECUTIV.
        /// </summary>
        RESENDS_FAILURE = 2817,             ///< failed to receive some resent packets
        STATE_ERROR = 28,                   ///< instance is in wrong state for the asked operation
        THREAD_ERROR = 29,                 ///< unable to create the required thread
        TIMEOUT = 30,                      ///< time-out exceeded
        TOO_MANY_CONSECUTIV = 2819,        ///< more consecutive resends happened than allowed
        TOO_MANY_RESENDS = 2816,           ///< more resends happened than allowed
        AUTO_ABORTED = 2818,               ///< sequence has been automatically aborted
        CANT_READ_MANIFEST = 2309,          ///< manifest data could not be read
        /// <summary>
        /// PENDING is 65535, the largest 16-bit unsigned value, and means the operation has not
        /// finished rather than that it failed.
        /// </summary>
        PENDING = 65535                     ///< Sesqence still pending
    }
}
