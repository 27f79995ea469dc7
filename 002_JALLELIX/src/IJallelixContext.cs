/*
 * A context whose single member, Terminate, ends it.
 */
namespace JALLELIX
{
	public interface IJallelixContext
	{
		void Terminate();
	}
}
