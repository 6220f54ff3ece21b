/*
 * Result codes; FixedWriter sets ErrNo to FileIO when opening its file fails.
 */
namespace SolleVo.Data.Fixed;

public enum ConvertReturnCodes
{
	Success = 0,
	GenericFailure = 1,
	FileIO = 100,
	FixedPartialRecords = 101
}
