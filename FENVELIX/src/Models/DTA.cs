/*
 * Serializable model that passes modbus and description to its base and adds a model code.
 */
using System;
using DtmGenApiDotNet;

namespace FENVELIX.Models
{
    [Serializable]
    public class DTA : DT_Model
    {
        public DTA(int modbus, string description) : base(modbus, description)
        {

        }

        /// <summary>
        /// Stays null until it is assigned.
        /// </summary>
        public string ModelCode
        {
            get;
            set;
        }
    }
}
