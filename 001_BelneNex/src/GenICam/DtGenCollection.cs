using LandeTixSDK.GenICam;
using System;

namespace BelneNex.GenICam
{
    /// <summary>
    /// Contains a list of all its parameters. Also contains a list of all its top-level categories.
    /// The list of parameters is a 1-to-1 mapping between a parameter name and the pointer to the parameter object
    /// (i.e. no duplicate entries with the same name and no two entries pointing to the same object).
    /// Each parameter type also has a list of all parameters of that type (e.g. list of all IIntegers etc.)
    /// </summary>
    public class DtGenCollection
        : IGenCollection
    {
        /// <summary>
        /// The master list of all parameters, which the indexers search by position and by name.
        /// The lists per type below hold the same parameters again, grouped by kind.
        /// </summary>
        ListS<IGenParameter> parameters;
        /// <summary>
        /// Holds only the top-level categories. Deeper ones are reached through each category's
        /// SubCategories.
        /// </summary>
        ListS<IGenCategory> categories;
        ListS<DtGenBoolean> booleans;
        ListS<DtGenCommand> commands;
        ListS<DtGenEnum> enums;
        ListS<DtGenFloat> floats;
        ListS<DtGenInteger> integers;
        ListS<DtGenRegister> registers;
        ListS<DtGenString> strings;

        /// <summary>
        /// Pointer to the native collection from LandeTixSDK. No member shown here uses it.
        /// </summary>
        unsafe LandeTixSDK.GenICam.IGenCollection* ptr;


        /// <summary>
        /// Access the parameters list by Index.
        /// </summary>
        /// <param name="_Index">The index.</param>
        /// <returns>The parameter.</returns>
        public virtual IGenParameter this[int _Index] { get { return parameters[_Index]; } }

        /// <summary>
        /// Access parameters list by name.
        /// </summary>
        /// <param name="_Name">The name of the parameter to access.</param>
        /// <returns>The parameter.</returns>
        public virtual IGenParameter this[string _Name] { get { return parameters[_Name]; } }

        /// <summary>
        /// Returns a list of all top-level categories.
        /// </summary>
        public virtual ListS<IGenCategory> Category { get { return categories; } }
        /// <summary>
        /// Returns a list of all parameters of type boolean.
        /// </summary>
        public virtual ListS<DtGenBoolean> Boolean { get { return booleans; } }

        /// <summary>
        /// Returns a list of all parameters of type command.
        /// </summary>
        public virtual ListS<DtGenCommand> Command { get { return commands; } }

        /// <summary>
        /// Returns a list of all parameters of type enumeration.
        /// </summary>
        public virtual ListS<DtGenEnum> Enum { get { return enums; } }


        /// <summary>
        /// Returns a list of all parameters of type float.
        /// </summary>                 
        public virtual ListS<DtGenFloat> Float { get { return floats; } }

        /// <summary>
        /// Returns a list of all parameters of type integer.
        /// </summary>
        public virtual ListS<DtGenInteger> Integer { get { return integers; } }


        /// <summary>
        /// Returns a list of all parameters of type register.
        /// </summary>
        public virtual ListS<DtGenRegister> Register { get { return registers; } }

        /// <summary>
        /// Returns a list of all parameters of type string.
        /// </summary>
        public virtual ListS<DtGenString> String { get { return strings; } }
    };

}//namespace BelneNex.GenICam
