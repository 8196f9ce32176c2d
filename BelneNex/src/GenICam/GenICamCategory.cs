/*
 * Declares the GenICam parameter-tree contracts: a category extends a parameter with child
 * categories and visible parameters, and a collection exposes parameters by index or name, typed
 * lists per parameter kind, cache invalidation and polling.
 */
using System;

namespace BelneNex.GenICam
{
	public interface IGenCategory : IGenParameter
    {
        ListS<IGenCategory> SubCategories { get; }   //(tableau de parametres de type catgorie)
        ListS<IGenParameter> Parameters { get;  }    //parametres visibles dans la catgorie

    }

	public interface IGenCollection
    {
        #region Properties
			int CategoryCount			{ get; }
		#endregion

        int Count { get; }
        IGenParameter this[int _Index]	 { get; }
        IGenParameter this[string _Name]	 { get; }


		#region Methods
		void InvalidateCache();
        void Poll(long _ElapsedTime);
		#endregion
		ListS<IGenCategory> Category	{ get; }
		ListS<DtGenBoolean> Boolean 	{ get; }
		ListS<DtGenCommand> Command 	{ get; }
		ListS<DtGenEnum>Enum 			{ get ; }
		ListS<DtGenFloat>Float 		{ get; }
		ListS<DtGenInteger>Integer 	{ get; }
		ListS<DtGenRegister>Register 	{ get; }
		ListS<DtGenString>String 		{ get; }
    }

}
