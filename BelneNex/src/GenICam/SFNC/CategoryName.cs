/*
 * Groups standard feature names into one class per parameter kind: categories, booleans, commands,
 * enumerations, floats, integers, registers and strings. Every property is a static getter that
 * returns the member of SFNCName with the same name, fetched again on each access, so these
 * classes hold no values of their own and only sort the names by the node type a caller expects. A
 * name found here can be passed to the string indexers of DtGenCollection. Which indexer finds a
 * given name depends on how DtGenCollection filed that node when it built its tree.
 */
using System;

namespace BelneNex.GenICam.SFNC
{
    /// <summary>
    /// Names of categories, the folder-like nodes that hold other parameters. DtGenCollection.Wrap
    /// returns a category before the step that adds a node to the flat parameter list, so the
    /// collection's name indexer does not find these names. Top-level categories are found through
    /// collection.Category[name]. Nested ones sit only in their parent's SubCategories.
    /// </summary>
    public class CategoryName
    {
		/// <summary>
		/// Like every property in these classes, this getter forwards to SFNCName on each call; it
		/// keeps no copy and runs no code of its own.
		/// </summary>
		public static String ImageFormatControl { get { return SFNCName.ImageFormatControl; } }
		public static String AcquisitionControl { get { return SFNCName.AcquisitionControl; } }
		public static String AnalogControl { get { return SFNCName.AnalogControl; } }
		public static String DeviceControl { get { return SFNCName.DeviceControl; } }
		public static String LUTControl { get { return SFNCName.LUTControl; } }
		public static String ColorTransformationControl { get { return SFNCName.ColorTransformationControl; } }
		public static String DigitalIOControl { get { return SFNCName.DigitalIOControl; } }
		public static String CounterAndTimerControl { get { return SFNCName.CounterAndTimerControl; } }
		public static String ActionControl { get { return SFNCName.ActionControl; } }
		public static String EventControl { get { return SFNCName.EventControl; } }
		public static String UserSetControl { get { return SFNCName.UserSetControl; } }
		public static String SequencerControl { get { return SFNCName.SequencerControl; } }
		public static String FileAccessControl { get { return SFNCName.FileAccessControl; } }
		public static String ChunkDataControl { get { return SFNCName.ChunkDataControl; } }
		public static String TransportLayerControl { get { return SFNCName.TransportLayerControl; } }
		public static String GigEVision { get { return SFNCName.GigEVision; } }

		/// <summary>
		/// The private constructor means no instance can be made, and no other class can derive
		/// from this one, because a derived class would need an accessible constructor. With only
		/// static members left, the class serves as a named group of names.
		/// </summary>
		private CategoryName() { }
    }

    /// <summary>
    /// Names expected on Boolean nodes. The class a name sits in does not decide where the
    /// collection files the node. Wrap chooses the typed list (Boolean, Command, Float and so on)
    /// from the type declared in the device description. So a lookup through collection[name]
    /// yields an IGenParameter, and its Type property tells what the node really is.
    /// </summary>
    public class BooleanName
    {
		public static String ReverseX { get { return SFNCName.ReverseX; } }
		public static String ReverseY { get { return SFNCName.ReverseY; } }
		public static String AcquisitionStatus { get { return SFNCName.AcquisitionStatus; } }
		public static String LUTEnable { get { return SFNCName.LUTEnable; } }
		public static String ColorTransformationEnable { get { return SFNCName.ColorTransformationEnable; } }
		public static String LineInverter { get { return SFNCName.LineInverter; } }
		public static String LineStatus { get { return SFNCName.LineStatus; } }
		public static String UserOutputValue { get { return SFNCName.UserOutputValue; } }
		public static String UserSetFeatureEnable { get { return SFNCName.UserSetFeatureEnable; } }
		public static String ChunkModeActive { get { return SFNCName.ChunkModeActive; } }
		public static String ChunkEnable { get { return SFNCName.ChunkEnable; } }
		/// <summary>
		/// Names from here down to the end of the class carry the Gev prefix and are forwarded
		/// unchanged like the rest. A device description that leaves any of them out simply has no
		/// node under that name.
		/// </summary>
		public static String GevDeviceModeIsBigEndian { get { return SFNCName.GevDeviceModeIsBigEndian; } }
		public static String GevSupportedOption { get { return SFNCName.GevSupportedOption; } }
		public static String GevCurrentIPConfigurationLLA { get { return SFNCName.GevCurrentIPConfigurationLLA; } }
		public static String GevCurrentIPConfigurationDHCP { get { return SFNCName.GevCurrentIPConfigurationDHCP; } }
		public static String GevCurrentIPConfigurationPersistentIP { get { return SFNCName.GevCurrentIPConfigurationPersistentIP; } }
		public static String GevIEEE1588 { get { return SFNCName.GevIEEE1588; } }
		public static String GevGVCPExtendedStatusCodes { get { return SFNCName.GevGVCPExtendedStatusCodes; } }
		public static String GevGVCPPendingAck { get { return SFNCName.GevGVCPPendingAck; } }
		public static String GevGVCPHeartbeatDisable { get { return SFNCName.GevGVCPHeartbeatDisable; } }
		public static String GevSCCFGUnconditionalStreaming { get { return SFNCName.GevSCCFGUnconditionalStreaming; } }
		public static String GevSCCFGExtendedChunkData { get { return SFNCName.GevSCCFGExtendedChunkData; } }
		public static String GevSCPSFireTestPacket { get { return SFNCName.GevSCPSFireTestPacket; } }
		public static String GevSCPSDoNotFragment { get { return SFNCName.GevSCPSDoNotFragment; } }
		public static String GevSCPSBigEndian { get { return SFNCName.GevSCPSBigEndian; } }

		/// <summary>
		/// Only blocks instances, like the other private constructors here.
		/// </summary>
		private BooleanName() { }
    }

    /// <summary>
    /// Names expected on Command nodes. Once Wrap has typed them as DtGenType.Command, the
    /// collection keeps them both in its Command list and in its flat parameter list.
    /// </summary>
    public class CommandName
    {
		public static String AcquisitionStart { get { return SFNCName.AcquisitionStart; } }
		public static String AcquisitionStop { get { return SFNCName.AcquisitionStop; } }
		public static String TriggerSoftware { get { return SFNCName.TriggerSoftware; } }
		public static String DeviceReset { get { return SFNCName.DeviceReset; } }
		public static String CounterReset { get { return SFNCName.CounterReset; } }
		public static String UserSetLoad { get { return SFNCName.UserSetLoad; } }
		public static String UserSetSave { get { return SFNCName.UserSetSave; } }
		public static String SequencerSetLoad { get { return SFNCName.SequencerSetLoad; } }
		public static String GevTimestampControlLatch { get { return SFNCName.GevTimestampControlLatch; } }
		public static String GevTimestampControlReset { get { return SFNCName.GevTimestampControlReset; } }

		/// <summary>
		/// Only blocks instances; the class is used through its static getters alone.
		/// </summary>
		private CommandName() { }
    }

    /// <summary>
    /// Names expected on enumeration nodes. A name here addresses the DtGenEnum itself. Wrap builds
    /// that enum's entries as separate DtGenEnumEntry objects and hands them only to the enum, so
    /// entries are not found through the collection's name indexer.
    /// </summary>
    public class EnumerationName
    {
		public static String SensorDigitizationTaps { get { return SFNCName.SensorDigitizationTaps; } }
		public static String BinningHorizontalMode { get { return SFNCName.BinningHorizontalMode; } }
		public static String BinningVerticalMode { get { return SFNCName.BinningVerticalMode; } }
		public static String PixelFormat { get { return SFNCName.PixelFormat; } }
		public static String PixelCoding { get { return SFNCName.PixelCoding; } }
		public static String PixelSize { get { return SFNCName.PixelSize; } }
		public static String PixelColorFilter { get { return SFNCName.PixelColorFilter; } }
		public static String TestPatternGeneratorSelector { get { return SFNCName.TestPatternGeneratorSelector; } }
		public static String TestPattern { get { return SFNCName.TestPattern; } }
		public static String TestImageSelector { get { return SFNCName.TestImageSelector; } }
		public static String AcquisitionMode { get { return SFNCName.AcquisitionMode; } }
		public static String AcquisitionStatusSelector { get { return SFNCName.AcquisitionStatusSelector; } }
		/// <summary>
		/// Many names in this class end in Selector, but the name does not make a node a selector.
		/// When the collection is built, it links each node to the selectors named for it in the
		/// description. It adds to the selector's SelectedParameters and to the node's
		/// SelectingParameters, and IsSelector reports the result.
		/// </summary>
		public static String TriggerSelector { get { return SFNCName.TriggerSelector; } }
		public static String TriggerMode { get { return SFNCName.TriggerMode; } }
		public static String TriggerSource { get { return SFNCName.TriggerSource; } }
		public static String TriggerActivation { get { return SFNCName.TriggerActivation; } }
		public static String ExposureMode { get { return SFNCName.ExposureMode; } }
		public static String ExposureAuto { get { return SFNCName.ExposureAuto; } }
		public static String GainSelector { get { return SFNCName.GainSelector; } }
		public static String GainAuto { get { return SFNCName.GainAuto; } }
		public static String BlackLevelSelector { get { return SFNCName.BlackLevelSelector; } }
		public static String BlackLevelAuto { get { return SFNCName.BlackLevelAuto; } }
		public static String BalanceRatioSelector { get { return SFNCName.BalanceRatioSelector; } }
		public static String BalanceWhiteAuto { get { return SFNCName.BalanceWhiteAuto; } }
		public static String DeviceType { get { return SFNCName.DeviceType; } }
		public static String DeviceScanType { get { return SFNCName.DeviceScanType; } }
		public static String DeviceTLType { get { return SFNCName.DeviceTLType; } }
		public static String DeviceCharacterSet { get { return SFNCName.DeviceCharacterSet; } }
		public static String DeviceRegistersEndianness { get { return SFNCName.DeviceRegistersEndianness; } }
		public static String DeviceTemperatureSelector { get { return SFNCName.DeviceTemperatureSelector; } }
		public static String LUTSelector { get { return SFNCName.LUTSelector; } }
		public static String ColorTransformationSelector { get { return SFNCName.ColorTransformationSelector; } }
		public static String ColorTransformationValueSelector { get { return SFNCName.ColorTransformationValueSelector; } }
		public static String LineSelector { get { return SFNCName.LineSelector; } }
		public static String LineMode { get { return SFNCName.LineMode; } }
		public static String LineSource { get { return SFNCName.LineSource; } }
		public static String LineFormat { get { return SFNCName.LineFormat; } }
		public static String UserOutputSelector { get { return SFNCName.UserOutputSelector; } }
		public static String CounterSelector { get { return SFNCName.CounterSelector; } }
		public static String CounterEventSource { get { return SFNCName.CounterEventSource; } }
		public static String CounterResetSource { get { return SFNCName.CounterResetSource; } }
		public static String CounterResetActivation { get { return SFNCName.CounterResetActivation; } }
		public static String CounterTriggerSource { get { return SFNCName.CounterTriggerSource; } }
		public static String TimerSelector { get { return SFNCName.TimerSelector; } }
		public static String TimerTriggerSource { get { return SFNCName.TimerTriggerSource; } }
		public static String TimerTriggerActivation { get { return SFNCName.TimerTriggerActivation; } }
		public static String EventSelector { get { return SFNCName.EventSelector; } }
		public static String EventNotification { get { return SFNCName.EventNotification; } }
		public static String UserSetSelector { get { return SFNCName.UserSetSelector; } }
		public static String UserSetDefault { get { return SFNCName.UserSetDefault; } }
		public static String UserSetDefaultSelector { get { return SFNCName.UserSetDefaultSelector; } }
		public static String UserSetFeatureSelector { get { return SFNCName.UserSetFeatureSelector; } }
		public static String FileSelector { get { return SFNCName.FileSelector; } }
		public static String FileOperationSelector { get { return SFNCName.FileOperationSelector; } }
		public static String FileOpenMode { get { return SFNCName.FileOpenMode; } }
		public static String FileOperationStatus { get { return SFNCName.FileOperationStatus; } }
		public static String ChunkSelector { get { return SFNCName.ChunkSelector; } }
		public static String ChunkPixelFormat { get { return SFNCName.ChunkPixelFormat; } }
		public static String GevDeviceClass { get { return SFNCName.GevDeviceClass; } }
		public static String GevDeviceModeCharacterSet { get { return SFNCName.GevDeviceModeCharacterSet; } }
		public static String GevPhysicalLinkConfiguration { get { return SFNCName.GevPhysicalLinkConfiguration; } }
		public static String GevCurrentPhysicalLinkConfiguration { get { return SFNCName.GevCurrentPhysicalLinkConfiguration; } }
		public static String GevSupportedOptionSelector { get { return SFNCName.GevSupportedOptionSelector; } }
		public static String GevIPConfigurationStatus { get { return SFNCName.GevIPConfigurationStatus; } }
		public static String GevIEEE1588ClockAccuracy { get { return SFNCName.GevIEEE1588ClockAccuracy; } }
		public static String GevIEEE1588Status { get { return SFNCName.GevIEEE1588Status; } }
		public static String GevGVCPExtendedStatusCodesSelector { get { return SFNCName.GevGVCPExtendedStatusCodesSelector; } }
		public static String GevCCP { get { return SFNCName.GevCCP; } }
		public static String GevSCPDirection { get { return SFNCName.GevSCPDirection; } }

		/// <summary>
		/// Only blocks instances.
		/// </summary>
		private EnumerationName() { }
    }

    /// <summary>
    /// Names expected on float nodes. Once wrapped as DtGenType.Float they are listed in the
    /// collection's Float list.
    /// </summary>
    public class FloatName
    {
		public static String AcquisitionFrameRate { get { return SFNCName.AcquisitionFrameRate; } }
		public static String TriggerDelay { get { return SFNCName.TriggerDelay; } }
		public static String ExposureTime { get { return SFNCName.ExposureTime; } }
		public static String Gain { get { return SFNCName.Gain; } }
		public static String BlackLevel { get { return SFNCName.BlackLevel; } }
		public static String BalanceRatio { get { return SFNCName.BalanceRatio; } }
		public static String Gamma { get { return SFNCName.Gamma; } }
		public static String DeviceTemperature { get { return SFNCName.DeviceTemperature; } }
		public static String ColorTransformationValue { get { return SFNCName.ColorTransformationValue; } }
		public static String TimerDuration { get { return SFNCName.TimerDuration; } }
		public static String TimerDelay { get { return SFNCName.TimerDelay; } }
		public static String ChunkExposureTime { get { return SFNCName.ChunkExposureTime; } }
		public static String ChunkGain { get { return SFNCName.ChunkGain; } }

		/// <summary>
		/// Only blocks instances.
		/// </summary>
		private FloatName() { }
    }

    /// <summary>
    /// Names expected on integer nodes; the largest group in this file.
    /// </summary>
    public class IntegerName
    {
		public static String SensorWidth { get { return SFNCName.SensorWidth; } }
		public static String SensorHeight { get { return SFNCName.SensorHeight; } }
		public static String WidthMax { get { return SFNCName.WidthMax; } }
		public static String HeightMax { get { return SFNCName.HeightMax; } }
		public static String Width { get { return SFNCName.Width; } }
		public static String Height { get { return SFNCName.Height; } }
		public static String OffsetX { get { return SFNCName.OffsetX; } }
		public static String OffsetY { get { return SFNCName.OffsetY; } }
		public static String BinningHorizontal { get { return SFNCName.BinningHorizontal; } }
		public static String BinningVertical { get { return SFNCName.BinningVertical; } }
		public static String DecimationHorizontal { get { return SFNCName.DecimationHorizontal; } }
		public static String DecimationVertical { get { return SFNCName.DecimationVertical; } }
		public static String PixelDynamicRangeMin { get { return SFNCName.PixelDynamicRangeMin; } }
		public static String PixelDynamicRangeMax { get { return SFNCName.PixelDynamicRangeMax; } }
		public static String AcquisitionFrameCount { get { return SFNCName.AcquisitionFrameCount; } }
		public static String DeviceTLVersionMajor { get { return SFNCName.DeviceTLVersionMajor; } }
		public static String DeviceTLVersionMinor { get { return SFNCName.DeviceTLVersionMinor; } }
		public static String DeviceMaxThroughput { get { return SFNCName.DeviceMaxThroughput; } }
		public static String DeviceLinkThroughputLimit { get { return SFNCName.DeviceLinkThroughputLimit; } }
		/// <summary>
		/// Index and value names such as these pair with the LUTSelector enumeration name. Any link
		/// between them exists only if the device description lists the selector. The collection
		/// records that link in SelectingParameters and SelectedParameters when it is built.
		/// </summary>
		public static String LUTIndex { get { return SFNCName.LUTIndex; } }
		public static String LUTValue { get { return SFNCName.LUTValue; } }
		public static String LineStatusAll { get { return SFNCName.LineStatusAll; } }
		public static String UserOutputValueAll { get { return SFNCName.UserOutputValueAll; } }
		public static String UserOutputValueAllMask { get { return SFNCName.UserOutputValueAllMask; } }
		public static String CounterValue { get { return SFNCName.CounterValue; } }
		public static String CounterDuration { get { return SFNCName.CounterDuration; } }
		public static String ActionDeviceKey { get { return SFNCName.ActionDeviceKey; } }
		public static String ActionSelector { get { return SFNCName.ActionSelector; } }
		public static String ActionGroupMask { get { return SFNCName.ActionGroupMask; } }
		public static String ActionGroupKey { get { return SFNCName.ActionGroupKey; } }
		public static String FileAccessOffset { get { return SFNCName.FileAccessOffset; } }
		public static String FileAccessLength { get { return SFNCName.FileAccessLength; } }
		public static String FileOperationResult { get { return SFNCName.FileOperationResult; } }
		public static String FileSize { get { return SFNCName.FileSize; } }
		public static String ChunkOffsetX { get { return SFNCName.ChunkOffsetX; } }
		public static String ChunkOffsetY { get { return SFNCName.ChunkOffsetY; } }
		public static String ChunkWidth { get { return SFNCName.ChunkWidth; } }
		public static String ChunkHeight { get { return SFNCName.ChunkHeight; } }
		public static String ChunkPixelDynamicRangeMin { get { return SFNCName.ChunkPixelDynamicRangeMin; } }
		public static String ChunkPixelDynamicRangeMax { get { return SFNCName.ChunkPixelDynamicRangeMax; } }
		public static String ChunkTimestamp { get { return SFNCName.ChunkTimestamp; } }
		public static String ChunkLineStatusAll { get { return SFNCName.ChunkLineStatusAll; } }
		/// <summary>
		/// The names from here on are forwarded to SFNCName exactly like the image and device names
		/// above.
		/// </summary>
		public static String TLParamsLocked { get { return SFNCName.TLParamsLocked; } }
		public static String PayloadSize { get { return SFNCName.PayloadSize; } }
		public static String GevVersionMajor { get { return SFNCName.GevVersionMajor; } }
		public static String GevVersionMinor { get { return SFNCName.GevVersionMinor; } }
		public static String GevActiveLinkCount { get { return SFNCName.GevActiveLinkCount; } }
		public static String GevInterfaceSelector { get { return SFNCName.GevInterfaceSelector; } }
		public static String GevLinkSpeed { get { return SFNCName.GevLinkSpeed; } }
		public static String GevMACAddress { get { return SFNCName.GevMACAddress; } }
		public static String GevCurrentIPAddress { get { return SFNCName.GevCurrentIPAddress; } }
		public static String GevCurrentSubnetMask { get { return SFNCName.GevCurrentSubnetMask; } }
		public static String GevCurrentDefaultGateway { get { return SFNCName.GevCurrentDefaultGateway; } }
		public static String GevNumberOfInterfaces { get { return SFNCName.GevNumberOfInterfaces; } }
		public static String GevPersistentIPAddress { get { return SFNCName.GevPersistentIPAddress; } }
		public static String GevPersistentSubnetMask { get { return SFNCName.GevPersistentSubnetMask; } }
		public static String GevPersistentDefaultGateway { get { return SFNCName.GevPersistentDefaultGateway; } }
		public static String GevMessageChannelCount { get { return SFNCName.GevMessageChannelCount; } }
		public static String GevStreamChannelCount { get { return SFNCName.GevStreamChannelCount; } }
		public static String GevHeartbeatTimeout { get { return SFNCName.GevHeartbeatTimeout; } }
		public static String GevTimestampTickFrequency { get { return SFNCName.GevTimestampTickFrequency; } }
		public static String GevTimestampValue { get { return SFNCName.GevTimestampValue; } }
		public static String GevGVCPPendingTimeout { get { return SFNCName.GevGVCPPendingTimeout; } }
		public static String GevPrimaryApplicationSocket { get { return SFNCName.GevPrimaryApplicationSocket; } }
		public static String GevPrimaryApplicationIPAddress { get { return SFNCName.GevPrimaryApplicationIPAddress; } }
		public static String GevMCPHostPort { get { return SFNCName.GevMCPHostPort; } }
		public static String GevMCDA { get { return SFNCName.GevMCDA; } }
		public static String GevMCTT { get { return SFNCName.GevMCTT; } }
		public static String GevMCRC { get { return SFNCName.GevMCRC; } }
		public static String GevMCSP { get { return SFNCName.GevMCSP; } }
		public static String GevStreamChannelSelector { get { return SFNCName.GevStreamChannelSelector; } }
		public static String GevSCPInterfaceIndex { get { return SFNCName.GevSCPInterfaceIndex; } }
		public static String GevSCPHostPort { get { return SFNCName.GevSCPHostPort; } }
		public static String GevSCPSPacketSize { get { return SFNCName.GevSCPSPacketSize; } }
		public static String GevSCPD { get { return SFNCName.GevSCPD; } }
		public static String GevSCDA { get { return SFNCName.GevSCDA; } }
		public static String GevSCSP { get { return SFNCName.GevSCSP; } }

		/// <summary>
		/// Only blocks instances.
		/// </summary>
		private IntegerName() { }
    }

    /// <summary>
    /// Names expected on register nodes. This class has two members, LUTValueAll and
    /// FileAccessBuffer; the collection files register nodes in its Register list.
    /// </summary>
    public class RegisterName
    {
		public static String LUTValueAll { get { return SFNCName.LUTValueAll; } }
		public static String FileAccessBuffer { get { return SFNCName.FileAccessBuffer; } }

		/// <summary>
		/// Only blocks instances.
		/// </summary>
		private RegisterName() { }
    }

    /// <summary>
    /// Names expected on string nodes. DtGenCollection keeps them in its String list, and through
    /// the flat parameter list they are also reachable with collection[name].
    /// </summary>
    public class StringName
    {
		public static String DeviceVendorName { get { return SFNCName.DeviceVendorName; } }
		public static String DeviceModelName { get { return SFNCName.DeviceModelName; } }
		public static String DeviceManufacturerInfo { get { return SFNCName.DeviceManufacturerInfo; } }
		public static String DeviceVersion { get { return SFNCName.DeviceVersion; } }
		public static String DeviceFirmwareVersion { get { return SFNCName.DeviceFirmwareVersion; } }
		public static String DeviceSerialNumber { get { return SFNCName.DeviceSerialNumber; } }
		public static String DeviceID { get { return SFNCName.DeviceID; } }
		public static String DeviceUserID { get { return SFNCName.DeviceUserID; } }
		public static String GevFirstURL { get { return SFNCName.GevFirstURL; } }
		public static String GevSecondURL { get { return SFNCName.GevSecondURL; } }

		/// <summary>
		/// Only blocks instances; like the classes above it, this one has no instance members.
		/// </summary>
		private StringName() { }
    }
} // namespace BelneNex.GenICam.SFNC
