	/*
	 * Defines enumerations for a GenICam node's increment mode, representation, access mode,
	 * namespace, visibility and node type, plus the common parameter interface with its update
	 * event and delegate.
	 */
	namespace BelneNex.GenICam
	{
		using System;
		using System.Collections.Generic;

	public enum DtGenIncMode
	{
		None	= 0,
		Fixed	= 1,
		List	= 2
	}

	public enum DtGenRepresentation
	{
		Linear,
		Logarithmic,
		Boolean,
		PureNumber,
		HexNumber,
		IPV4Address,
		MACAddress,
		Undefined
	}


	public enum DtGenAccessMode 
	{
		NotImplemented,
		NotAvailable,
		WriteOnly,
		ReadOnly,
		ReadWrite,
		Undefined
	}

	public enum DtGenNameSpace
	{
		/// <summary>
		/// Standard is 1 and Custom is 0, so integer casts map these by explicit value, not by
		/// declaration order.
		/// </summary>
		Standard = 1,
		Custom = 0,
		Undefined = 2
	}

	public enum DtGenVisibility
    {
		Beginner,
		Expert,
		Guru,
		Invisible,
		/// <summary>
		/// Undefined is 99, leaving a gap after Invisible (3), so range checks must not assume
		/// contiguous values.
		/// </summary>
		Undefined = 99
    }

	public enum DtGenType
	{
		/// <summary>
		/// Numbering starts at 2, so a zero-initialized DtGenType matches no named member.
		/// </summary>
		Integer 	= 2,
		Boolean		= 3,
		Command 	= 4,
		Float		= 5,
		String		= 6,
		Register	= 7,
		Category	= 8,
		Enum		= 9,
		EnumEntry	= 10,
		Undefined	= 11
	}


	public interface IGenParameter
	{
		string Category { get; }
		string Tooltip { get; }
		String Description { get; }
		String DisplayName { get; }
		String Name { get; }

        DtGenNameSpace NameSpace { get; }
        
        DtGenType Type { get; }

		DtGenVisibility Visibility { get; }

        Boolean IsAvailable { get; }
        Boolean IsPersistent { get; }
        Boolean IsReadable { get;  }
        Boolean IsSelector { get; }
        Boolean IsStreamable { get; }
        Boolean IsValueCached { get; }
        Boolean IsWritable { get; }

        Boolean IsVisible(DtGenVisibility visibility);

        List<IGenParameter> SelectedParameters { get; }
		List<IGenParameter> SelectingParameters { get; }
        
		event OnParameterUpdateHandler OnParameterUpdate;
		void raise_OnParameterUpdate(IGenParameter _Parameter);
		void FromString(String value);

		}

	public  delegate void OnParameterUpdateHandler(IGenParameter genParam);

	}
