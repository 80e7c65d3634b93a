/*
 * Response type that adds no fields to AppResBase.
 */
namespace Ralvizo {
	public class EmptyRes : AppResBase {
	}
}
