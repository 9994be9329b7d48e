/*
 * Sign-in outcomes: a failed sign-in leaves AuthUnknow, a successful one AuthSuccess.
 */
namespace Sns.Command
{
	public enum AuthResultType
	{
		AuthUnknow,
		AuthSuccess,
	}
}
