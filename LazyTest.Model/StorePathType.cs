/*
 * Chooses whether a store file name is resolved against the executable's directory.
 */
namespace LazyTest.Model
{
	public enum StorePathType
	{
		RelativeToCurrentExe = 0,
		Absolute = 1,
	}
}
