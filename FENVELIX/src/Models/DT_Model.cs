/*
 * Serializable data classes for an entry addressed by a Modbus ID that owns a list of sub-entries
 * addressed by CAN bus ID. The list is typed to the sub-entry base class, so it can hold either of
 * the two derived sub-entry kinds side by side.
 */
using System;
using System.Collections.Generic;

namespace FENVELIX.Models
{
    /// <summary>
    /// Serialization of a DTM graph requires every reachable type to carry this attribute, so any
    /// new member type needs it too.
    /// </summary>
    [Serializable]
    public class DT_Model
    {
        public DT_Model(int modbus, string description)
        {
            ModBusID = modbus;
            Description = description;
        }

        public virtual int ModBusID { get; set; }
        public virtual string Description { get; set; }
    }

    [Serializable]
    public class DTM : DT_Model
    {
        public DTM(int modbus, string description, int channelnumber, int transmitType, string modelCode, int extendA, int extendB)
            : base(modbus, description)
        {
            // The list is created here, so a freshly constructed DTM starts with an empty,
            // non-null list for callers to add to.
            m_list = new List<DTM_M>();
            ChannelNumber = channelnumber;
            TransmitType = transmitType;
            ModelCode = modelCode;
            ExtendTypeA = extendA;
            ExtendTypeB = extendB;
        }

        public int ChannelNumber { get; set; }
        public string ModelCode { get; set; }
        public int TransmitType { get; set; }
        public int ExtendTypeA { get; set; }
        public int ExtendTypeB { get; set; }
        public List<DTM_M> m_list { get; set; }
    }

    [Serializable]
    public class DTM_M
    {
        public DTM_M(int canbus, string modelcode)
        {
            ModelCode = modelcode;
            CanBusID = canbus;
        }

        public virtual string ModelCode { get; set; }
        public virtual int CanBusID { get; set; }
    }

    [Serializable]
    public class DTM_N : DTM_M
    {
        public DTM_N(int canbus, string modelcode, int channelNumber, int extendTypeA, int extendTypeB)
            : base(canbus, modelcode)
        {
            ChannelNumber = channelNumber;
            ExtendTypeA = extendTypeA;
            ExtendTypeB = extendTypeB;
        }

        public int ExtendTypeA { get; set; }
        public int ExtendTypeB { get; set; }
        public int ChannelNumber { get; set; }
    }

    [Serializable]
    public class DTM_IO : DTM_M
    {
        /// <summary>
        /// The string model code goes to the base class, while the separate integer code stays on
        /// this class.
        /// </summary>
        public DTM_IO(int canbus, string modelcode, int modelcode2)
            : base(canbus, modelcode)
        {
            Modelcode2 = modelcode2;
        }

        public int Modelcode2 { get; set; }
    }

    [Serializable]
    public class SpecialFunction
    {
        public string Name { get; set; }
    }
}
