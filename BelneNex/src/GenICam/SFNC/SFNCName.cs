using System;
using System.Data.SqlTypes;

namespace BelneNex.GenICam.SFNC {
    /// <summary>
    /// Static holder for the feature-name strings. Every value is a static string exposed through a
    /// get-only property, so callers read names but cannot assign them through this type.
    /// </summary>
    public class SFNCName {

        #region ASCII Name

        /// <summary>
        /// These fields are initialised by static field initializers, which run once, before the
        /// class is first used. After that every property read returns the same string instance.
        /// </summary>
        private static string imageFormatControl = "ack";
        private static string acquisitionControl = "abq";
        private static string analogControl = "aby";
        private static string deviceControl = "abc";
        private static string lUTControl = "aeb";
        private static string colorTransformationControl = "ael";
        private static string digitalIOControl = "aey";
        private static string counterAndTimerControl = "aia";
        /// <summary>
        /// This literal is the same as the one assigned to userSetControl below. Both properties
        /// therefore return equal strings, and a lookup keyed on the value cannot tell the two
        /// apart.
        /// </summary>
        private static string actionControl = "aie";
        private static string eventControl = "aif";
        /// <summary>
        /// This value equals actionControl's. Keep that in mind before using these names as
        /// dictionary keys, where the second insert would collide with the first.
        /// </summary>
        private static string userSetControl = "aie";
        private static string sequencerControl = "aig";
        private static string fileAccessControl = "aih";
        private static string chunkDataControl = "aii";
        private static string transportLayerControl = "aek";
        private static string gigEVision = "ail";

        // Category Features
        private static string reverseX = "gfk";
        private static string reverseY = "gfl";
        private static string acquisitionStatus = "gfm";
        private static string lUTEnable = "gfn";
        private static string colorTransformationEnable = "gfo";
        private static string lineInverter = "gfp";
        private static string lineStatus = "gfq";
        private static string userOutputValue = "gfr";
        private static string userSetFeatureEnable = "gfs";
        private static string chunkModeActive = "gft";
        private static string chunkEnable = "gfu";
        private static string gevDeviceModeIsBigEndian = "gfv";
        private static string gevSupportedOption = "gfw";
        private static string gevCurrentIPConfigurationLLA = "gfx";
        private static string gevCurrentIPConfigurationDHCP = "gfy";
        private static string gevCurrentIPConfigurationPersistentIP = "gfz";
        private static string gevIEEE1588 = "gga";
        private static string gevGVCPExtendedStatusCodes = "ggb";
        private static string gevGVCPPendingAck = "ggc";
        private static string gevGVCPHeartbeatDisable = "ggd";
        private static string gevSCCFGUnconditionalStreaming = "gge";
        private static string gevSCCFGExtendedChunkData = "ggf";
        private static string gevSCPSFireTestPacket = "ggg";
        private static string gevSCPSDoNotFragment = "ggh";
        private static string gevSCPSBigEndian = "ggi";

        // Command Features
        private static string acquisitionStart = "ggj";
        private static string acquisitionStop = "ggk";
        private static string triggerSoftware = "ggl";
        private static string deviceReset = "ggm";
        private static string counterReset = "ggn";
        private static string userSetLoad = "ggo";
        private static string userSetSave = "ggp";
        private static string sequencerSetLoad = "ggq";
        private static string gevTimestampControlLatch = "ggr";
        private static string gevTimestampControlReset = "ggs";

        // Enumeration Features
        private static string sensorDigitizationTaps = "ggt";
        private static string binningHorizontalMode = "ggu";
        private static string binningVerticalMode = "ggv";
        private static string pixelFormat = "ggw";
        private static string pixelCoding = "ggx";
        private static string pixelSize = "ggy";
        private static string pixelColorFilter = "ggz";
        private static string testPatternGeneratorSelector = "gha";
        private static string testPattern = "ghb";
        private static string testImageSelector = "ghc";
        private static string acquisitionMode = "ghd";
        private static string acquisitionStatusSelector = "ghe";
        private static string triggerSelector = "ghf";
        private static string triggerMode = "ghg";
        private static string triggerSource = "ghh";
        private static string triggerActivation = "ghi";
        private static string exposureMode = "ghj";
        private static string exposureAuto = "ghk";
        private static string gainSelector = "ghl";
        private static string gainAuto = "ghm";
        private static string blackLevelSelector = "ghn";
        private static string blackLevelAuto = "gho";
        private static string balanceRatioSelector = "ghp";
        private static string balanceWhiteAuto = "ghq";
        private static string deviceType = "ghr";
        private static string deviceScanType = "ghs";
        private static string deviceTLType = "ght";
        private static string deviceCharacterSet = "ghu";
        private static string deviceRegistersEndianness = "ghv";
        private static string deviceTemperatureSelector = "ghw";
        private static string lUTSelector = "ghx";
        private static string colorTransformationSelector = "ghy";
        private static string colorTransformationValueSelector = "ghz";
        private static string lineSelector = "gia";
        private static string lineMode = "gib";
        private static string lineSource = "gic";
        private static string lineFormat = "gid";
        private static string userOutputSelector = "gie";
        private static string counterSelector = "gif";
        private static string counterEventSource = "gig";
        private static string counterResetSource = "gih";
        private static string counterResetActivation = "gii";
        private static string counterTriggerSource = "gij";
        private static string timerSelector = "gik";
        private static string timerTriggerSource = "gil";
        private static string timerTriggerActivation = "gim";
        private static string eventSelector = "gin";
        private static string eventNotification = "gio";
        private static string userSetSelector = "gip";
        private static string userSetDefault = "giq";
        private static string userSetDefaultSelector = "gir";
        private static string userSetFeatureSelector = "gis";
        private static string fileSelector = "git";
        private static string fileOperationSelector = "giu";
        private static string fileOpenMode = "giv";
        private static string fileOperationStatus = "giw";
        private static string chunkSelector = "gix";
        private static string chunkPixelFormat = "giy";
        private static string gevDeviceClass = "giz";
        private static string gevDeviceModeCharacterSet = "gja";
        private static string gevPhysicalLinkConfiguration = "gjb";
        private static string gevCurrentPhysicalLinkConfiguration = "gjc";
        private static string gevSupportedOptionSelector = "gjd";
        private static string gevIPConfigurationStatus = "gje";
        private static string gevIEEE1588ClockAccuracy = "gjf";
        private static string gevIEEE1588Status = "gjg";
        private static string gevGVCPExtendedStatusCodesSelector = "gjh";
        private static string gevCCP = "gji";
        private static string gevSCPDirection = "gjj";

        // Float Features
        private static string acquisitionFrameRate = "gjk";
        private static string triggerDelay = "gjl";
        private static string exposureTime = "gjm";
        private static string gain = "gjn";
        private static string blackLevel = "gjo";
        private static string balanceRatio = "gjp";
        private static string gamma = "gjq";
        private static string deviceTemperature = "gjr";
        private static string colorTransformationValue = "gjs";
        private static string timerDuration = "gjt";
        private static string timerDelay = "gju";
        private static string chunkExposureTime = "gjv";
        private static string chunkGain = "gjw";

        // Integer Features
        private static string sensorWidth = "gjx";
        private static string sensorHeight = "gjy";
        private static string widthMax = "gjz";
        private static string heightMax = "gka";
        private static string width = "gkb";
        private static string height = "gkc";
        private static string offsetX = "gkd";
        private static string offsetY = "gke";
        private static string binningHorizontal = "gkf";
        private static string binningVertical = "gkg";
        private static string decimationHorizontal = "gkh";
        private static string decimationVertical = "gki";
        private static string pixelDynamicRangeMin = "gkj";
        private static string pixelDynamicRangeMax = "gkk";
        private static string acquisitionFrameCount = "gkl";
        private static string deviceTLVersionMajor = "gkm";
        private static string deviceTLVersionMinor = "gkn";
        private static string deviceMaxThroughput = "gko";
        private static string deviceLinkThroughputLimit = "gkp";
        private static string lUTIndex = "gkq";
        private static string lUTValue = "gkr";
        private static string lineStatusAll = "gks";
        private static string userOutputValueAll = "gkt";
        private static string userOutputValueAllMask = "gku";
        private static string counterValue = "gkv";
        private static string counterDuration = "gkw";
        private static string actionDeviceKey = "gkx";
        private static string actionSelector = "gky";
        private static string actionGroupMask = "gkz";
        private static string actionGroupKey = "gla";
        private static string fileAccessOffset = "glb";
        private static string fileAccessLength = "glc";
        private static string fileOperationResult = "gld";
        private static string fileSize = "gle";
        private static string chunkOffsetX = "glf";
        private static string chunkOffsetY = "glg";
        private static string chunkWidth = "glh";
        private static string chunkHeight = "gli";
        private static string chunkPixelDynamicRangeMin = "glj";
        private static string chunkPixelDynamicRangeMax = "glk";
        private static string chunkTimestamp = "gll";
        private static string chunkLineStatusAll = "glm";
        private static string tLParamsLocked = "gln";
        private static string payloadSize = "glo";

        // Genicam Transport Layer Parameter Names
        private static string gevVersionMajor = "glp";
        private static string gevVersionMinor = "glq";
        private static string gevActiveLinkCount = "glr";
        private static string gevInterfaceSelector = "gls";
        private static string gevLinkSpeed = "glt";
        private static string gevMACAddress = "glu";
        private static string gevCurrentIPAddress = "glv";
        private static string gevCurrentSubnetMask = "glw";
        private static string gevCurrentDefaultGateway = "glx";
        private static string gevNumberOfInterfaces = "gly";
        private static string gevPersistentIPAddress = "glz";
        private static string gevPersistentSubnetMask = "gma";
        private static string gevPersistentDefaultGateway = "gmb";
        private static string gevMessageChannelCount = "gmc";
        private static string gevStreamChannelCount = "gmd";
        private static string gevHeartbeatTimeout = "gme";
        private static string gevTimestampTickFrequency = "gmf";
        private static string gevTimestampValue = "gmg";
        private static string gevGVCPPendingTimeout = "gmh";
        private static string gevPrimaryApplicationSocket = "gmi";
        private static string gevPrimaryApplicationIPAddress = "gmj";
        private static string gevMCPHostPort = "gmk";
        private static string gevMCDA = "gml";
        private static string gevMCTT = "gmm";
        private static string gevMCRC = "gmn";
        private static string gevMCSP = "gmo";
        private static string gevStreamChannelSelector = "gmp";
        private static string gevSCPInterfaceIndex = "gmq";
        private static string gevSCPHostPort = "gmr";
        private static string gevSCPSPacketSize = "gms";
        private static string gevSCPD = "gmt";
        private static string gevSCDA = "gmu";
        private static string gevSCSP = "gmv";
        /// <summary>
        /// The property for this field is in the integerName region.
        /// </summary>
        private static string lUTValueAll = "gmw";
        /// <summary>
        /// The property for this field is in the stringName region, not beside the other
        /// transport-layer names.
        /// </summary>
        private static string fileAccessBuffer = "gmx";

        // String Features
        private static string deviceVendorName = "gmy";
        private static string deviceModelName = "gmz";
        private static string deviceManufacturerInfo = "gna";
        private static string deviceVersion = "gnb";
        private static string deviceFirmwareVersion = "gnc";
        private static string deviceSerialNumber = "gnd";
        private static string deviceID = "gne";
        private static string deviceUserID = "gnf";

        // Register Features
        private static string gevFirstURL = "gng";
        private static string gevSecondURL = "gnh";

        #endregion ASCII Name

        #region CategoryByName

        #region Category

        /// <summary>
        /// Gets Image Format Control
        /// </summary>
        public static string ImageFormatControl {
            // Every getter in this class has the same shape: it returns its backing field and has
            // no other logic. Reads have no side effects and never throw once the type has
            // initialised.
            get {
                return imageFormatControl;
            }
        }

        /// <summary>
        /// Gets Acquisition Control
        /// </summary>
        public static string AcquisitionControl {
            get {
                return acquisitionControl;
            }
        }

        /// <summary>
        /// Gets Analog Control
        /// </summary>
        public static string AnalogControl {
            get {
                return analogControl;
            }
        }

        /// <summary>
        /// Gets Device Control
        /// </summary>
        public static string DeviceControl {
            get {
                return deviceControl;
            }
        }

        /// <summary>
        /// Gets LUT Control
        /// </summary>
        public static string LUTControl {
            get {
                return lUTControl;
            }
        }

        /// <summary>
        /// Gets Color Transformation Control
        /// </summary>
        public static string ColorTransformationControl {
            get {
                return colorTransformationControl;
            }
        }

        /// <summary>
        /// Gets Digital IO Control
        /// </summary>
        public static string DigitalIOControl {
            get {
                return digitalIOControl;
            }
        }

        /// <summary>
        /// Gets Counter and Timer Control
        /// </summary>
        public static string CounterAndTimerControl {
            get {
                return counterAndTimerControl;
            }
        }

        /// <summary>
        /// Gets Action Control
        /// </summary>
        public static string ActionControl {
            get {
                // Returns the same text as UserSetControl, because the two backing fields hold
                // equal literals.
                return actionControl;
            }
        }

        /// <summary>
        /// Gets Event Control
        /// </summary>
        public static string EventControl {
            get {
                return eventControl;
            }
        }

        /// <summary>
        /// Gets User Set Control
        /// </summary>
        public static string UserSetControl {
            // Returns the same text as ActionControl, because the two backing fields hold equal
            // literals.
            get {
                return userSetControl;
            }
        }

        /// <summary>
        /// Gets Sequencer Control
        /// </summary>
        public static string SequencerControl {
            get {
                return sequencerControl;
            }
        }

        /// <summary>
        /// Gets File Access Control
        /// </summary>
        public static string FileAccessControl {
            get {
                return fileAccessControl;
            }
        }

        /// <summary>
        /// Gets Chunk Data Control
        /// </summary>
        public static string ChunkDataControl {
            get {
                return chunkDataControl;
            }
        }

        /// <summary>
        /// Gets Transport Layer Control
        /// </summary>
        public static string TransportLayerControl {
            get {
                return transportLayerControl;
            }
        }

        /// <summary>
        /// Gets GigEVision
        /// </summary>
        public static string GigEVision {
            get {
                return gigEVision;
            }
        }

        #endregion Category

        #region CategoryFeatures

        #region boolName

        /// <summary>
        /// Gets Reverse X
        /// </summary>
        public static string ReverseX {
            get {
                return reverseX;
            }
        }

        /// <summary>
        /// Gets Reverse Y
        /// </summary>
        public static string ReverseY {
            get {
                return reverseY;
            }
        }

        /// <summary>
        /// Gets Acquisition Status
        /// </summary>
        public static string AcquisitionStatus {
            get {
                return acquisitionStatus;
            }
        }

        /// <summary>
        /// Gets LUT Enable
        /// </summary>
        public static string LUTEnable {
            get {
                return lUTEnable;
            }
        }

        /// <summary>
        /// Gets Color Transformation Enable
        /// </summary>
        public static string ColorTransformationEnable {
            get {
                return colorTransformationEnable;
            }
        }

        /// <summary>
        /// Gets Line Inverter
        /// </summary>
        public static string LineInverter {
            get {
                return lineInverter;
            }
        }

        /// <summary>
        /// Gets Line Status
        /// </summary>
        public static string LineStatus {
            get {
                return lineStatus;
            }
        }

        /// <summary>
        /// Gets User Output Value
        /// </summary>
        public static string UserOutputValue {
            get {
                return userOutputValue;
            }
        }

        /// <summary>
        /// Gets User Set Feature Enable
        /// </summary>
        public static string UserSetFeatureEnable {
            get {
                return userSetFeatureEnable;
            }
        }

        /// <summary>
        /// Gets Chunk Mode Active
        /// </summary>
        public static string ChunkModeActive {
            get {
                return chunkModeActive;
            }
        }

        /// <summary>
        /// Gets Chunk Enable
        /// </summary>
        public static string ChunkEnable {
            get {
                return chunkEnable;
            }
        }

        /// <summary>
        /// Gets GevDevice ModeIs BigEndian
        /// </summary>
        public static string GevDeviceModeIsBigEndian {
            get {
                return gevDeviceModeIsBigEndian;
            }
        }

        /// <summary>
        /// Gets GevSupportedOption
        /// </summary>
        public static string GevSupportedOption {
            get {
                return gevSupportedOption;
            }
        }

        /// <summary>
        /// Gets Gev CurrentIPConfiguration LLA
        /// </summary>
        public static string GevCurrentIPConfigurationLLA {
            get {
                return gevCurrentIPConfigurationLLA;
            }
        }

        /// <summary>
        /// Gets Gev CurrentIPConfiguration DHCP
        /// </summary>
        public static string GevCurrentIPConfigurationDHCP {
            get {
                return gevCurrentIPConfigurationDHCP;
            }
        }

        /// <summary>
        /// Gets Gev CurrentIPConfiguration PersistentIP
        /// </summary>
        public static string GevCurrentIPConfigurationPersistentIP {
            get {
                return gevCurrentIPConfigurationPersistentIP;
            }
        }

        /// <summary>
        /// Gets Gev IEEE1588
        /// </summary>
        public static string GevIEEE1588 {
            get {
                return gevIEEE1588;
            }
        }

        /// <summary>
        /// Gets Gev GVCP ExtendedStatus Codes
        /// </summary>
        public static string GevGVCPExtendedStatusCodes {
            get {
                return gevGVCPExtendedStatusCodes;
            }
        }

        /// <summary>
        /// Gets Gev GVCP Pending Ack
        /// </summary>
        public static string GevGVCPPendingAck {
            get {
                return gevGVCPPendingAck;
            }
        }

        /// <summary>
        /// Gets Gev GVCP Heartbeat Disable
        /// </summary>
        public static string GevGVCPHeartbeatDisable {
            get {
                return gevGVCPHeartbeatDisable;
            }
        }

        /// <summary>
        /// Gets Gev SCC FG Unconditional Streaming
        /// </summary>
        public static string GevSCCFGUnconditionalStreaming {
            get {
                return gevSCCFGUnconditionalStreaming;
            }
        }

        /// <summary>
        /// Gets Gev SCC FG Extended Chunk Data
        /// </summary>
        public static string GevSCCFGExtendedChunkData {
            get {
                return gevSCCFGExtendedChunkData;
            }
        }

        /// <summary>
        /// Gets Gev SCPS Fire Test Packet
        /// </summary>
        public static string GevSCPSFireTestPacket {
            get {
                return gevSCPSFireTestPacket;
            }
        }

        /// <summary>
        /// Gets Gev SCPS Do Not Fragment
        /// </summary>
        public static string GevSCPSDoNotFragment {
            get {
                return gevSCPSDoNotFragment;
            }
        }

        /// <summary>
        /// Gets Gev SCPS Big Endian
        /// </summary>
        public static string GevSCPSBigEndian {
            get {
                return gevSCPSBigEndian;
            }
        }

        #endregion boolName

        #region commandName

        /// <summary>
        /// Gets Acquisition Start
        /// </summary>
        public static string AcquisitionStart {
            get {
                return acquisitionStart;
            }
        }

        /// <summary>
        /// Gets Acquisition Stop
        /// </summary>
        public static string AcquisitionStop {
            get {
                return acquisitionStop;
            }
        }

        /// <summary>
        /// Gets Trigger Software
        /// </summary>
        public static string TriggerSoftware {
            get {
                return triggerSoftware;
            }
        }

        /// <summary>
        /// Gets Device Reset
        /// </summary>
        public static string DeviceReset {
            get {
                return deviceReset;
            }
        }

        /// <summary>
        /// Gets Counter Reset
        /// </summary>
        public static string CounterReset {
            get {
                return counterReset;
            }
        }

        /// <summary>
        /// Gets User Set Load
        /// </summary>
        public static string UserSetLoad {
            get {
                return userSetLoad;
            }
        }

        /// <summary>
        /// Gets User Set Save
        /// </summary>
        public static string UserSetSave {
            get {
                return userSetSave;
            }
        }

        /// <summary>
        /// Gets Sequencer Set Load
        /// </summary>
        public static string SequencerSetLoad {
            get {
                return sequencerSetLoad;
            }
        }

        /// <summary>
        /// Gets Gev Timestamp Control Latch
        /// </summary>
        public static string GevTimestampControlLatch {
            get {
                return gevTimestampControlLatch;
            }
        }

        /// <summary>
        /// Gets Gev Timestamp Control Reset
        /// </summary>
        public static string GevTimestampControlReset {
            get {
                return gevTimestampControlReset;
            }
        }

        #endregion commandName 

        #region enumName

        /// <summary>
        /// Gets Sensor Digitization Taps
        /// </summary>
        public static string SensorDigitizationTaps {
            get {
                return sensorDigitizationTaps;
            }
        }

        /// <summary>
        /// Gets Binning Horizontal Mode
        /// </summary>
        public static string BinningHorizontalMode {
            get {
                return binningHorizontalMode;
            }
        }

        /// <summary>
        /// Gets Binning Vertical Mode
        /// </summary>
        public static string BinningVerticalMode {
            get {
                return binningVerticalMode;
            }
        }

        /// <summary>
        /// Gets Pixel Format
        /// </summary>
        public static string PixelFormat {
            get {
                return pixelFormat;
            }
        }

        /// <summary>
        /// Gets Pixel Coding
        /// </summary>
        public static string PixelCoding {
            get {
                return pixelCoding;
            }
        }

        /// <summary>
        /// Gets Pixel Size
        /// </summary>
        public static string PixelSize {
            get {
                return pixelSize;
            }
        }

        /// <summary>
        /// Gets Pixel Color Filter
        /// </summary>
        public static string PixelColorFilter {
            get {
                return pixelColorFilter;
            }
        }

        /// <summary>
        /// Gets Test Pattern Generator Selector
        /// </summary>
        public static string TestPatternGeneratorSelector {
            get {
                return testPatternGeneratorSelector;
            }
        }

        /// <summary>
        /// Gets Test Pattern
        /// </summary>
        public static string TestPattern {
            get {
                return testPattern;
            }
        }

        /// <summary>
        /// Gets Test Image Selector
        /// </summary>
        public static string TestImageSelector {
            get {
                return testImageSelector;
            }
        }

        /// <summary>
        /// Gets Acquisition Mode
        /// </summary>
        public static string AcquisitionMode {
            get {
                return acquisitionMode;
            }
        }

        /// <summary>
        /// Gets Acquisition Status Selector
        /// </summary>
        public static string AcquisitionStatusSelector {
            get {
                return acquisitionStatusSelector;
            }
        }

        /// <summary>
        /// Gets Trigger Selector
        /// </summary>
        public static string TriggerSelector {
            get {
                return triggerSelector;
            }
        }

        /// <summary>
        /// Gets Trigger Mode
        /// </summary>
        public static string TriggerMode {
            get {
                return triggerMode;
            }
        }

        /// <summary>
        /// Gets Trigger Source
        /// </summary>
        public static string TriggerSource {
            get {
                return triggerSource;
            }
        }

        /// <summary>
        /// Gets Trigger Activation
        /// </summary>
        public static string TriggerActivation {
            get {
                return triggerActivation;
            }
        }

        /// <summary>
        /// Gets Exposure Mode
        /// </summary>
        public static string ExposureMode {
            get {
                return exposureMode;
            }
        }

        /// <summary>
        /// Gets Exposure Auto
        /// </summary>
        public static string ExposureAuto {
            get {
                return exposureAuto;
            }
        }

        /// <summary>
        /// Gets Gain Selector
        /// </summary>
        public static string GainSelector {
            get {
                return gainSelector;
            }
        }

        /// <summary>
        /// Gets Gain Auto
        /// </summary>
        public static string GainAuto {
            get {
                return gainAuto;
            }
        }

        /// <summary>
        /// Gets Black Level Selector
        /// </summary>
        public static string BlackLevelSelector {
            get {
                return blackLevelSelector;
            }
        }

        /// <summary>
        /// Gets Black Level Auto
        /// </summary>
        public static string BlackLevelAuto {
            get {
                return blackLevelAuto;
            }
        }

        /// <summary>
        /// Gets Balance Ratio Selector
        /// </summary>
        public static string BalanceRatioSelector {
            get {
                return balanceRatioSelector;
            }
        }

        /// <summary>
        /// Gets Balance White Auto
        /// </summary>
        public static string BalanceWhiteAuto {
            get {
                return balanceWhiteAuto;
            }
        }

        /// <summary>
        /// Gets Device Type
        /// </summary>
        public static string DeviceType {
            get {
                return deviceType;
            }
        }

        /// <summary>
        /// Gets Device Scan Type
        /// </summary>
        public static string DeviceScanType {
            get {
                return deviceScanType;
            }
        }

        /// <summary>
        /// Gets Device TL Type
        /// </summary>
        public static string DeviceTLType {
            get {
                return deviceTLType;
            }
        }

        /// <summary>
        /// Gets Device Character Set
        /// </summary>
        public static string DeviceCharacterSet {
            get {
                return deviceCharacterSet;
            }
        }

        /// <summary>
        /// Gets Device Registers Endianness
        /// </summary>
        public static string DeviceRegistersEndianness {
            get {
                return deviceRegistersEndianness;
            }
        }

        /// <summary>
        /// Gets Device Temperature Selector
        /// </summary>
        public static string DeviceTemperatureSelector {
            get {
                return deviceTemperatureSelector;
            }
        }

        /// <summary>
        /// Gets LUT Selector
        /// </summary>
        public static string LUTSelector {
            get {
                return lUTSelector;
            }
        }

        /// <summary>
        /// Gets Color Transformation Selector
        /// </summary>
        public static string ColorTransformationSelector {
            get {
                return colorTransformationSelector;
            }
        }

        /// <summary>
        /// Gets Color Transformation Value Selector
        /// </summary>
        public static string ColorTransformationValueSelector {
            get {
                return colorTransformationValueSelector;
            }
        }

        /// <summary>
        /// Gets Line Selector
        /// </summary>
        public static string LineSelector {
            get {
                return lineSelector;
            }
        }

        /// <summary>
        /// Gets Line Mode
        /// </summary>
        public static string LineMode {
            get {
                return lineMode;
            }
        }

        /// <summary>
        /// Gets Line Source
        /// </summary>
        public static string LineSource {
            get {
                return lineSource;
            }
        }

        /// <summary>
        /// Gets Line Format
        /// </summary>
        public static string LineFormat {
            get {
                return lineFormat;
            }
        }

        /// <summary>
        /// Gets User Output Selector
        /// </summary>
        public static string UserOutputSelector {
            get {
                return userOutputSelector;
            }
        }

        /// <summary>
        /// Gets Counter Selector
        /// </summary>
        public static string CounterSelector {
            get {
                return counterSelector;
            }
        }

        /// <summary>
        /// Gets Counter Event Source
        /// </summary>
        public static string CounterEventSource {
            get {
                return counterEventSource;
            }
        }

        /// <summary>
        /// Gets Counter Reset Source
        /// </summary>
        public static string CounterResetSource {
            get {
                return counterResetSource;
            }
        }

        /// <summary>
        /// Gets Counter Reset Activation
        /// </summary>
        public static string CounterResetActivation {
            get {
                return counterResetActivation;
            }
        }

        /// <summary>
        /// Gets Counter Trigger Source
        /// </summary>
        public static string CounterTriggerSource {
            get {
                return counterTriggerSource;
            }
        }

        /// <summary>
        /// Gets Timer Selector
        /// </summary>
        public static string TimerSelector {
            get {
                return timerSelector;
            }
        }

        /// <summary>
        /// Gets Timer Trigger Source
        /// </summary>
        public static string TimerTriggerSource {
            get {
                return timerTriggerSource;
            }
        }

        /// <summary>
        /// Gets Timer Trigger Activation
        /// </summary>
        public static string TimerTriggerActivation {
            get {
                return timerTriggerActivation;
            }
        }

        /// <summary>
        /// Gets Event Selector
        /// </summary>
        public static string EventSelector {
            get {
                return eventSelector;
            }
        }

        /// <summary>
        /// Gets Event Notification
        /// </summary>
        public static string EventNotification {
            get {
                return eventNotification;
            }
        }

        /// <summary>
        /// Gets User Set Selector
        /// </summary>
        public static string UserSetSelector {
            get {
                return userSetSelector;
            }
        }

        /// <summary>
        /// Gets User Set Default
        /// </summary>
        public static string UserSetDefault {
            get {
                return userSetDefault;
            }
        }

        /// <summary>
        /// Gets User Set Default Selector
        /// </summary>
        public static string UserSetDefaultSelector {
            get {
                return userSetDefaultSelector;
            }
        }

        /// <summary>
        /// Gets User Set Feature Selector
        /// </summary>
        public static string UserSetFeatureSelector {
            get {
                return userSetFeatureSelector;
            }
        }

        /// <summary>
        /// Gets File Selector
        /// </summary>
        public static string FileSelector {
            get {
                return fileSelector;
            }
        }

        /// <summary>
        /// Gets File Operation Selector
        /// </summary>
        public static string FileOperationSelector {
            get {
                return fileOperationSelector;
            }
        }

        /// <summary>
        /// Gets File Open Mode
        /// </summary>
        public static string FileOpenMode {
            get {
                return fileOpenMode;
            }
        }

        /// <summary>
        /// Gets File Operation Status
        /// </summary>
        public static string FileOperationStatus {
            get {
                return fileOperationStatus;
            }
        }

        /// <summary>
        /// Gets Chunk Selector
        /// </summary>
        public static string ChunkSelector {
            get {
                return chunkSelector;
            }
        }

        /// <summary>
        /// Gets Chunk Pixel Format
        /// </summary>
        public static string ChunkPixelFormat {
            get {
                return chunkPixelFormat;
            }
        }

        /// <summary>
        /// Gets Gev Device Class
        /// </summary>
        public static string GevDeviceClass {
            get {
                return gevDeviceClass;
            }
        }

        /// <summary>
        /// Gets Gev Device ModeCharacter Set
        /// </summary>
        public static string GevDeviceModeCharacterSet {
            get {
                return gevDeviceModeCharacterSet;
            }
        }

        /// <summary>
        /// Gets Gev Physical Link Configuration
        /// </summary>
        public static string GevPhysicalLinkConfiguration {
            get {
                return gevPhysicalLinkConfiguration;
            }
        }

        /// <summary>
        /// Gets Gev Current Physical Link Configuration
        /// </summary>
        public static string GevCurrentPhysicalLinkConfiguration {
            get {
                return gevCurrentPhysicalLinkConfiguration;
            }
        }

        /// <summary>
        /// Gets Gev Supported Option Selector
        /// </summary>
        public static string GevSupportedOptionSelector {
            get {
                return gevSupportedOptionSelector;
            }
        }

        /// <summary>
        /// Gets Gev IP Configuration Status
        /// </summary>
        public static string GevIPConfigurationStatus {
            get {
                return gevIPConfigurationStatus;
            }
        }

        /// <summary>
        /// Gets Gev IEEE1588 Clock Accuracy
        /// </summary>
        public static string GevIEEE1588ClockAccuracy {
            get {
                return gevIEEE1588ClockAccuracy;
            }
        }

        /// <summary>
        /// Gets Gev IEEE1588 Status
        /// </summary>
        public static string GevIEEE1588Status {
            get {
                return gevIEEE1588Status;
            }
        }

        /// <summary>
        /// Gets Gev GVCPExtendedStatus Codes Selector
        /// </summary>
        public static string GevGVCPExtendedStatusCodesSelector {
            get {
                return gevGVCPExtendedStatusCodesSelector;
            }
        }

        /// <summary>
        /// Gets Gev CCP
        /// </summary>
        public static string GevCCP {
            get {
                return gevCCP;
            }
        }

        /// <summary>
        /// Gets Gev SCP Direction
        /// </summary>
        public static string GevSCPDirection {
            get {
                return gevSCPDirection;
            }
        }

        #endregion enumName

        #region floatName

        /// <summary>
        /// Gets Acquisition Frame Rate
        /// </summary>
        public static string AcquisitionFrameRate {
            get {
                return acquisitionFrameRate;
            }
        }
        /// <summary>
        /// Gets Trigger Delay
        /// </summary>
        public static string TriggerDelay {
            get {
                return triggerDelay;
            }
        }

        /// <summary>
        /// Gets Exposure Time
        /// </summary>
        public static string ExposureTime {
            get {
                return exposureTime;
            }
        }

        /// <summary>
        /// Gets Gain
        /// </summary>
        public static string Gain {
            get {
                return gain;
            }
        }

        /// <summary>
        /// Gets Black Level
        /// </summary>
        public static string BlackLevel {
            get {
                return blackLevel;
            }
        }

        /// <summary>
        /// Gets Balance Ratio
        /// </summary>
        public static string BalanceRatio {
            get {
                return balanceRatio;
            }
        }

        /// <summary>
        /// Gets Gamma
        /// </summary>
        public static string Gamma {
            get {
                return gamma;
            }
        }

        /// <summary>
        /// Gets Device Temperature
        /// </summary>
        public static string DeviceTemperature {
            get {
                return deviceTemperature;
            }
        }

        /// <summary>
        /// Gets Color Transformation Value
        /// </summary>
        public static string ColorTransformationValue {
            get {
                return colorTransformationValue;
            }
        }

        /// <summary>
        /// Gets Timer Duration
        /// </summary>
        public static string TimerDuration {
            get {
                return timerDuration;
            }
        }

        /// <summary>
        /// Gets Timer Delay
        /// </summary>
        public static string TimerDelay {
            get {
                return timerDelay;
            }
        }

        /// <summary>
        /// Gets Chunk Exposure Time
        /// </summary>
        public static string ChunkExposureTime {
            get {
                return chunkExposureTime;
            }
        }

        /// <summary>
        /// Gets Chunk Gain
        /// </summary>
        public static string ChunkGain {
            get {
                return chunkGain;
            }
        }

        #endregion floatName

        #region integerName

        /// <summary>
        /// Gets Sensor Width
        /// </summary>
        public static string SensorWidth {
            get {
                return sensorWidth;
            }
        }

        /// <summary>
        /// Gets Sensor Height
        /// </summary>
        public static string SensorHeight {
            get {
                return sensorHeight;
            }
        }

        /// <summary>
        /// Gets Width Max
        /// </summary>
        public static string WidthMax {
            get {
                return widthMax;
            }
        }

        /// <summary>
        /// Gets Height Max
        /// </summary>
        public static string HeightMax {
            get {
                return heightMax;
            }
        }

        /// <summary>
        /// Gets Image Width
        /// </summary>
        public static string Width {
            get {
                return width;
            }
        }

        /// <summary>
        /// Gets Image Height
        /// </summary>
        public static string Height {
            get {
                return height;
            }
        }

        /// <summary>
        /// Gets Offset X
        /// </summary>
        public static string OffsetX {
            get {
                return offsetX;
            }
        }

        /// <summary>
        /// Gets Offset Y
        /// </summary>
        public static string OffsetY {
            get {
                return offsetY;
            }
        }

        /// <summary>
        /// Gets Binning Horizontal
        /// </summary>
        public static string BinningHorizontal {
            get {
                return binningHorizontal;
            }
        }

        /// <summary>
        /// Gets Binning Vertical
        /// </summary>
        public static string BinningVertical {
            get {
                return binningVertical;
            }
        }

        /// <summary>
        /// Gets Decimation Horizontal
        /// </summary>
        public static string DecimationHorizontal {
            get {
                return decimationHorizontal;
            }
        }

        /// <summary>
        /// Gets Decimation Vertical
        /// </summary>
        public static string DecimationVertical {
            get {
                return decimationVertical;
            }
        }

        /// <summary>
        /// Gets Pixel Dynamic Range Min
        /// </summary>
        public static string PixelDynamicRangeMin {
            get {
                return pixelDynamicRangeMin;
            }
        }

        /// <summary>
        /// Gets Pixel Dynamic Range Max
        /// </summary>
        public static string PixelDynamicRangeMax {
            get {
                return pixelDynamicRangeMax;
            }
        }

        /// <summary>
        /// Gets Acquisition Frame Count
        /// </summary>
        public static string AcquisitionFrameCount {
            get {
                return acquisitionFrameCount;
            }
        }

        /// <summary>
        /// Gets Device TL Version Major
        /// </summary>
        public static string DeviceTLVersionMajor {
            get {
                return deviceTLVersionMajor;
            }
        }

        /// <summary>
        /// Gets Device TL Version Minor
        /// </summary>
        public static string DeviceTLVersionMinor {
            get {
                return deviceTLVersionMinor;
            }
        }

        /// <summary>
        /// Gets Device Max Throughput
        /// </summary>
        public static string DeviceMaxThroughput {
            get {
                return deviceMaxThroughput;
            }
        }

        /// <summary>
        /// Gets Device Link Throughput Limit
        /// </summary>
        public static string DeviceLinkThroughputLimit {
            get {
                return deviceLinkThroughputLimit;
            }
        }

        /// <summary>
        /// Gets LUT Index
        /// </summary>
        public static string LUTIndex {
            get {
                return lUTIndex;
            }
        }

        /// <summary>
        /// Gets LUT Value
        /// 
        /// </summary>
        public static string LUTValue {
            get {
                return lUTValue;
            }
        }

        /// <summary>
        /// Gets Line Status All
        /// </summary>
        public static string LineStatusAll {
            get {
                return lineStatusAll;
            }
        }

        /// <summary>
        /// Gets User Output Value All
        /// </summary>
        public static string UserOutputValueAll {
            get {
                return userOutputValueAll;
            }
        }

        /// <summary>
        /// Gets User Output Value AllMask
        /// </summary>
        public static string UserOutputValueAllMask {
            get {
                return userOutputValueAllMask;
            }
        }

        /// <summary>
        /// Gets Counter Value
        /// </summary>
        public static string CounterValue {
            get {
                return counterValue;
            }
        }

        /// <summary>
        /// Gets Counter Duration
        /// </summary>
        public static string CounterDuration {
            get {
                return counterDuration;
            }
        }

        /// <summary>
        /// Gets Action Device Key
        /// </summary>
        public static string ActionDeviceKey {
            get {
                return actionDeviceKey;
            }
        }

        /// <summary>
        /// Gets Action Selector
        /// </summary>
        public static string ActionSelector {
            get {
                return actionSelector;
            }
        }

        /// <summary>
        /// Gets Action Group Mask
        /// </summary>
        public static string ActionGroupMask {
            get {
                return actionGroupMask;
            }
        }

        /// <summary>
        /// Gets Action Group Key
        /// </summary>
        public static string ActionGroupKey {
            get {
                return actionGroupKey;
            }
        }

        /// <summary>
        /// Gets File Access Offset
        /// </summary>
        public static string FileAccessOffset {
            get {
                return fileAccessOffset;
            }
        }

        /// <summary>
        /// Gets File Access Length
        /// </summary>
        public static string FileAccessLength {
            get {
                return fileAccessLength;
            }
        }

        /// <summary>
        /// Gets File Operation Result
        /// </summary>
        public static string FileOperationResult {
            get {
                return fileOperationResult;
            }
        }

        /// <summary>
        /// Gets File Size
        /// </summary>
        public static string FileSize {
            get {
                return fileSize;
            }
        }

        /// <summary>
        /// Gets Chunk Offset X
        /// </summary>
        public static string ChunkOffsetX {
            get {
                return chunkOffsetX;
            }
        }

        /// <summary>
        /// Gets Chunk Offset Y
        /// </summary>
        public static string ChunkOffsetY {
            get {
                return chunkOffsetY;
            }
        }

        /// <summary>
        /// Gets Chunk Width
        /// </summary>
        public static string ChunkWidth {
            get {
                return chunkWidth;
            }
        }

        /// <summary>
        /// Gets Chunk Height
        /// </summary>
        public static string ChunkHeight {
            get {
                return chunkHeight;
            }
        }

        /// <summary>
        /// Gets Chunk Pixel Dynamic Range Min
        /// </summary>
        public static string ChunkPixelDynamicRangeMin {
            get {
                return chunkPixelDynamicRangeMin;
            }
        }

        /// <summary>
        /// Gets Chunk Pixel Dynamic Range Max
        /// </summary>
        public static string ChunkPixelDynamicRangeMax {
            get {
                return chunkPixelDynamicRangeMax;
            }
        }

        /// <summary>
        /// Gets Chunk Timestamp
        /// </summary>
        public static string ChunkTimestamp {
            get {
                return chunkTimestamp;
            }
        }

        /// <summary>
        /// Gets Chunk LineStatus All
        /// </summary>
        public static string ChunkLineStatusAll {
            get {
                return chunkLineStatusAll;
            }
        }

        /// <summary>
        /// Gets TLParams Locked
        /// </summary>
        public static string TLParamsLocked {
            get {
                return tLParamsLocked;
            }
        }

        /// <summary>
        /// Gets Payload Size
        /// </summary>
        public static string PayloadSize {
            get {
                return payloadSize;
            }
        }

        /// <summary>
        /// Gets Gev Version Major
        /// </summary>
        public static string GevVersionMajor {
            // The transport-layer names from here to LUTValueAll are grouped in this integer
            // region, even though their fields are declared in a separate block.
            get {
                return gevVersionMajor;
            }
        }

        /// <summary>
        /// Gets Gev Version Minor
        /// </summary>
        public static string GevVersionMinor {
            get {
                return gevVersionMinor;
            }
        }

        /// <summary>
        /// Gets Gev ActiveLink Count
        /// </summary>
        public static string GevActiveLinkCount {
            get {
                return gevActiveLinkCount;
            }
        }

        /// <summary>
        /// Gets Gev InterfaceSelector
        /// </summary>
        public static string GevInterfaceSelector {
            get {
                return gevInterfaceSelector;
            }
        }

        /// <summary>
        /// Gets Gev LinkSpeed
        /// </summary>
        public static string GevLinkSpeed {
            get {
                return gevLinkSpeed;
            }
        }

        /// <summary>
        /// Gets Gev MAC Address
        /// </summary>
        public static string GevMACAddress {
            get {
                return gevMACAddress;
            }
        }

        /// <summary>
        /// Gets Gev Current IPAddress
        /// </summary>
        public static string GevCurrentIPAddress {
            get {
                return gevCurrentIPAddress;
            }
        }

        /// <summary>
        /// Gets Gev Current SubnetMask
        /// </summary>
        public static string GevCurrentSubnetMask {
            get {
                return gevCurrentSubnetMask;
            }
        }

        /// <summary>
        /// Gets Gev Current DefaultGatway
        /// </summary>
        public static string GevCurrentDefaultGateway {
            get {
                return gevCurrentDefaultGateway;
            }
        }

        /// <summary>
        /// Gets Gev Number Of Interfaces
        /// </summary>
        public static string GevNumberOfInterfaces {
            get {
                return gevNumberOfInterfaces;
            }
        }

        /// <summary>
        /// Gets Gev Persistent IPAddress
        /// </summary>
        public static string GevPersistentIPAddress {
            get {
                return gevPersistentIPAddress;
            }
        }

        /// <summary>
        /// Gets Gev Persistent SubnetMask
        /// </summary>
        public static string GevPersistentSubnetMask {
            get {
                return gevPersistentSubnetMask;
            }
        }

        /// <summary>
        /// Gets Gev Persistent Default Gateway
        /// </summary>
        public static string GevPersistentDefaultGateway {
            get {
                return gevPersistentDefaultGateway;
            }
        }

        /// <summary>
        /// Gets Gev MessageChannel Count
        /// </summary>
        public static string GevMessageChannelCount {
            get {
                return gevMessageChannelCount;
            }
        }

        /// <summary>
        /// Gets Gev StreamChannel Count
        /// </summary>
        public static string GevStreamChannelCount {
            get {
                return gevStreamChannelCount;
            }
        }

        /// <summary>
        /// Gets Gev Heartbeat Timeout
        /// </summary>
        public static string GevHeartbeatTimeout {
            get {
                return gevHeartbeatTimeout;
            }
        }

        /// <summary>
        /// Gets Gev Timestamp Tick Frequency
        /// </summary>
        public static string GevTimestampTickFrequency {
            get {
                return gevTimestampTickFrequency;
            }
        }

        /// <summary>
        /// Gets Gev Timestamp Value
        /// </summary>
        public static string GevTimestampValue {
            get {
                return gevTimestampValue;
            }
        }

        /// <summary>
        /// Gets Gev GVCP Pending Timeout
        /// </summary>
        public static string GevGVCPPendingTimeout {
            get {
                return gevGVCPPendingTimeout;
            }
        }

        /// <summary>
        /// Gets Gev Primary Applicaion Socket
        /// </summary>
        public static string GevPrimaryApplicationSocket {
            get {
                return gevPrimaryApplicationSocket;
            }
        }

        /// <summary>
        /// Gets Gev Primary Application IP Address
        /// </summary>
        public static string GevPrimaryApplicationIPAddress {
            get {
                return gevPrimaryApplicationIPAddress;
            }
        }

        /// <summary>
        /// Gets Gev MCP Host Port
        /// </summary>
        public static string GevMCPHostPort {
            get {
                return gevMCPHostPort;
            }
        }

        /// <summary>
        /// Gets Gev MC DA
        /// </summary>
        public static string GevMCDA {
            get {
                return gevMCDA;
            }
        }

        /// <summary>
        /// Gets Gev MC TT
        /// </summary>
        public static string GevMCTT {
            get {
                return gevMCTT;
            }
        }

        /// <summary>
        /// Gets Gev MC RC
        /// </summary>
        public static string GevMCRC {
            get {
                return gevMCRC;
            }
        }

        /// <summary>
        /// Gets Gev MC SP
        /// </summary>
        public static string GevMCSP {
            get {
                return gevMCSP;
            }
        }

        /// <summary>
        /// Gets Gev StreamChannel Selector
        /// </summary>
        public static string GevStreamChannelSelector {
            get {
                return gevStreamChannelSelector;
            }
        }

        /// <summary>
        /// Gets Gev SCP Interface Index
        /// </summary>
        public static string GevSCPInterfaceIndex {
            get {
                return gevSCPInterfaceIndex;
            }
        }

        /// <summary>
        /// Gets Gev SCP Host Port
        /// </summary>
        public static string GevSCPHostPort {
            get {
                return gevSCPHostPort;
            }
        }

        /// <summary>
        /// Gets Gev SCPS Packet Size
        /// </summary>
        public static string GevSCPSPacketSize {
            get {
                return gevSCPSPacketSize;
            }
        }

        /// <summary>
        /// Gets Gev SCPD
        /// </summary>
        public static string GevSCPD {
            get {
                return gevSCPD;
            }
        }

        /// <summary>
        /// Gets Gev SCDA
        /// </summary>
        public static string GevSCDA {
            get {
                return gevSCDA;
            }
        }

        /// <summary>
        /// Gets Gev SCSP
        /// </summary>
        public static string GevSCSP {
            get {
                return gevSCSP;
            }
        }

        /// <summary>
        /// Gets LUT Value All
        /// </summary>
        public static string LUTValueAll {
            get {
                return lUTValueAll;
            }
        }

        #endregion integerName

        #region stringName

        /// <summary>
        /// Gets File Access Buffer
        /// </summary>
        public static string FileAccessBuffer {
            // This name sits in the string region, while its field is declared among the
            // transport-layer fields.
            get {
                return fileAccessBuffer;
            }
        }

        /// <summary>
        /// Gets Device Vendor Name
        /// </summary>
        public static string DeviceVendorName {
            get {
                return deviceVendorName;
            }
        }

        /// <summary>
        /// Gets Device Model Name
        /// </summary>
        public static string DeviceModelName {
            get {
                return deviceModelName;
            }
        }

        /// <summary>
        /// Gets Device Manufacturer Info
        /// </summary>
        public static string DeviceManufacturerInfo {
            get {
                return deviceManufacturerInfo;
            }
        }

        /// <summary>
        /// Gets Device Version
        /// </summary>
        public static string DeviceVersion {
            get {
                return deviceVersion;
            }
        }

        /// <summary>
        /// Gets Device Firmware Version
        /// </summary>
        public static string DeviceFirmwareVersion {
            get {
                return deviceFirmwareVersion;
            }
        }

        /// <summary>
        /// Gets Device Serial Number
        /// </summary>
        public static string DeviceSerialNumber {
            get {
                return deviceSerialNumber;
            }
        }

        /// <summary>
        /// Gets Device ID
        /// </summary>
        public static string DeviceID {
            get {
                return deviceID;
            }
        }

        /// <summary>
        /// Gets Device UserID
        /// </summary>
        public static string DeviceUserID {
            get {
                return deviceUserID;
            }
        }

        #endregion stringName

        #region registerName

        /// <summary>
        /// Gets Gev First URL
        /// </summary>
        public static string GevFirstURL {
            get {
                return gevFirstURL;
            }
        }

        /// <summary>
        /// Gets Gev Second URL
        /// </summary>
        public static string GevSecondURL {
            get {
                return gevSecondURL;
            }
        }
        #endregion registerName
        #endregion CategoryFeatures

        #endregion CategoryByName

        /// <summary>
        /// The private constructor with no body prevents instances from being created from outside
        /// the class. All members are static, so an instance would carry no state of its own.
        /// </summary>
        private SFNCName() {
        }
    }
}
