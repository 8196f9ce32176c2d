/*
 * Lists GigE Vision access types; Unknown, being first, is the default.
 */
namespace BelneNex.GigEVision
{
	public enum DtAccessType 
	{ 
		Unknown,
		Open,
		Control,
		Exclusive,
		ReadOnly   
	}
}
